/*
 * Converts between DateTime and millisecond counts since the Unix epoch, and compares two counts
 * by calendar day.
 */
using System;

namespace VelbeTec
{
    public class TimeUtils
    {
        /// <summary>
        /// 当前时间戳（毫秒）
        /// </summary>
        /// <returns></returns>
        public static long GetCurrentTimestamp()
        {
            DateTime epoch = new DateTime( 1970, 1, 1 );
            // DateTime.Now is local and the subtraction ignores DateTimeKind, so the count is
            // taken from the local clock and matches TimeStampToDateTime's reading;
            // Convert.ToInt64 rounds to whole milliseconds.
            return Convert.ToInt64( ( DateTime.Now - epoch ).TotalMilliseconds );
        }

        /// <summary>
        /// 传入时间戳计算与现在差了多少毫秒时间戳
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static long GetTimestampOffsetNow( long timeStamp )
        {
            // Positive when timeStamp is in the future and negative when past; e.g. a value 5000
            // above now gives about 5000.
            return timeStamp - GetCurrentTimestamp();
        }

        /// <summary>
        /// JS 时间截 => C# DateTime
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static DateTime TimeStampToDateTime( long timestamp )
        {
            DateTime epoch = new DateTime( 1970, 1, 1 );
            TimeSpan toNow = TimeSpan.FromMilliseconds( timestamp );
            // The result has Unspecified kind, in the same local reading that GetCurrentTimestamp
            // counts from.
            return epoch.Add( toNow );
        }

        /// <summary>
        /// 判断两个时间戳是否处于同一日
        /// </summary>
        /// <param name="timestamp1"></param>
        /// <param name="timestamp2"></param>
        /// <returns></returns>
        public static bool IsSameDay( long timestamp1, long timestamp2 )
        {
            var dt1 = TimeStampToDateTime( timestamp1 );
            var dt2 = TimeStampToDateTime( timestamp2 );

            // Compares calendar fields, so 0 and 86399999 ms fall on one day and 86400000 starts
            // the next.
            return dt1.Year == dt2.Year && dt1.Month == dt2.Month && dt1.Day == dt2.Day;
        }
    }
}
