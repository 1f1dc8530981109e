/*
 * Each test runs against a local netDumbster SMTP server whose port is written into appSettings in
 * the config file, so Email.Send reaches it. Because xUnit builds a new instance per test, every
 * test starts with a fresh server, an empty inbox and settings reset by the constructor, even
 * after a previous test overwrote them. Dispose stops the server.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using netDumbster.smtp;
using Tool;
using Xunit;

namespace Tool.Tests
{
    // 所有邮件测试放在同一个类里，避免并行运行时互相改写 appSettings
    public class EmailTests : IDisposable
    {
        /// <summary>
        /// The server picks its own port, read back through Configuration.Port.
        /// </summary>
        private readonly SimpleSmtpServer server = SimpleSmtpServer.Start();

        public EmailTests()
        {
            SetAppSettings("127.0.0.1", server.Configuration.Port, "site@example.com");
        }

        public void Dispose()
        {
            server.Stop();
        }

        // 测试宿主读取的是 testhost.dll.config，所以在这里写入 appSettings
        private static void SetAppSettings(string host, int port, string serverEmail)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationCollection settings = config.AppSettings.Settings;
            // Clearing first means a null argument leaves that key absent instead of keeping an
            // earlier test's value.
            settings.Clear();
            if (host != null)
            {
                settings.Add("SmtpServerHost", host);
            }
            if (serverEmail != null)
            {
                settings.Add("ServerEmail", serverEmail);
            }
            settings.Add("SmtpServerPort", port.ToString());
            settings.Add("ServerEmailPassword", "secret");
            settings.Add("ServerEmailName", "My Site");
            settings.Add("ServerEnableSSL", "false");
            config.Save();
            // Without the refresh, ConfigurationManager would keep serving its cached section and
            // ignore the saved file.
            ConfigurationManager.RefreshSection("appSettings");
        }

        [Fact]
        public void SendDeliversMessage()
        {
            Assert.True(Email.Send("user@example.com", "标题", "内容", false, true));

            SmtpMessage msg = Assert.Single(server.ReceivedEmail);
            Assert.Equal("user@example.com", Assert.Single(msg.ToAddresses).Address);
            Assert.Equal("site@example.com", msg.FromAddress.Address);
            Assert.Contains("My Site", msg.Headers["From"]);
            Assert.Equal("标题", msg.Subject);
            Assert.Equal("内容", msg.MessageParts[0].BodyData);
        }

        [Fact]
        public void SendReturnsFalseWhenServerNotConfigured()
        {
            SetAppSettings(null, server.Configuration.Port, "site@example.com");
            Assert.False(Email.Send("user@example.com", "s", "b", false, true));
            SetAppSettings("127.0.0.1", server.Configuration.Port, null);
            Assert.False(Email.Send("user@example.com", "s", "b", false, true));
            // A missing host or sender returns false without throwing, even with the last flag
            // true, and nothing reaches the server.
            Assert.Equal(0, server.ReceivedEmailCount);
        }

        [Fact]
        public void SendToUnreachableServerFailsOrThrows()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Binding to port 0 and stopping yields a port that was just free and now has no
            // listener.
            listener.Stop();
            SetAppSettings("127.0.0.1", closedPort, "site@example.com");

            Assert.False(Email.Send("user@example.com", "s", "b", false, false));
            // Assert.Throws requires exactly System.Exception, not a subclass, so the failure
            // surfaces as a plain Exception only when the last flag is true.
            Assert.Throws<Exception>(() => Email.Send("user@example.com", "s", "b", false, true));
        }

        [Fact]
        public void SendEntityDeliversFromItsOwnThread()
        {
            // This overload returns before delivery, so the loop polls every 50 ms for up to 10
            // seconds.
            Email.Send(new EmailEntity { ToEmail = "user@example.com", Subject = "异步", Content = "<b>内容</b>" });

            Stopwatch watch = Stopwatch.StartNew();
            while (server.ReceivedEmailCount == 0 && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
            }
            SmtpMessage msg = Assert.Single(server.ReceivedEmail);
            Assert.Equal("异步", msg.Subject);
            // Mail sent from an EmailEntity is expected as HTML.
            Assert.Contains("Content-Type: text/html", msg.Data);
        }
    }
}
