/*
 * Unit tests that call the site's helper classes directly, with no browser. They cover the
 * MemberInfo password rules and password hash, e-mail checks in two Routines classes, holiday
 * dates from HolidayCalculator, and RTF, HTML and XAML conversion through MarkupConverter.
 */
using System;
using System.IO;
using System.Linq;
using DaltaVia.Classes;
using Xunit;

namespace LanvoTix.Tests
{
    public class PasswordRuleTests
    {
        [Theory]
        [InlineData("Abcdef1!", true)]
        [InlineData("Abcde1!", false)]   // shorter than 8
        [InlineData("abcdef1!", false)]  // no upper case
        [InlineData("Abcdefg!", false)]  // no digit
        [InlineData("Abcdefg1", false)]  // no special character
        public void ValidatePasswordAppliesEachRule(string password, bool valid)
        {
            // The first row meets every rule; each other row breaks exactly one, as its inline
            // comment says.
            Assert.Equal(valid, new MemberInfo().ValidatePassword(password));
        }

        [Fact]
        public void PasswordHashIsSaltedByTheUserName()
        {
            // The same user name and password must give the same hash, and changing either one
            // must change it.
            string hash = MemberInfo.PasswordHash("member@example.com", "Secret1!");
            Assert.Equal(hash, MemberInfo.PasswordHash("member@example.com", "Secret1!"));
            Assert.NotEqual(hash, MemberInfo.PasswordHash("other@example.com", "Secret1!"));
            Assert.NotEqual(hash, MemberInfo.PasswordHash("member@example.com", "Secret2!"));
            // A Base64 string ending in "==" encodes a byte count that leaves remainder 1 when
            // divided by 3.
            Assert.EndsWith("==", hash);
        }

        [Fact]
        public void IsValidEmailTakesLongTopLevelDomainsAndPlusSigns()
        {
            // Both Routines classes must accept a plus sign and a long top-level domain; the first
            // must reject a domain with no dot.
            Assert.True(Routines.isValidEmail("first.last+news@example.museum"));
            Assert.False(Routines.isValidEmail("first.last@example"));
            Assert.True(DaltaVia.contentPages.Member.MemberReport.WebReporting.Routines.isValidEmail("first.last+news@example.museum"));
        }
    }

    public class HolidayCalculatorTests
    {
        private static HolidayCalculator For(int year)
        {
            // Builds a calculator for the year from January 1 and the holiday rules file in the
            // repository's App_Data folder.
            return new HolidayCalculator(new DateTime(year, 1, 1), Path.Combine(Mail.RepositoryRoot(), "src", "App_Data", "Holidays.xml"));
        }

        [Fact]
        public void RulesGiveTheirDatesInOrder()
        {
            var holidays = For(2026).OrderedHolidays;
            // List order must equal date order: the names as listed are compared with the names
            // sorted by Date.
            Assert.Equal(holidays.OrderBy(h => h.Date).Select(h => h.Name), holidays.Select(h => h.Name));
            // In May 2026 the Mondays fall on 4, 11, 18 and 25, so the last is the 25th. In
            // November 2026 the Thursdays fall on 5, 12, 19 and 26, so the fourth is the 26th.
            Assert.Equal(new DateTime(2026, 5, 25), holidays.Single(h => h.Name == "Memorial Day").Date);      // last Monday
            Assert.Equal(new DateTime(2026, 9, 7), holidays.Single(h => h.Name == "Labor Day").Date);          // first Monday
            Assert.Equal(new DateTime(2026, 11, 26), holidays.Single(h => h.Name == "Thanksgiving Day").Date); // fourth Thursday
            Assert.Equal(new DateTime(2026, 12, 25), holidays.Single(h => h.Name == "Christmas Day").Date);
        }

        [Fact]
        public void WeekendHolidaysAreObservedOnTheNearestBusinessDay()
        {
            var saturday = For(2026).OrderedHolidays.Single(h => h.Name == "Independence Day");
            // July 4, 2026 is a Saturday, so it is observed on Friday July 3. In 2027 it is a
            // Sunday, so Monday July 5.
            Assert.Equal(new DateTime(2026, 7, 3), saturday.ObservedBusinessDate);
            var sunday = For(2027).OrderedHolidays.Single(h => h.Name == "Independence Day");
            Assert.Equal(new DateTime(2027, 7, 5), sunday.ObservedBusinessDate);
            var weekday = For(2025).OrderedHolidays.Single(h => h.Name == "Independence Day");
            // July 4, 2025 is a Friday, so the observed date is the holiday itself.
            Assert.Equal(weekday.Date, weekday.ObservedBusinessDate);
        }
    }

    public class MarkupConverterTests
    {
        private readonly MarkupConverter.IMarkupConverter _converter = new MarkupConverter.MarkupConverter();

        [Fact]
        public void RtfBecomesHtml()
        {
            string html = _converter.ConvertRtfToHtml(@"{\rtf1\ansi {\b bold} and {\i slanted} text\par}");
            // Either tag form is accepted for bold and italic.
            Assert.Matches("<(b|strong)>bold</(b|strong)>", html);
            Assert.Matches("<(i|em)>slanted</(i|em)>", html);
        }

        [Fact]
        public void HtmlBecomesRtf()
        {
            // The output must open with the RTF header and use the bold, underline, line-break and
            // paragraph control words.
            string rtf = _converter.ConvertHtmlToRtf("<p><b>bold</b> <u>under</u><br/>next</p>");
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(@"\b", rtf);
            Assert.Contains(@"\ul", rtf);
            Assert.Contains(@"\line", rtf);
            Assert.Contains(@"\par", rtf);
        }

        [Fact]
        public void HtmlAndXamlConvertBothWays()
        {
            const string html = "<p><b>bold</b> <i>slanted</i> <a href=\"http://example.com/\">link</a></p>";
            // Round trip: HTML to XAML must produce a Bold element and a hyperlink NavigateUri.
            // Converting that XAML back must restore the b, i and a tags exactly.
            string xaml = _converter.ConvertHtmlToXaml(html);
            Assert.Contains("<Bold>", xaml);
            Assert.Contains("NavigateUri=\"http://example.com/\"", xaml);
            string back = _converter.ConvertXamlToHtml(xaml);
            Assert.Contains("<b>bold</b>", back);
            Assert.Contains("<i>slanted</i>", back);
            Assert.Contains("<a href=\"http://example.com/\">link</a>", back);
        }
    }
}
