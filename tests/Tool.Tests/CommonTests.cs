/*
 * xUnit checks that pin the string helpers in Common to concrete inputs, mostly how they treat
 * markup, separators and null or bad input.
 */
using System;
using Tool;
using Xunit;

namespace Tool.Tests
{
    public class CommonTests
    {
        [Fact]
        public void FormatDate()
        {
            Assert.Equal("2024-03-05", Common.FormatDate("2024-03-05 14:30"));
            Assert.Equal("2024年03月05日", Common.FormatDate(new DateTime(2024, 3, 5), "yyyy年MM月dd日"));
            // Null, empty or unparsable input yields an empty string rather than an exception,
            // with or without a format.
            Assert.Equal("", Common.FormatDate(null));
            Assert.Equal("", Common.FormatDate(null, "yyyy"));
            Assert.Equal("", Common.FormatDate(""));
            Assert.Equal("", Common.FormatDate("abc", "yyyy"));
        }

        [Fact]
        public void FilterValue()
        {
            // Quotes, commas, angle brackets, equals signs, semicolons and the pair "--" are
            // removed, and so are the outer spaces.
            Assert.Equal("abcdefghi", Common.FilterValue(" a'b,c>d<e=f;g\"h--i "));
            Assert.Equal("", Common.FilterValue(null));
        }

        [Fact]
        public void GetPara()
        {
            Assert.Equal("3", Common.GetPara("http://site/news/12/3", 0));
            Assert.Equal("12", Common.GetPara("/news/12/3/", 2));
            Assert.Equal("news", Common.GetPara("news-12-3", 1));
            // An index past the segments gives the default "1", or the third argument when one is
            // given, and so does a path with no segments.
            Assert.Equal("1", Common.GetPara("/news", 5));
            Assert.Equal("x", Common.GetPara("/", 0, "x"));
        }

        [Fact]
        public void HtmlToText()
        {
            Assert.Equal("正文", Common.HtmlToText("<![CDATA[MMS::正文::MMS]]>"));
            // Both the plain CDATA wrapper with its MMS:: markers and the script-comment form
            // //<![CDATA[ ... //]]> are stripped down to the inner text.
            Assert.Equal("var a;", Common.HtmlToText("//<![CDATA[var a;//]]>"));
        }

        [Fact]
        public void CutString()
        {
            // Tags are dropped and &nbsp; becomes a space before the length check.
            Assert.Equal("ab cd", Common.CutString("<b>ab</b>&nbsp;cd", 10));
            Assert.Equal("abcd...", Common.CutString("abcdef", 3));
            Assert.Equal("abcd...", Common.CutString("abcdef", 3, true));
            Assert.Equal("abcd", Common.CutString("abcdef", 3, false));
            Assert.Equal("abc", Common.CutString("abc", 3, true));
            Assert.Equal("中文", Common.CutString("中文", 5));
            Assert.Equal("中文", Common.CutString("中文", 5, true));
            // These expectations fit a width where each Chinese character counts as two: 中文 is 4
            // and fits 5 unchanged, while 中文测试 is 8 and keeps 中文测 (6), just as abcdef at 3 keeps
            // abcd (4), with "..." added unless the third argument is false.
            Assert.Equal("中文测...", Common.CutString("中文测试", 5));
        }

        [Fact]
        public void GetUpLoadFilePathByDate()
        {
            DateTime now = DateTime.Now;
            // Expected form is a four-digit year and two-digit month, each followed by a slash,
            // such as 2024/03/.
            Assert.Equal(now.Year.ToString("0000") + "/" + now.Month.ToString("00") + "/", Common.GetUpLoadFilePathByDate());
        }

        [Fact]
        public void CleanHtmlIframeAndComment()
        {
            // Tag matching ignores case and covers attributes and self-closing tags; comment
            // removal spans newlines.
            Assert.Equal("标题正文", Common.CleanHtml("<H1 class=\"t\">标题</h1><br/>正文"));
            Assert.Equal("ab", Common.CleanIframe("a<IFRAME src=\"x.html\" width=\"1\"></iframe>b"));
            Assert.Equal("ab", Common.CleanHtmlComment("a<!-- 注释\n第二行 -->b"));
            Assert.Equal("", Common.CleanHtml(null));
        }

        [Fact]
        public void IsEmail()
        {
            Assert.True(Common.IsEmail("user.name@example.com.cn"));
            // A short address with valid syntax is still expected to be rejected.
            Assert.False(Common.IsEmail("a@b.cn"));
            Assert.False(Common.IsEmail("user@@example.com"));
        }
    }
}
