using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DaltaVia.Classes
{
    /// <summary>
    /// Works out the dates of the holidays listed in an XML file for the year of a given date.
    /// Each holiday is either a fixed date (month, day) or the nth or last weekday of a month
    /// (month, weekday, week = 1..5 or "last").
    /// </summary>
    public class HolidayCalculator
    {
        public class Holiday
        {
            public string Name { get; set; }
            public DateTime Date { get; set; }

            /// <summary>
            /// The business day the holiday is observed on: a Saturday holiday on the Friday before,
            /// a Sunday holiday on the Monday after.
            /// </summary>
            public DateTime ObservedBusinessDate
            {
                get
                {
                    if (Date.DayOfWeek == DayOfWeek.Saturday) return Date.AddDays(-1);
                    if (Date.DayOfWeek == DayOfWeek.Sunday) return Date.AddDays(1);
                    return Date;
                }
            }
        }

        public List<Holiday> OrderedHolidays { get; private set; }

        public HolidayCalculator(DateTime startDate, string xmlPath)
        {
            int year = startDate.Year;
            OrderedHolidays = XDocument.Load(xmlPath).Root.Elements("Holiday")
                .Select(h => new Holiday { Name = (string)h.Attribute("name"), Date = GetDate(h, year) })
                .OrderBy(h => h.Date)
                .ToList();
        }

        private static DateTime GetDate(XElement rule, int year)
        {
            int month = (int)rule.Attribute("month");
            if (rule.Attribute("day") != null)
            {
                return new DateTime(year, month, (int)rule.Attribute("day"));
            }

            var weekday = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), (string)rule.Attribute("weekday"), true);
            string week = (string)rule.Attribute("week");
            if (week == "last")
            {
                var last = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                return last.AddDays(-(((int)last.DayOfWeek - (int)weekday + 7) % 7));
            }

            var first = new DateTime(year, month, 1);
            first = first.AddDays(((int)weekday - (int)first.DayOfWeek + 7) % 7);
            return first.AddDays(7 * (int.Parse(week, CultureInfo.InvariantCulture) - 1));
        }
    }
}
