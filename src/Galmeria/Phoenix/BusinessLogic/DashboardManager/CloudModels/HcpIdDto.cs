/*
 * Wraps the HcpIdInB2C string, which is marked Required for data-annotation validation; the
 * debugger shows just that value.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels
{
    [DebuggerDisplay("{" + nameof(HcpIdInB2C) + "}")]
    public class HcpIdDto
    {
        /// <summary>
        /// Leaves HcpIdInB2C null until it is set, so Required validation fails until a value is
        /// assigned.
        /// </summary>
        public HcpIdDto()
        {

        }
        public HcpIdDto(string hcpIdInB2C)
        {
            HcpIdInB2C = hcpIdInB2C;
        }
        [Required]
        public string HcpIdInB2C { get; set; }
    }
}
