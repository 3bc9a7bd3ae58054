/*
 * Builds placeholder profile objects with empty string fields and maps a dynamic profile response
 * to a User. Each builder method overwrites the shared static profile field with what it returns,
 * so the last call wins. getProfile nests the getProfileInfo result under a profile member.
 */
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;

namespace IxroRel.IDLM.ResponseMapper
{
    public class ProfileInfo
    {
        static dynamic profile;
      
        public static dynamic getProfileInfo()
        {

            dynamic output = new
            {
                status = string.Empty,
                message = string.Empty,
                data = new { passengerInfo = new { passengers = new[] { new { passenger = string.Empty } } } }, // Initialize with an empty passenger
                profileStatus = string.Empty,
                accountId = string.Empty,
                userId = string.Empty
            };
            profile = output;
            return output;

        }
        public static dynamic getProfile()
        {
            dynamic output = new
            {
                profile = getProfileInfo(),
            };
            profile = output;
            return output;
        }
        public static User ProfileInfoToUser(dynamic profileInfo)
        {
            User user = new User();
            try
            {
                // A missing level yields null instead of a User. If a dynamic object lacks a
                // member altogether, the runtime binder throws, and the catch below also returns
                // null.
                if (profileInfo == null || profileInfo.data == null || profileInfo.data.profile == null)
                {
                    return null;
                }
                user.profileStatus = profileInfo.data.profile.profileStatus;
                // userId is taken from accountId, not from any userId field.
                user.userId = profileInfo.data.profile.accountId;
                // The single displayName is wrapped in a one-element array.
                user.displayName = new string[] { profileInfo.data.profile.displayName };


            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception while parsing ProfileInfoToUser exception={0}" + ex.Message);
                return null;
            }
            return user;

        }

    }
}
