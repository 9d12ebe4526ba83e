/*
 * Checks that PhoneNumber refuses an empty or null country prefix or number, naming the offending
 * parameter, and keeps both parts of a valid number as given.
 */
using System;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.Models;
using Xunit;

namespace Galmeria.Phoenix.Tests
{
    public class PhoneNumberTests
    {
        [Fact]
        public void RefusesEmptyPartsAndKeepsGoodOnes()
        {
            Assert.Equal("countryPrefix", Assert.Throws<ArgumentException>(() => new PhoneNumber("", "12345678")).ParamName);
            Assert.Equal("countryPrefix", Assert.Throws<ArgumentException>(() => new PhoneNumber(null, "12345678")).ParamName);
            Assert.Equal("numberWithoutCountryPrefix", Assert.Throws<ArgumentException>(() => new PhoneNumber("+45", "")).ParamName);
            Assert.Equal("numberWithoutCountryPrefix", Assert.Throws<ArgumentException>(() => new PhoneNumber("+45", null)).ParamName);

            // The '+' stays in the prefix; neither part is reformatted.
            var phoneNumber = new PhoneNumber("+45", "12345678");
            Assert.Equal("+45", phoneNumber.CountryPrefix);
            Assert.Equal("12345678", phoneNumber.NumberWithoutCountryPrefix);
        }
    }
}
