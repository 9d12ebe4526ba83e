/*
 * Starts the dashboard manager as a WCF service and keeps the process alive. Main reads the
 * listening, cloud and dashboard addresses from the app settings and passes them to CreateHost,
 * which the tests also call to open hosts of their own.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using Galmeria.Phoenix.BusinessLogic.DashboardManager;

namespace Galmeria.Phoenix
{
    public static class Program
    {
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            // A missing setting makes new Uri throw and stops start-up.
            var dashboardManagerUrl = new Uri(settings["DashboardManagerUrl"]);
            CreateHost(dashboardManagerUrl, new Uri(settings["DashboardCloudUrl"]), new Uri(settings["DashboardUrl"]));
            Console.WriteLine($"Dashboard manager listening on {dashboardManagerUrl}");
            // Keeps Main from returning, so the open host stays up.
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Opens a host of a DashboardManager with one BasicHttpBinding endpoint for IDashboardManager.
        /// </summary>
        public static ServiceHost CreateHost(Uri dashboardManagerUrl, Uri dashboardCloudUrl, Uri dashboardUrl)
        {
            var host = new ServiceHost(new DashboardManager(dashboardCloudUrl, dashboardUrl));
            host.AddServiceEndpoint(typeof(IDashboardManager), new BasicHttpBinding(), dashboardManagerUrl);
            host.Open();
            return host;
        }
    }
}
