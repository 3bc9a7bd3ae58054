/*
 * Converts transaction status values to and from the text in their Description attributes by
 * reflecting over the enum's fields; the reverse lookup also accepts member names where no
 * Description is set.
 */
using PelsaLin.WPF.Model;
using System;
using System.ComponentModel;
using System.Reflection;

namespace PelsaLin.WPF.ViewModel
{
    public static class StatusExtensions
    {
        public static string GetDescription(this DravavanTransaction.Status value)
        {
            Type genericEnumType = value.GetType();
            // Enum.GetName yields null for a number with no matching member, so such values fall
            // through to the empty string.
            string memberName = Enum.GetName(genericEnumType, value);
            if (memberName != null)
            {
                var fi = genericEnumType.GetField(memberName);
                if (fi != null)
                {
                    if (Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
            }
            // Reached for undefined values and for members that carry no Description attribute.
            return "";
        }

        public static DravavanTransaction.Status GetValueFromDescription(string description)
        {
            var type = typeof(DravavanTransaction.Status);
            if (!type.IsEnum) throw new InvalidOperationException();
                
            foreach (var field in type.GetFields())
            {
                // A member with a Description matches only by that text, not by its name; one
                // without matches by name; comparison is case-sensitive and the first matching
                // field wins.
                if (Attribute.GetCustomAttribute(field,
                    typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (DravavanTransaction.Status)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (DravavanTransaction.Status)field.GetValue(null);
                }
            }
            // Unmatched or null text gives None rather than an exception.
            return DravavanTransaction.Status.None;
        }

    }
}
