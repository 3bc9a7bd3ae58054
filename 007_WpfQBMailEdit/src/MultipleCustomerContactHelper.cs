/*
 * Caches two feature switches read from a native bridge library, and converts email address
 * strings into token lists and back. CheckMutipleCustomerContactFeatureEnable must run first,
 * because the two Is...FeatureEnable getters only return the static fields it sets and report
 * false until then. AddTokens clears a shared collection and fills it from the primary, cc and
 * alternate strings through addTokens, and only primary addresses start active.
 * FormStringFromTokens then joins the addresses of the active tokens with semicolons.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace WpfQBMailEdit
{
    public static class MultipleCustomerContactHelper
    {
        private static bool bIsChooseFromMCCEnble = false;
        private static bool bIsEmailEnhancementEnable = false;

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsChooseFromMutipleCustomerContactEnble();

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsEmailEnhancementUsabilityEnabled();

        public static bool IsMutipleCustomerContactFeatureEnable()
        {
            return bIsChooseFromMCCEnble;
        }

        public static bool IsEmailEnhancementFeatureEnable()
        {
            return bIsEmailEnhancementEnable;
        }

        public static void CheckMutipleCustomerContactFeatureEnable()
        {
            try
            {
                bIsChooseFromMCCEnble = IsChooseFromMutipleCustomerContactEnble();
                // If the first native call throws, this one is skipped and both flags keep their
                // earlier values.
                bIsEmailEnhancementEnable = IsEmailEnhancementUsabilityEnabled();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("CMCC::error in IsChooseFromMutipleCustomerContactEnable or IsEmailEnhancementUsabilityEnabled" + ex.ToString());
            }
        }

        public static void addTokens(ObservableCollection<TokenizerEmail> emails, string text, bool isActive = true)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            char[] delimiterCharacters = new char[] { ';', ',' };
            try
            {
                string[] parts = text.Split(delimiterCharacters, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length; i++)
                {
                    string word = parts[i];
                    if (string.IsNullOrWhiteSpace(word) == false && !emails.Any(x => x.Email.ToLower() == word.ToLower().Trim()))
                    {
                        emails.Add(new TokenizerEmail(word.Trim(), isActive, true));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("CMCC::error in IsChooseFromMutipleCustomerContactEnable" + ex.ToString());
            }
        }

        public static void AddTokens(ObservableCollection<TokenizerEmail> combinedList, string primaryEmail, string ccEmail, string alternateEmail)
        {
            // Clearing first means the three strings fully replace earlier content, and primary
            // goes first so its active token wins over a repeat in cc or alternate.
            combinedList.Clear();

            addTokens(combinedList, primaryEmail);
            addTokens(combinedList, ccEmail, false);
            addTokens(combinedList, alternateEmail, false);
        }
        public static string FormStringFromTokens(ObservableCollection<TokenizerEmail> combinedList)
        {
            string returnValue = "";
            try
            {
                // Inactive tokens are left out; an empty or all-inactive list gives "".
                returnValue = string.Join(";", combinedList.Where(r => r.IsActive == true).Select(p => p.Email).ToArray());
            }
            catch (Exception ex)
            {
                TraceMessage.Error("CMCC::error in FormStringFromTokens" + ex.ToString());
            }

            return returnValue;
        }
    }
}
