/*
 * Wraps a BankAccount array, which is null in a default instance.
 */
namespace DRATETIAIntegrator
{
    public struct BankAccountList
    {
        public BankAccount[] BankAccounts;
    }
}
