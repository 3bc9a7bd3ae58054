/*
 * Builds empty user-profile templates as nested anonymous objects whose every leaf value is an
 * empty string. getProfile assembles the profile shape (identity, mobile number, customer segment,
 * devices, extended details, subscriber settings). getUserProfile wraps that profile inside an
 * account object. Each method stores its latest result in a static field before returning it, so
 * those fields change with every call.
 */
using Newtonsoft.Json;
using System;

namespace IxroRel.IDLM.ResponseMapper
{
    public partial class UserProfile
    {
        /// <summary>
        /// Holds the object last built by getUserProfile; it stays null until that method runs.
        /// </summary>
        private static Object account;
        /// <summary>
        /// Holds the object last built by getProfile, which getUserProfile also refreshes because
        /// it calls getProfile.
        /// </summary>
        private static Object userProfile;
        public static Object getProfile()
        {
            // Anonymous-type properties are read-only and the result is returned as Object, so
            // callers reach its members only through reflection, dynamic or serialization.
            var USER_PROFILE = new
            {
                IdNumber = "",
                Uuid = "",
                FullName = "",
                MobileNumber = new
                {
                    Msisdn = ""
                },
                Customer = new
                {
                    Segment = new
                    {
                        SegmentCode = "",
                        SubsegmentCode = "",
                        Category = "",
                        Model = "",
                        Mail = ""
                    },
                    Details = new
                    {
                        SubDevices = new[]
                        {
                              new
                              {
                                  // Each sub-device has UserIdentifier and DeviceId both inside
                                  // Devices and at its own level, as separate properties.
                                  Devices= new
                                  {
                                      UserIdentifier= "",
                                      DeviceId= "",
                                      UUID= "",
                                      Hostname= "",
                                      Mac= "",
                                      OsName= "",
                                      OsVersion= ""
                                  },
                                  PublicKey= new
                                  {
                                      Key= ""
                                  },
                                  UserIdentifier= "",
                                  DeviceId= ""
                              }
                        },
                        ExtendedInformation = new
                        {
                            IDNumber = "",
                            Gender = "",
                            DateOfBirth = "",
                            Email = ""
                        },
                        SubscriberProfile = new[]
                        {
                            new
                            {
                                // Each subscriber entry carries its own Msisdn, apart from the
                                // top-level MobileNumber.Msisdn.
                                Msisdn = "",
                                BillingCycleStart = "",
                                BrandDesignation= new
                                    {
                                        BrandId= ""
                                    },
                                SearchSettings = new
                                {
                                    SearchLuConfiguration= new
                                    {
                                        Key= "",
                                        SecretKey ="",
                                        IP_Address= ""
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // The static field and the returned value are the same instance, built anew on each
            // call.
            userProfile = USER_PROFILE;

            return USER_PROFILE;
        }


        public static Object getUserProfile()
        {

            // Profile is filled by calling getProfile while this object is built, which overwrites
            // userProfile as a side effect.
            var Account = new
            {
                UserAccount = new
                {
                    Identifier = new
                    {
                        Value = ""
                    },
                    Details = new
                    {
                        UserId = "",
                        Profile = getProfile()
                    }
                }
            };
            // Stored before returning, so account always holds the most recent result.
            account = Account;

            return Account;
        }
    }
}
