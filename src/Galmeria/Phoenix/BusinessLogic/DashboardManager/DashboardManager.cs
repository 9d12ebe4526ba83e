/*
 * Relays the fitting software's dashboard requests to the Dashboard cloud over HTTP and turns the
 * answers into console lines or results. Every cloud call goes through three steps. Send adds an
 * optional bearer token and JSON body and waits for the answer. EnsureSuccess turns a non-success
 * status into an HttpRequestException. Read parses the JSON body. InviteUser first fetches the
 * relationship status to learn the linking code, and only then asks the cloud to send that code by
 * SMS. InviteUser and GetRelationshipStatus write their outcome to the console and swallow
 * exceptions, while GetInvitationStatus returns failures inside a CloudApiCallResult.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.Text;
using Galmeria.Phoenix.BusinessLogic.CloudServices;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.Responses;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.Models;
using Newtonsoft.Json;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Requests;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Responses;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager
{
    /// <summary>
    /// Serves the fitting software's dashboard calls by calling the Dashboard cloud's back end for
    /// fitting software.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class DashboardManager : IDashboardManager
    {
        private const string RelationshipStatusPath = "fittingsoftware/v1/relationship-status";
        private const string SendSmsPath = "fittingsoftware/v1/send-sms-with-linking-code";

        private readonly HttpClient _cloudClient;
        private readonly Uri _dashboardUri;

        /// <param name="cloudUri">Base address of the Dashboard cloud's back end for fitting software</param>
        /// <param name="dashboardUri">Address of the dashboard page</param>
        public DashboardManager(Uri cloudUri, Uri dashboardUri)
        {
            // ServiceHost is handed this one object, which WCF accepts only with
            // InstanceContextMode.Single, so this client and base address serve every call,
            // concurrent ones included.
            _cloudClient = new HttpClient { BaseAddress = cloudUri };
            _dashboardUri = dashboardUri;
        }

        public void InviteUser(string officeClientIdSerialized, string jsonWebToken, PhoneNumber phoneNumber, string oemName)
        {
            try
            {
                // This is the code the cloud holds for the patient named by the token; a failure
                // here skips the SMS and ends in the catch below.
                var linkingCode = GetRelationshipStatusResponse(jsonWebToken).LinkingCode;
                var phoneNumberDto = new PhoneNumberFSWDto { CountryPrefix = phoneNumber.CountryPrefix, PhoneNumber = phoneNumber.NumberWithoutCountryPrefix };
                var request = new SendSmsWithLinkingCodeRequest(phoneNumberDto, linkingCode, new OemFSWDto(oemName));
                using (var response = Send(HttpMethod.Post, SendSmsPath, jsonWebToken, request))
                {
                    // 422 is the cloud's refusal with a reason, such as a bad country prefix; it
                    // is written and ends the call here, because EnsureSuccess would throw on it.
                    if ((int)response.StatusCode == 422)
                    {
                        var reason = Read<SendSmsWithLinkingCode422Response>(response);
                        Console.WriteLine($"{officeClientIdSerialized}: SMS not sent: {reason.SmsNotSentReason}: {reason.Message}");
                        return;
                    }
                    EnsureSuccess(SendSmsPath, response);
                }
                // Reached only after EnsureSuccess passed, that is on a 2xx status.
                Console.WriteLine($"{officeClientIdSerialized}: SMS with the linking code sent");
            }
            catch (Exception exception)
            {
                // GetBaseException gives the innermost message, e.g. the socket error under a
                // failed connection; nothing is thrown back to the caller.
                Console.WriteLine($"{officeClientIdSerialized}: invitation failed: {exception.GetBaseException().Message}");
            }
        }

        public CloudApiCallResult<GetInvitationStatusResult> GetInvitationStatus(string hcpId, int patientId)
        {
            var path = $"invitations/{patientId}/status";
            try
            {
                // No bearer token is sent here; the HCP is named in the body instead.
                using (var response = Send(HttpMethod.Post, path, null, new HcpIdDto(hcpId)))
                {
                    EnsureSuccess(path, response);
                    return new CloudApiCallResult<GetInvitationStatusResult> { IsSuccess = true, Value = Read<GetInvitationStatusResult>(response) };
                }
            }
            catch (Exception exception)
            {
                // IsSuccess stays false and Value stays at its default.
                return new CloudApiCallResult<GetInvitationStatusResult> { ErrorMessage = exception.GetBaseException().Message };
            }
        }

        public Uri GetDashboardUrl(string officeClientIdSerialized, string hcpToken)
        {
            // Setting Query replaces any query the dashboard address had; EscapeDataString keeps
            // the token one value, so 'hcp token&1' becomes hcp%20token%261.
            return new UriBuilder(_dashboardUri) { Query = "hcpToken=" + Uri.EscapeDataString(hcpToken) }.Uri;
        }

        public void GetRelationshipStatus(string officeClientIdSerialized, string jsonWebToken)
        {
            try
            {
                var status = GetRelationshipStatusResponse(jsonWebToken);
                // The ?. writes an empty code where the answer carries no linking code.
                Console.WriteLine($"{officeClientIdSerialized}: relationship status {status.RelationshipStatus}, linking code {status.LinkingCode?.Code}");
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{officeClientIdSerialized}: relationship status failed: {exception.GetBaseException().Message}");
            }
        }

        /// <summary>
        /// Throws on any failure; both callers catch it.
        /// </summary>
        private GetRelationshipStatusResponse GetRelationshipStatusResponse(string jsonWebToken)
        {
            using (var response = Send(HttpMethod.Get, RelationshipStatusPath, jsonWebToken, null))
            {
                EnsureSuccess(RelationshipStatusPath, response);
                return Read<GetRelationshipStatusResponse>(response);
            }
        }

        /// <summary>
        /// The caller owns the returned response and disposes it; the call blocks until the cloud
        /// answers.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string path, string jsonWebToken, object body)
        {
            var request = new HttpRequestMessage(method, path);
            if (jsonWebToken != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jsonWebToken);
            }
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            return _cloudClient.SendAsync(request).GetAwaiter().GetResult();
        }

        private static T Read<T>(HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        /// <summary>
        /// Throws with the status, and the Title and Details of a Generic500Response where the body
        /// holds one, unless the cloud answered success.
        /// </summary>
        private static void EnsureSuccess(string path, HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }
            // E.g. "fittingsoftware/v1/relationship-status answered 401 Unauthorized".
            var message = $"{path} answered {(int)response.StatusCode} {response.ReasonPhrase}";
            // A body that is not JSON is ignored and leaves only the status in the message; ?.
            // covers a body that deserializes to null.
            try
            {
                var error = Read<Generic500Response>(response);
                if (error?.Title != null)
                {
                    message += $": {error.Title}: {error.Details}";
                }
            }
            catch (JsonException)
            {
            }
            throw new HttpRequestException(message);
        }
    }
}
