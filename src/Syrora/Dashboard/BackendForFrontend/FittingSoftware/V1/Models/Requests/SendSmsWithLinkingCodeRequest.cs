/*
 * Bundles the phone number, linking code and OEM for an SMS request. Each of the three is
 * Required, so validation rejects a request that is missing any of them. The full constructor
 * assigns them without checks, and the debugger shows the recipient and the code.
 */
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Requests
{
    [DebuggerDisplay("SMS to {" + nameof(PhoneNumber) + "} about linking code {" + nameof(LinkingCode) + "}")]
    public class SendSmsWithLinkingCodeRequest
    {
        public SendSmsWithLinkingCodeRequest() { } //Needed for serialization.

        public SendSmsWithLinkingCodeRequest(PhoneNumberFSWDto phoneNumber, LinkingCodeFSWDto linkingCode, OemFSWDto oem)
        {
            PhoneNumber = phoneNumber;
            LinkingCode = linkingCode;
            Oem = oem;
        }

        [Required]
        public PhoneNumberFSWDto PhoneNumber { get; set; }
        [Required]
        public LinkingCodeFSWDto LinkingCode { get; set; }
        [Required]
        public OemFSWDto Oem { get; set; }
    }
}
