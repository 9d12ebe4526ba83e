// Stand-in for the Dashboard cloud's back end for fitting software, which can't be had here: it
// answers the routes that the dashboard manager calls, keeps its patients in memory, and writes the
// SMS it would send on its standard output instead of handing it to an SMS gateway.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.DTOs;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Requests;
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Responses;

namespace DashboardCloud
{
    public static class Program
    {
        private class Patient
        {
            public string LinkingCode;
            public bool Invited;
        }

        private static readonly ConcurrentDictionary<string, Patient> Patients = new ConcurrentDictionary<string, Patient>();
        private static readonly Random CodeRandom = new Random();

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
            Start(prefix);
            Console.WriteLine($"Dashboard cloud stand-in listening on {prefix}");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering on the listener prefix, e.g. http://localhost:5080/, until the returned
        /// listener is stopped.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            try
            {
                var path = request.Url.AbsolutePath;
                var invitationStatus = Regex.Match(path, @"^/invitations/(\d+)/status$");
                if (request.HttpMethod == "POST" && invitationStatus.Success)
                {
                    var hcpId = ReadBody<HcpIdDto>(request).HcpIdInB2C;
                    var patient = PatientOf(hcpId, int.Parse(invitationStatus.Groups[1].Value));
                    var result = patient.Invited
                        ? new GetInvitationStatusResult(InvitationStatusDto.Invited, new LinkingCodeDto(patient.LinkingCode))
                        : new GetInvitationStatusResult(InvitationStatusDto.NotInvited, null);
                    Reply(context, 200, result);
                    return;
                }
                var isRelationshipStatus = request.HttpMethod == "GET" && path == "/fittingsoftware/v1/relationship-status";
                var isSendSms = request.HttpMethod == "POST" && path == "/fittingsoftware/v1/send-sms-with-linking-code";
                if (!isRelationshipStatus && !isSendSms)
                {
                    Reply(context, 404, null);
                    return;
                }
                var tokenPatient = PatientOfToken(request.Headers["Authorization"]);
                if (tokenPatient == null)
                {
                    Reply(context, 401, null);
                }
                else if (isRelationshipStatus)
                {
                    var status = tokenPatient.Invited ? RelationshipStatusDto.Invited : RelationshipStatusDto.NotInvited;
                    Reply(context, 200, new GetRelationshipStatusResponse(status, new LinkingCodeFSWDto(tokenPatient.LinkingCode)));
                }
                else
                {
                    SendSms(context, ReadBody<SendSmsWithLinkingCodeRequest>(request), tokenPatient);
                }
            }
            catch (Exception exception)
            {
                Reply(context, 500, new Generic500Response("The Dashboard cloud stand-in failed", exception));
            }
        }

        private static void SendSms(HttpListenerContext context, SendSmsWithLinkingCodeRequest sms, Patient patient)
        {
            var phoneNumber = sms.PhoneNumber;
            if (!Regex.IsMatch(phoneNumber.CountryPrefix ?? "", @"^\+\d{1,3}$"))
            {
                Reply(context, 422, new SendSmsWithLinkingCode422Response(SmsNotSentReasonFSWDto.InvalidCountryCode,
                    $"Country prefix '{phoneNumber.CountryPrefix}' is not + and one to three digits"));
                return;
            }
            if (!Regex.IsMatch(phoneNumber.PhoneNumber ?? "", @"^\d{4,14}$"))
            {
                Reply(context, 422, new SendSmsWithLinkingCode422Response(SmsNotSentReasonFSWDto.InvalidPhoneNumber,
                    $"Phone number '{phoneNumber.PhoneNumber}' is not 4 to 14 digits"));
                return;
            }
            Console.WriteLine($"SMS to {phoneNumber.CountryPrefix} {phoneNumber.PhoneNumber} from {sms.Oem.OemName}: your linking code is {sms.LinkingCode.Code}");
            patient.Invited = true;
            Reply(context, 204, null);
        }

        /// <summary>
        /// Reads hcpId and patientId from the claims of a bearer JWT, whose signature is not checked;
        /// null where the token is missing or unreadable.
        /// </summary>
        private static Patient PatientOfToken(string authorization)
        {
            var parts = authorization?.StartsWith("Bearer ") == true ? authorization.Substring(7).Split('.') : new string[0];
            if (parts.Length < 2)
            {
                return null;
            }
            try
            {
                var payload = parts[1].Replace('-', '+').Replace('_', '/');
                var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '='))));
                var hcpId = claims["hcpId"];
                var patientId = claims["patientId"];
                return hcpId?.Type == JTokenType.String && patientId?.Type == JTokenType.Integer ? PatientOf((string)hcpId, (int)patientId) : null;
            }
            catch (Exception exception) when (exception is FormatException || exception is JsonException)
            {
                return null;
            }
        }

        private static Patient PatientOf(string hcpId, int patientId)
        {
            return Patients.GetOrAdd($"{hcpId}/{patientId}", _ =>
            {
                lock (CodeRandom)
                {
                    return new Patient { LinkingCode = CodeRandom.Next(1000000).ToString("D6") };
                }
            });
        }

        private static T ReadBody<T>(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        private static void Reply(HttpListenerContext context, int statusCode, object body)
        {
            context.Response.StatusCode = statusCode;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }
    }
}
