/*
 * Holds one bank account as five strings, including its default flag.
 */
using System;

namespace DRATETIAIntegrator {
  public struct  BankAccount
    {
        public String BankName;
        public String AccountType;
        public String RoutingNumber;
        public String AccountNumber;
        public string IsDefault;
    }
}
