/*
 * Carries a fitting-software linking code that validation accepts only as exactly six digits. For
 * example, "123456" passes, while "12345a" and "1234567" fail; null fails Required.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs
{
    [DebuggerDisplay("{" + nameof(Code) + "}")]
    public class LinkingCodeFSWDto
    {
        [JsonConstructor]
        public LinkingCodeFSWDto()
        {
        }

        public LinkingCodeFSWDto(string code)
        {
            Code = code;
        }

        [Required, RegularExpression(@"^\d{6}$")]
        public string Code { get; set; }
    }
}
