/*
 * Turns an enum value into display text: its Description attribute text when present, otherwise
 * the member name.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace ConfigurationChecker.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Описание значения из [Description], иначе его имя
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            // An undefined numeric value has no matching field, so the chain yields null and its
            // plain text is returned.
            var attribute = value.GetType().GetField(value.ToString())?
                .GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }
    }
}
