/*
 * Read-only access to the SMTP settings in the application's appSettings. Each property reads the
 * configuration on every access and applies no caching. Keys that are missing give null for the
 * strings, which Email.Send treats as "not configured".
 */
using System;
using System.Configuration;

namespace Tool
{
    public class EmailConfig
    {
        public static string SmtpServerHost
        {
            get
            {
                return ConfigurationManager.AppSettings["SmtpServerHost"];
            }
        }
        public static int SmtpServerPort
        {
            get
            {
                // Port 25 is used only when the key is absent. If the key is present but not a
                // number, TryParse sets port to 0.
                int port = 25;
                if (ConfigurationManager.AppSettings["SmtpServerPort"] != null)
                {
                    int.TryParse(ConfigurationManager.AppSettings["SmtpServerPort"], out port);
                }
                return port;
            }
        }
        public static string ServerEmail
        {
            get
            {
                return ConfigurationManager.AppSettings["ServerEmail"];
            }
        }
        //是否启用SSL安全连接
        public static bool ServerEnableSSL
        {
            get
            {
                bool flag = false;
                // A missing or unparseable value leaves SSL off.
                bool.TryParse(ConfigurationManager.AppSettings["ServerEnableSSL"], out flag);
                return flag;
            }
        }
        public static string ServerEmailPassword
        {
            get
            {
                return ConfigurationManager.AppSettings["ServerEmailPassword"];
            }
        }
        public static string ServerEmailName//发件名
        {
            get
            {
                return ConfigurationManager.AppSettings["ServerEmailName"];
            }
        }
    }
}
