/*
 * Holds a phone number split into a country prefix and the remaining number, and rejects null or
 * empty parts at construction. The debugger shows the prefix, a space, then the number.
 */
using System;
using System.Diagnostics;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.Models
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(CountryPrefix) + "} {" + nameof(NumberWithoutCountryPrefix) + "}")]
    public class PhoneNumber
    {
        public PhoneNumber(string countryPrefix, string numberWithoutCountryPrefix)
        {
            // Each part is checked separately, prefix first, so a null prefix is reported even
            // when the number is also missing. Whitespace-only strings such as " " pass.
            if (string.IsNullOrEmpty(countryPrefix))
            {
                throw new ArgumentException("Argument must not me null nor empty", nameof(countryPrefix));
            }

            if (string.IsNullOrEmpty(numberWithoutCountryPrefix))
            {
                throw new ArgumentException("Argument must not me null nor empty", nameof(numberWithoutCountryPrefix));
            }

            CountryPrefix = countryPrefix;
            NumberWithoutCountryPrefix = numberWithoutCountryPrefix;
        }

        /// <summary>
        /// The setters apply no check, so only construction enforces the non-empty rule.
        /// </summary>
        public string CountryPrefix { get; set; }

        public string NumberWithoutCountryPrefix { get; set; }
    }
}
