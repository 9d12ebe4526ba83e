/*
 * Holds a country prefix and a phone number as plain strings. Unlike PhoneNumber, null or empty
 * values are rejected only when Required validation runs, not at construction.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs
{
    [DebuggerDisplay("{" + nameof(CountryPrefix) + "} {" + nameof(PhoneNumber) + "}")]
    public class PhoneNumberFSWDto
    {
        [Required]
        public string CountryPrefix { get; set; }
        [Required]
        public string PhoneNumber { get; set; }
    }
}
