/*
 * Describes a 422 body for an SMS that was not sent: the reason, written as its name such as
 * "InvalidCountryCode", plus a free-text message.
 */
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Responses
{
    public class SendSmsWithLinkingCode422Response
    {
        public SendSmsWithLinkingCode422Response(SmsNotSentReasonFSWDto smsNotSentReasonDto, string message)
        {
            SmsNotSentReason = smsNotSentReasonDto;
            Message = message;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public SmsNotSentReasonFSWDto SmsNotSentReason { get; set; }
        public string Message { get; set; }
    }
}
