/*
 * Defines the results of the invitation calls: the linking code returned after sending an
 * invitation, an invitation status paired with a code, and the three-value status enum. The JSON
 * converter writes the status as its name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels
{
    public class SendInvitationResult
    {
        public SendInvitationResult(LinkingCodeDto invitationCode)
        {
            InvitationCode = invitationCode;
        }

        public LinkingCodeDto InvitationCode { get; }
    }

    /// <summary>
    /// Both properties are get-only, so the constructor is the only place they are set.
    /// </summary>
    [System.Serializable]
    public class GetInvitationStatusResult
    {
        public GetInvitationStatusResult(InvitationStatusDto invitationStatus, LinkingCodeDto linkingCode)
        {
            InvitationStatus = invitationStatus;
            LinkingCode = linkingCode;
        }

        /// <summary>
        /// Written as text, so Confirmed appears as "Confirmed", not 2.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public InvitationStatusDto InvitationStatus { get; }

        public LinkingCodeDto LinkingCode { get; }
    }

    public enum InvitationStatusDto
    {
        NotInvited,
        Invited,
        Confirmed
    }
}
