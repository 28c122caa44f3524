/*
 * Enumerations shared by the report parameter, schedule and delivery classes. WeeklySchedule uses
 * the DayOfWeekEnum member names as XML element names, so renaming a day member changes the stored
 * format.
 */
using System;

namespace ReportServerInterop
{
    public enum ReportParamTypeEnum
    {
        Bool,
        Currency,
        Date,
        DateTime,
        Double,
        Integer,
        List,
        Multiple,
        String,
        Time
    }

    public enum ReportStateEnum
    {
        Active,
        Disabled,
        Expired
    }

    /// <summary>
    /// Schedule subclasses set this in their constructors; NowSchedule keeps the default, Now.
    /// </summary>
    public enum ReportFrequencyEnum
    {
        Now,
        Once,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    public enum ReportDailyFrequencyEnum
    {
        Daily,
        Weekdays,
        WeekendDays
    }

    /// <summary>
    /// Each day is its own bit, so days combine with |; for example, Monday | Friday is 2 + 32 =
    /// 34.
    /// </summary>
    [Flags]
    public enum DayOfWeekEnum
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }

    public enum ReportDeliveryEnum
    {
        Email,
        FTP
    }
}
