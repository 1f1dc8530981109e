/*
 * Sends mail over SMTP, with host, account, port and SSL read from EmailConfig on every send.
 * Send(EmailEntity) starts a new thread per message, which unpacks the entity and calls the
 * five-argument Send with errors suppressed, so callers get neither a result nor an exception. The
 * five-argument Send can also be called directly to get a true or false result, or a thrown
 * exception when throwError is true.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace Tool
{
    /// <summary>
    /// 电子邮件发送类
    /// </summary>       
    public class Email
    {
        /// <summary>
        /// 邮件异步发送
        /// </summary>
        public static void Send(EmailEntity email)
        {
            // A dedicated thread is created for each message, and the caller returns without
            // waiting for the send to finish.
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SendAsyn));
            th.Start(email);
        }
        /// <summary>
        /// 邮件异步发送
        /// </summary>
        /// <param name="emailObj"></param>
        private static void SendAsyn(object emailObj)
        {
            // Arguments that are not an EmailEntity are ignored silently.
            if (emailObj is EmailEntity)
            {
                EmailEntity msg = emailObj as EmailEntity;
                Send(msg.ToEmail, msg.Subject, msg.Content, msg.IsHtml, false);
            }
        }
        /// <summary>
        /// 我的发送邮件
        /// </summary>
        /// <param name="toEmail">目标邮箱</param>
        /// <param name="subject">邮件标题</param>
        /// <param name="content">邮件内容</param>
        /// <param name="isHtml"></param>
        /// <param name="throwError">发送邮件是否抛出异常</param>
        /// <returns>发送成功返回true，否则返回false</returns>
        public static bool Send(string toEmail, string subject, string content, bool isHtml, bool throwError)
        {
            // Without a host or a sender address no connection is attempted and the result is
            // false, even when throwError is true.
            if (string.IsNullOrEmpty(EmailConfig.SmtpServerHost) || string.IsNullOrEmpty(EmailConfig.ServerEmail))
            {
                return false;
            }
            MailMessage mailmsg = new MailMessage();
            try
            {
                SmtpClient smtpserver = new SmtpClient(EmailConfig.SmtpServerHost, EmailConfig.SmtpServerPort);
                smtpserver.UseDefaultCredentials = false;
                smtpserver.Credentials = new NetworkCredential(EmailConfig.ServerEmail, EmailConfig.ServerEmailPassword);
                //指定电子邮件发送方式
                smtpserver.DeliveryMethod = SmtpDeliveryMethod.Network;
                if (EmailConfig.ServerEnableSSL)
                {
                    smtpserver.EnableSsl = true;
                }
                //指定此电子邮件的发件人的地址和显示名称
                mailmsg.From = new MailAddress(EmailConfig.ServerEmail, EmailConfig.ServerEmailName);
                //添加要为此电子邮件指定的收件人地址
                mailmsg.To.Add(toEmail);
                //mailmsg.Subject = 邮件标题
                mailmsg.Subject = subject;
                //mailmsg.Body = 邮件内容
                mailmsg.Body = content;
                //设置邮件标题的编码
                mailmsg.SubjectEncoding = System.Text.Encoding.UTF8;
                //对邮件内容进行UTF8编码，这样可以正常的显示邮件中的中文内容
                mailmsg.BodyEncoding = System.Text.Encoding.UTF8;
                //设置优先权
                mailmsg.Priority = MailPriority.Normal;
                //设置邮件体是否是Html格式
                mailmsg.IsBodyHtml = isHtml;//显示超链接

                smtpserver.Send(mailmsg);
                return true;
            }
            catch (Exception ex)
            {
                // Failures, including an invalid or empty toEmail rejected by To.Add, are rethrown
                // as a plain Exception carrying only the original message, or reported as false.
                if (throwError)
                {
                    mailmsg.Dispose();
                    throw new Exception(ex.Message);
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // Runs on success and on failure, so the message is disposed on every path.
                mailmsg.Dispose();
            }
        }
    }
}
