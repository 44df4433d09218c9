/*
 * Formats dates as day.month.year or month.year text, with the dots written as literal separators.
 */
using System;

namespace Jalleria.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToCommonFormatString(this DateTime dateTime)
        {
            // Day and month always take two digits and the year takes four.
            return dateTime.ToString("dd.MM.yyyy");
        }

        public static string ToCommonMonthFormatString(this DateTime dateTime)
        {
            return dateTime.ToString("MM.yyyy");
        }
    }
}
