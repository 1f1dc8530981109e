/*
 * Command-line entry point that mails its three arguments as recipient, subject and body, exiting
 * with 0 only when Email.Send returns true and with 1 for too few arguments, a malformed address
 * or a false result.
 */
using System;
using Tool;

namespace Example
{
    /// <summary>
    /// 示例：用 appSettings 里配置的 SMTP 服务器发送一封邮件
    /// 用法：dotnet run --project example -- 收件人 标题 内容
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: dotnet run --project example -- <to> <subject> <body>");
                return 1;
            }
            if (!Common.IsEmail(args[0]))
            {
                Console.WriteLine("not an e-mail address: " + args[0]);
                return 1;
            }
            // With the last flag true, EmailTests shows that an unreachable server throws instead
            // of returning false.
            bool sent = Email.Send(args[0], args[1], args[2], false, true);
            Console.WriteLine(sent ? "sent to " + args[0] : "not sent: SmtpServerHost or ServerEmail is not set");
            return sent ? 0 : 1;
        }
    }
}
