/*
 * Carries a linking code whose attributes require a non-null string of exactly six characters,
 * since the minimum and maximum lengths are both 6. Letters pass this check, unlike
 * LinkingCodeFSWDto's six-digit pattern.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels
{
    [DebuggerDisplay("{" + nameof(Code) + "}")]
    public class LinkingCodeDto
    {
        public LinkingCodeDto()
        {
        }

        public LinkingCodeDto(string code)
        {
            Code = code;
        }

        [StringLength(6, MinimumLength = 6), Required]
        public string Code { get; set; }
    }
}
