/*
 * Lists the reasons an SMS with a linking code was not sent.
 */
namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs
{
    public enum SmsNotSentReasonFSWDto
    {
        InvalidCountryCode,
        InvalidPhoneNumber
    }
}
