/*
 * Mutable holder that carries one message's recipient, subject, body and format flag into the
 * asynchronous Email.Send path. Subject, Content and ToEmail stay null until they are set.
 */
namespace Tool
{
    public class EmailEntity
    {
        private string _ToEmail;
        /// <summary>
        /// 收件人
        /// </summary>
        public string ToEmail
        {
            get { return _ToEmail; }
            set { _ToEmail = value; }
        }
        private string _Subject;
        /// <summary>
        /// 邮件标题
        /// </summary>
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }
        private string _Content;
        /// <summary>
        /// 邮件内容
        /// </summary>
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        /// <summary>
        /// Bodies are sent as HTML unless this is set to false.
        /// </summary>
        private bool _IsHtml = true;
        public bool IsHtml
        {
            get { return _IsHtml; }
            set { _IsHtml = value; }
        }
    }
}
