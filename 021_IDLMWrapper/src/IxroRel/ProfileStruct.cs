/*
 * Plain public-field data classes for user profile records, with no behavior. User gathers the id,
 * username, status and pseudonym, phones, one email, and arrays of display names, full names and
 * addresses; GetProfileInfo gets its User from ProfileInfo.ProfileInfoToUser. NonSensitiveUserData
 * keeps only the display-name, full-name and address arrays, leaving out ids, username, phone and
 * email.
 */
using System;
using IxroRel;
using IxroRel.Properties;


namespace IxroRel
{
    public class ChallengeQuestionAnswer
    {
        public string question;
        public string answer;
    }
    public class Phone
    {
        public string id;
        public string type;
        public bool primary;
        public string phoneNumber;
    }
    public class Email
    {
        public string type;
        public bool primary;
        public string address;
    }
    public class FullName
    {
        public string salutation;
        public string givenName;
        public string middleName;
        public string surName;
        public string suffix;
    }
    public class Address
    {
        public string id;
        public string type;
        public string address1;
        public string address2;
        public string address3;
        public string cityOrLocality;
        public string stateOrProvince;
        public string postalCode;
        public string country;
        public string recipientName;
        public string phone;
    }
    /// <summary>
    /// No class in this file refers to these settings.
    /// </summary>
    public class I18nAttribute
    {
        public string Region;
        public string Country;
        public string TimeZone;
        public string PostalCodeFormat;
        public string DateFormat;
        public string NumberFormat;
        public string PreferredLocale;
        public string AlternateLocales;
    }
    public class User
    {
        public string userId;
        public string username;
        public Phone[] phone;
        /// <summary>
        /// email holds a single entry, whereas phone, displayName, fullName and address are arrays.
        /// </summary>
        public Email email;
        public string[] displayName;
        public FullName[] fullName;
        public Address[] address;
        public string pseudonymID;
        public string profileStatus;
    }
    public class NonSensitiveUserData
    {
        public string[] displayName;
        public FullName[] fullName;
        public Address[] address;
    }
}
