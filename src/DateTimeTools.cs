/*
 * Converts between DateTime, Java Calendar objects and Java millisecond timestamps counted from
 * the Unix epoch, working in whole seconds throughout.
 */
using System;
using Java.Util;
using Java.Lang;

namespace Telerik.XamarinForms.Common.Android
{
    public static class DateTimeTools
    {
        /// <summary>
        /// Tick count of the Unix epoch, added or subtracted to move between DateTime ticks and
        /// epoch-based counts.
        /// </summary>
        public static long Timestamp = new DateTime(1970, 1, 1).Ticks;

        public static DateTime? ToLocalDateTime(this Java.Lang.Long timestamp)
        {
            if (timestamp != null)
            {
                return timestamp.LongValue().ToLocalDateTime();
            }

            return null;
        }

        public static DateTime ToDateTime(this long timestamp)
        {
            // Milliseconds are first cut to whole seconds and then scaled by the ticks per second,
            // so 1500 becomes 1 second, which is 10,000,000 ticks after the epoch.
            return new DateTime(timestamp/1000*TimeSpan.TicksPerSecond + Timestamp);
        }

        public static DateTime ToLocalDateTime(this long timestamp)
        {
            return timestamp.ToDateTime().ToLocalTime();
        }

        public static Calendar ToJavaCalendar(this DateTime date)
        {
            var calendar = Calendar.Instance;
            // Java Calendar months start at 0, so March, month 3 in .NET, is set as 2; the fields
            // are set as given, without time-zone conversion.
            calendar.Set(date.Year, date.Month - 1, date.Day, date.Hour, date.Minute, date.Second);
            return calendar;
        }

        public static DateTime ToDateTime(this Calendar calendar)
        {
            var calendarYear = calendar.Get(CalendarField.Year);
            // Adds back the 1 that ToJavaCalendar removes for the zero-based month.
            var calendarMonth = calendar.Get(CalendarField.Month) + 1;
            var calendarDay = calendar.Get(CalendarField.DayOfMonth);
            var calendarHour = calendar.Get(CalendarField.HourOfDay);
            var calendarMinute = calendar.Get(CalendarField.Minute);
            var calendarSecond = calendar.Get(CalendarField.Second);

            return new DateTime(calendarYear, calendarMonth, calendarDay, calendarHour, calendarMinute,
                calendarSecond);
        }

        public static long ToJavaGlobalTimestamp(this DateTime date)
        {
            // MinValue and MaxValue skip the UTC conversion and are counted as they are; every
            // other value is shifted to UTC before counting.
            if (date == DateTime.MaxValue || date == DateTime.MinValue)
            {
                return date.ToUnixTimestamp() * 1000;
            }
            else
            {
                return date.ToUniversalTime().ToUnixTimestamp() * 1000;
            }
        }

        public static long ToJavaTimestamp(this DateTime date)
        {
            return date.ToUnixTimestamp() * 1000;
        }

        internal static Calendar CalendarMinValue()
        {
            var calendar = Calendar.Instance;
            //there is no calendar.set() method for long - hacky but works
            calendar.Time = new Date(long.MinValue);
            return calendar;
        }

        internal static Calendar CalendarMaxValue()
        {
            var calendar = Calendar.Instance;
            //there is no calendar.set() method for long - hacky but works
            calendar.Time = new Date(long.MaxValue);
            return calendar;
        }

        private static long ToUnixTimestamp(this DateTime date)
        {
            // Integer division drops any fraction of a second, so callers that multiply by 1000
            // always get whole-second milliseconds.
            return (date.Ticks - Timestamp) / TimeSpan.TicksPerSecond;
        }
    }
}
