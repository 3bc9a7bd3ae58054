/*
 * Target of the user JSON in ReadUserInfo; every field starts empty, so a missing one stays empty.
 */
using System;

namespace DRATETIAIntegrator
{
    class UserInfo
    {
        public string userName;
        public string Email;
        public string FirstName;
        public string LastName;

        public UserInfo()
        {
            userName = String.Empty;
            Email = String.Empty;
            FirstName = String.Empty;
            LastName = String.Empty;
        }
    }
}
