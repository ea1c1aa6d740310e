/*
 * Gives save data classes a serializable timestamp that copies the year through second fields of a
 * DateTime and formats them as year/month/day hour:minute:second.
 */
using System;

public abstract class SaveDataBase
{
    public Date saveDate;

    [Serializable]
    public class Date
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;

        public Date(DateTime value)
        {
            year = value.Year;
            month = value.Month;
            day = value.Day;
            hour = value.Hour;
            minute = value.Minute;
            second = value.Second;
        }

        public string ToString()
        {
            // Fields are not zero padded, so 9 hours 7 minutes prints as 9:7.
            return string.Format("{0}/{1}/{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
        }
    }
}
