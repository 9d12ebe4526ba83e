using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Galmeria.Phoenix.BusinessLogic.DashboardManager;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.Responses;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.Models;
using Newtonsoft.Json;
using Xunit;

namespace Galmeria.Phoenix.Tests
{
    /// <summary>
    /// Calls the service through a WCF client, with the Dashboard cloud stand-in in this process.
    /// </summary>
    public class DashboardManagerTests : IClassFixture<DashboardManagerTests.Services>
    {
        private const string CloudUrl = "http://localhost:5181/";
        private const string HcpId = "hcp-1";

        public class Services : IDisposable
        {
            public readonly StringWriter Output = new StringWriter();
            public readonly TextWriter SynchronizedOutput;
            public readonly IDashboardManager Client;
            /// <summary>
            /// Its host points at port 5182, where nothing in this fixture listens, so every cloud
            /// call made through it fails to connect.
            /// </summary>
            public readonly IDashboardManager ClientWithCloudDown;
            private readonly TextWriter _console = Console.Out;
            private readonly HttpListener _cloud = DashboardCloud.Program.Start(CloudUrl);
            private readonly ServiceHost _host;
            private readonly ServiceHost _hostWithCloudDown;

            public Services()
            {
                SynchronizedOutput = TextWriter.Synchronized(Output);
                Console.SetOut(SynchronizedOutput);
                var dashboardUrl = new Uri(CloudUrl + "dashboard");
                _host = Program.CreateHost(new Uri("http://localhost:8791/DashboardManager"), new Uri(CloudUrl), dashboardUrl);
                _hostWithCloudDown = Program.CreateHost(new Uri("http://localhost:8792/DashboardManager"), new Uri("http://localhost:5182/"), dashboardUrl);
                Client = ClientOf("http://localhost:8791/DashboardManager");
                ClientWithCloudDown = ClientOf("http://localhost:8792/DashboardManager");
            }

            private static IDashboardManager ClientOf(string url)
            {
                return new ChannelFactory<IDashboardManager>(new BasicHttpBinding(), new EndpointAddress(url)).CreateChannel();
            }

            public void Dispose()
            {
                _host.Close();
                _hostWithCloudDown.Close();
                _cloud.Stop();
                Console.SetOut(_console);
            }
        }

        private readonly Services _services;

        public DashboardManagerTests(Services services)
        {
            _services = services;
        }

        [Fact]
        public void InviteUserMakesTheInvitationStatusInvitedWithTheRelationshipCode()
        {
            var status = _services.Client.GetInvitationStatus(HcpId, 101);
            Assert.True(status.IsSuccess, status.ErrorMessage);
            Assert.Equal(InvitationStatusDto.NotInvited, status.Value.InvitationStatus);

            _services.Client.InviteUser("office-invite", Token(101), new PhoneNumber("+45", "12345678"), "Acme");

            // Polls until the status turns Invited, for about ten seconds at most.
            status = WaitFor(() => _services.Client.GetInvitationStatus(HcpId, 101), s => s.Value?.InvitationStatus == InvitationStatusDto.Invited);
            Assert.Equal(InvitationStatusDto.Invited, status.Value.InvitationStatus);
            Assert.Equal(LinkingCodeOf(101), status.Value.LinkingCode.Code);
            Assert.Equal($"SMS to +45 12345678 from Acme: your linking code is {status.Value.LinkingCode.Code}", LineOf("SMS to +45 12345678 from Acme"));
            Assert.Equal("office-invite: SMS with the linking code sent", LineOf("office-invite"));
        }

        [Fact]
        public void GetDashboardUrlCarriesTheEscapedToken()
        {
            var url = _services.Client.GetDashboardUrl("office-url", "hcp token&1");

            Assert.Equal(CloudUrl + "dashboard?hcpToken=hcp%20token%261", url.AbsoluteUri);
        }

        [Fact]
        public void GetRelationshipStatusWritesTheStatusAndTheCode()
        {
            _services.Client.GetRelationshipStatus("office-status", Token(103));

            Assert.Equal($"office-status: relationship status NotInvited, linking code {LinkingCodeOf(103)}", LineOf("office-status"));
        }

        [Fact]
        public void CloudFailuresAreReportedToTheCaller()
        {
            _services.Client.InviteUser("office-prefix", Token(104), new PhoneNumber("45", "12345678"), "Acme");
            Assert.StartsWith("office-prefix: SMS not sent: InvalidCountryCode: ", LineOf("office-prefix"));
            Assert.Equal(InvitationStatusDto.NotInvited, _services.Client.GetInvitationStatus(HcpId, 104).Value.InvitationStatus);

            // A token with no dot gets 401, which EnsureSuccess puts into the written message.
            _services.Client.GetRelationshipStatus("office-token", "not-a-token");
            Assert.Contains("401", LineOf("office-token"));

            // The connection fails, so the error comes back inside the result rather than as a
            // fault.
            var status = _services.ClientWithCloudDown.GetInvitationStatus(HcpId, 105);
            Assert.False(status.IsSuccess);
            Assert.NotEmpty(status.ErrorMessage);
        }

        private static string Token(int patientId)
        {
            // E.g. patient 101 gives {"hcpId":"hcp-1","patientId":101}.
            var claims = Encoding.UTF8.GetBytes($"{{\"hcpId\":\"{HcpId}\",\"patientId\":{patientId}}}");
            return "e30." + Convert.ToBase64String(claims).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".signature";
        }

        private static string LinkingCodeOf(int patientId)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token(patientId));
                var body = client.GetStringAsync(CloudUrl + "fittingsoftware/v1/relationship-status").Result;
                return JsonConvert.DeserializeObject<GetRelationshipStatusResponse>(body).LinkingCode.Code;
            }
        }

        /// <summary>
        /// The line that a one-way call wrote for the office client, waited for.
        /// </summary>
        private string LineOf(string officeClient)
        {
            return WaitFor(() =>
            {
                lock (_services.SynchronizedOutput)
                {
                    // Locking the synchronized writer keeps writes out while Output is read; lines
                    // are split on \n and trimmed of \r because WriteLine may end them with \r\n,
                    // and only the first line for that office client counts.
                    return _services.Output.ToString().Split('\n').Select(line => line.TrimEnd('\r')).FirstOrDefault(line => line.StartsWith(officeClient + ":"));
                }
            }, line => line != null);
        }

        private static T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            var value = read();
            // At most 200 retries 50 ms apart, about ten seconds; the last value is returned even
            // when not done, so the caller's assert reports it.
            for (var attempt = 0; attempt < 200 && !done(value); attempt++)
            {
                Thread.Sleep(50);
                value = read();
            }
            return value;
        }
    }
}
