/*
 * Declares account operations that create, fetch, list and update company accounts as Realm
 * values, and asynchronously fetch the user's account.
 */
using System;
using System.Threading.Tasks;
using IxroRel;
using IDLMWrapper.Utils;
using IDLMEnums.Utils;

namespace IDLMWrapper.Account
{
    public interface IAccount
    {
        Realm CreateCompanyAccount();

        Task<Realm> GetCompanyAccountInfo(String accountId);

        RealmList GetCompanyAccountList();

        Realm UpdateCompanyAccount(Realm realmData);

        Task<User> GetUserAccountInfo();
    }
}
