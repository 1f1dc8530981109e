/*
 * Static text helpers for dates, URL segments, HTML stripping, byte-weighted truncation and email
 * checks; each one is self-contained. Every method is static and keeps no state. The only setup is
 * the static constructor, which registers extra code pages so that CutString can ask for GB2312.
 * Most string helpers return an empty string, or the input unchanged, for null or empty input
 * instead of throwing.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;

namespace Tool
{
    public class Common
    {
        /// <summary>
        /// The runtime calls this once, before any static member is first used, so the GB2312
        /// lookups in CutString always see the registered provider.
        /// </summary>
        static Common()
        {
            //.NET 默认没有 GB2312 编码，注册代码页编码提供程序
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static string FormatDate(object objDate)
        {
            if (objDate == null)
            {
                return "";
            }

            DateTime time;
            // The value goes through Convert.ToString and then TryParse with the current culture,
            // so a DateTime or a parseable string both work; anything unparseable gives an empty
            // string rather than an exception.
            if (!DateTime.TryParse(Convert.ToString(objDate), out time))
            {
                return "";
            }

            return time.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Same parsing as the overload above, but the caller supplies the output pattern; an
        /// invalid pattern would throw from ToString.
        /// </summary>
        public static string FormatDate(object objDate, string format)
        {
            if (objDate == null)
            {
                return "";
            }

            DateTime time;
            if (!DateTime.TryParse(Convert.ToString(objDate), out time))
            {
                return "";
            }

            return time.ToString(format);
        }

        /// <summary>
        /// 过滤用户输入的特殊字符
        /// </summary>
        public static string FilterValue(string value)
        {
            if (value == null)
            {
                return "";
            }

            // Tokens are removed in array order, so removals can join into a later token: "a'-'-b"
            // loses the quotes to become "a--b", then loses "--" to become "ab".
            string[] strs = new string[] { "'", ",", ">", "<", "=", ";", "\"", "--" };
            for (int i = 0; i < strs.Length; i++)
            {
                value = value.Replace(strs[i], "");
            }
            // Only spaces are trimmed; tabs and newlines at the ends stay.
            return value.Trim(' ');
        }

        /// <summary>
        /// 根据sourceUrl获取新闻列表需要的某个参数
        /// </summary>
        /// <param name="sourceUrl">一般为http://.../id或http://.../id/page的形式</param>
        /// <param name="num">0表示取最后一个参数/1表示第一个参数/2表示第二个参数/.../依次类推</param>
        public static string GetPara(string sourceUrl, int num)
        {
            // Falls back to "1" when the requested segment does not exist.
            return GetPara(sourceUrl, num, "1");
        }

        /// <summary>
        /// 根据sourceUrl获取新闻列表需要的某个参数
        /// </summary>
        /// <param name="sourceUrl">一般为http://.../id或http://.../id/page的形式</param>
        /// <param name="num">0表示取最后一个参数/1表示第一个参数/2表示第二个参数/.../依次类推</param> 
        /// <param name="defaultValue">不存在时的默认值</param>
        public static string GetPara(string sourceUrl, int num, string defaultValue)
        {
            // A bare "/" has no segments, so it goes straight to the default.
            if (string.IsNullOrEmpty(sourceUrl) || sourceUrl == "/")
            {
                return defaultValue;
            }
            sourceUrl = sourceUrl.Trim(new char[] { '-' });
            if (!sourceUrl.StartsWith("/", StringComparison.Ordinal))
            {
                sourceUrl = "/" + sourceUrl;
            }

            // Splits on both '/' and '-', and the leading slash makes index 0 an empty string, so
            // real segments start at 1; "/news/12/3" gives ["", "news", "12", "3"], num 1 gives
            // "news", num 0 gives "3", and num 4 is not less than the length of 4, so the default
            // is returned.
            string[] strKey = sourceUrl.TrimEnd(new char[] { '/' }).Split(new char[] { '/', '-' });
            if (strKey.Length > num)
            {
                // A num of 0 (or below) selects the last segment rather than index 0.
                if (num > 0)
                {
                    return strKey[num];
                }
                else
                {
                    return strKey[strKey.Length - 1];
                }
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 去掉 CDATA::, ::CDATA，以及//MMS的 
        /// </summary>
        public static string HtmlToText(string str)
        {
            // Null or empty input is returned as is, so this can return null.
            if (str != null && str != "")
            {
                str = str.Replace("<![CDATA[MMS::", "").Replace("::MMS]]>", "");
                str = str.Replace("//<![CDATA[", "").Replace("//]]>", "");
            }

            return str;
        }


        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str">将要截取的字符串参数</param>
        /// <param name="len">截取的长度</param>
        /// <returns></returns>
        public static string CutString(string str, int len)
        {
            if (str != null && str != "")
            {
                str = str.Replace("<![CDATA[MMS::", "").Replace("::MMS]]>", "");//去掉MMS:://
                str = str.Replace("&nbsp;", " ");//&nbsp转为空格，如果把空格去掉不行
                str = System.Text.RegularExpressions.Regex.Replace(str, "<[^>]*>", "");//剔除所有HTML代码
                // The width of the text is estimated by ASCII-encoding it, because every non-ASCII
                // character becomes '?' (byte 63) and is then counted as 2 units, while ASCII
                // counts as 1. A literal '?' in the text is counted as 2 as well.
                System.Text.ASCIIEncoding n = new System.Text.ASCIIEncoding();
                int lenght = 0;
                string C_str = "";
                try
                {
                    byte[] bytes = n.GetBytes(str);//ASCII码中，英文字符是一位，中文是'?' 
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (bytes[i] == 63) //中文字符 
                            lenght += 2;
                        else
                            lenght += 1;
                        try
                        {
                            // The character is appended before the limit check, so the result
                            // keeps the character that crosses the limit. For "ab中" with len 2,
                            // the running count goes 1, 2, 4, giving "ab中" before the break.
                            C_str += str.Substring(i, 1);//先添加再判断是否超长  
                        }
                        catch
                        {
                            break;
                        }
                        if (lenght > len)//超长截断
                        {
                            break;
                        }
                    }
                    // The ellipsis is decided on the GB2312 byte count of the whole cleaned text,
                    // not on the characters kept. "ab中" is 4 bytes, which is over 2, so "ab中..."
                    // is returned.
                    byte[] bytes1 = System.Text.Encoding.GetEncoding("GB2312").GetBytes(str); //计算字符串实际长度
                    if (bytes1.Length > len)
                        C_str = C_str + "...";
                }
                catch
                {
                    // Any failure in counting or encoding returns an empty string rather than a
                    // partial cut.
                    C_str = "";
                }

                return C_str;
            }
            else
                return str;
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="Str">将要截取的字符串参数</param>
        /// <param name="Len">截取的长度</param>
        /// <param name="IsPoint">超长时是否追加省略号</param>
        /// <returns></returns>
        public static string CutString(string Str, int Len, bool IsPoint)
        {
            if (Str != null && Str != "")
            {
                Str = Str.Replace("<![CDATA[MMS::", "").Replace("::MMS]]>", "");//去掉MMS:://
                Str = Str.Replace("&nbsp;", " ");//&nbsp转为空格，如果把空格去掉不行
                Str = System.Text.RegularExpressions.Regex.Replace(Str, "<[^>]*>", "");//剔除所有HTML代码
                System.Text.ASCIIEncoding n = new System.Text.ASCIIEncoding();
                int lenght = 0;
                string C_Str = "";
                try
                {
                    byte[] bytes = n.GetBytes(Str);//ASCII码中，英文字符是一位，中文是'?' 
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (bytes[i] == 63) //中文字符 
                            lenght += 2;
                        else
                            lenght += 1;
                        try
                        {
                            C_Str += Str.Substring(i, 1);//先添加再判断是否超长  
                        }
                        catch
                        {
                            break;
                        }
                        if (lenght > Len)//超长截断
                        {
                            break;
                        }
                    }
                    // The counting and cutting are the same as in the two-argument overload; the
                    // GB2312 check and the "..." are only applied when IsPoint is true.
                    if (IsPoint)
                    {
                        byte[] bytes1 = System.Text.Encoding.GetEncoding("GB2312").GetBytes(Str); //计算字符串实际长度
                        if (bytes1.Length > Len)
                            C_Str = C_Str + "...";
                    }
                }
                catch
                {
                    C_Str = "";
                }

                return C_Str;
            }
            else
                return Str;
        }

        #region 模板引擎框架特有的方法
        /// <summary>
        /// 根据当前时间生成上传目录
        /// </summary>
        /// <returns></returns>
        public static string GetUpLoadFilePathByDate()
        {
            string path = "";

            // Produces the four-digit year and two-digit month, each followed by '/', ready to be
            // joined to an upload root.
            path += DateTime.Now.ToString("yyyy") + "/";
            path += DateTime.Now.ToString("MM") + "/";

            return path;
        }
        #endregion

        /// <summary>
        /// 清除html标记，保留html内容
        /// </summary>
        /// <param name="html">含有html标签的字符串</param>
        public static string CleanHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            return System.Text.RegularExpressions.Regex.Replace(html, "</?[^>]*>", "",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 清除iframe标签
        /// </summary>
        public static string CleanIframe(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            // Only an opening tag written as "<iframe" followed by a space matches, and the lazy
            // match ends at the first '>'; the closing tag is removed separately, and the content
            // between the tags is kept.
            return System.Text.RegularExpressions.Regex.Replace(html, "<iframe [^~]*?>|</iframe>", "",
                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 清除html注释
        /// </summary>
        /// <param name="html"></param>
        public static string CleanHtmlComment(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            // The character class includes \s and \S, so comments that span lines are matched, and
            // the lazy quantifier stops each match at the nearest "-->".
            return System.Text.RegularExpressions.Regex.Replace(html, "<!--[.\\s\\S]*?-->", "");
        }

        /// <summary>
        /// 验证字符串是否为Email格式
        /// </summary>
        /// <param name="value">需要验证的字符串</param>
        public static bool IsEmail(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length < 8)
            {
                return false;
            }
            System.Text.RegularExpressions.Regex reg
                 = new System.Text.RegularExpressions.Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            return reg.IsMatch(value);
        }


    }

}
