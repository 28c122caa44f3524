/*
 * Round-trips each schedule subclass through ToXml and the base ReportSchedule.ParseFromXml. The
 * checks are that the frequency type selects the right subclass and that the subclass's own fields
 * survive. Further tests cover the three ways a schedule can end (end date, occurrence count or
 * indefinite), the natural sort order of schedules, and the mapping between frequency values and
 * names.
 */
using System;
using System.Collections;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    public class ScheduleTests
    {
        /// <summary>
        /// Serializes the schedule, parses it back through the base parser and asserts the result
        /// is exactly of type T, returning it typed.
        /// </summary>
        private static T RoundTrip<T>(ReportSchedule schedule) where T : ReportSchedule
        {
            return Assert.IsType<T>(ReportSchedule.ParseFromXml(schedule.ToXml()));
        }

        /// <summary>
        /// Every timed schedule below uses 15 minutes on the start and 45 on the end, so only the
        /// hours vary. Only TimeOfDay is compared, because the date part of a time value is not
        /// asserted.
        /// </summary>
        private static void AssertTimes(ReportSchedule schedule, int startHour, int endHour)
        {
            Assert.Equal(new TimeSpan(startHour, 15, 0), schedule.StartTime.TimeOfDay);
            Assert.Equal(new TimeSpan(endHour, 45, 0), schedule.EndTime.TimeOfDay);
        }

        [Fact]
        public void EachFrequencyRoundTripsToItsOwnSubclass()
        {
            DailySchedule daily = new DailySchedule();
            daily.DailyFrequency = ReportDailyFrequencyEnum.WeekendDays;
            Assert.Equal(ReportDailyFrequencyEnum.WeekendDays, RoundTrip<DailySchedule>(daily).DailyFrequency);

            WeeklySchedule weekly = new WeeklySchedule();
            // DaysSelected is a flags value, so several days combine with | and must come back as
            // the same set.
            weekly.DaysSelected = DayOfWeekEnum.Monday | DayOfWeekEnum.Friday;
            Assert.Equal(DayOfWeekEnum.Monday | DayOfWeekEnum.Friday, RoundTrip<WeeklySchedule>(weekly).DaysSelected);

            MonthlySchedule monthly = new MonthlySchedule();
            monthly.FirstDayOfMonth = true;
            // Days of month are kept as strings and must come back in the same order.
            monthly.DaysOfMonth = new String[] { "10", "20" };
            monthly.LastDayOfMonth = true;
            MonthlySchedule readMonthly = RoundTrip<MonthlySchedule>(monthly);
            Assert.True(readMonthly.FirstDayOfMonth);
            Assert.Equal(new String[] { "10", "20" }, readMonthly.DaysOfMonth);
            Assert.True(readMonthly.LastDayOfMonth);

            ReportSchedule[] timed = new ReportSchedule[] { new OnceSchedule(), new HourlySchedule(), new YearlySchedule() };
            // Each schedule gets values offset by i so that fields mixed up between subclasses
            // show up. For example, i = 1 (hourly) starts at 9:15 and ends at 19:45, which
            // AssertTimes(hourly, 9, 19) checks.
            for (int i = 0; i < timed.Length; i++)
            {
                timed[i].StartDate = new DateTime(2027, 3, 1 + i);
                timed[i].StartTime = new DateTime(1, 1, 1, 8 + i, 15, 0);
                timed[i].EndTime = new DateTime(1, 1, 1, 18 + i, 45, 0);
            }
            OnceSchedule once = RoundTrip<OnceSchedule>(timed[0]);
            Assert.Equal(new DateTime(2027, 3, 1), once.StartDate);
            AssertTimes(once, 8, 18);
            HourlySchedule hourly = RoundTrip<HourlySchedule>(timed[1]);
            Assert.Equal(new DateTime(2027, 3, 2), hourly.StartDate);
            AssertTimes(hourly, 9, 19);
            YearlySchedule yearly = RoundTrip<YearlySchedule>(timed[2]);
            Assert.Equal(new DateTime(2027, 3, 3), yearly.StartDate);
            AssertTimes(yearly, 10, 20);

            Assert.Equal(ReportFrequencyEnum.Now, RoundTrip<NowSchedule>(new NowSchedule()).Frequency);

            // Hand-written XML with hh:mm times and day-first dates: 30/6 is accepted, with 30
            // read as the day and 6 as the month.
            ReportSchedule noFormats = ReportSchedule.ParseFromXml("<schedule type=\"Once\"><timeInformation>"
                + "<startTime>08:15</startTime><endTime>18:45</endTime></timeInformation><dateInformation>"
                + "<startDate>1/3/2027</startDate><endDate>30/6/2027</endDate></dateInformation></schedule>");
            AssertTimes(noFormats, 8, 18);
            Assert.Equal(new DateTime(2027, 3, 1), noFormats.StartDate);
            Assert.Equal(new DateTime(2027, 6, 30), noFormats.EndDate);
        }

        [Fact]
        public void EndDateEndAfterAndNoEndRoundTrip()
        {
            // Covers the three end modes: an end date only, an occurrence count only, or neither.
            OnceSchedule endDate = new OnceSchedule();
            endDate.EndDate = new DateTime(2027, 6, 30);
            OnceSchedule endAfter = new OnceSchedule();
            endAfter.Occurrences = 5;

            ReportSchedule readEndDate = ReportSchedule.ParseFromXml(endDate.ToXml());
            ReportSchedule readEndAfter = ReportSchedule.ParseFromXml(endAfter.ToXml());
            ReportSchedule readNoEnd = ReportSchedule.ParseFromXml(new OnceSchedule().ToXml());

            Assert.Equal(new DateTime(2027, 6, 30), readEndDate.EndDate);
            Assert.False(readEndDate.Indefinite);
            Assert.Equal(5, readEndAfter.Occurrences);
            // With only Occurrences set, EndDate is expected to stay DateTime.MinValue after the
            // round trip.
            Assert.Equal(DateTime.MinValue, readEndAfter.EndDate);
            // With neither set, the schedule reads back as Indefinite with zero occurrences.
            Assert.True(readNoEnd.Indefinite);
            Assert.Equal(0, readNoEnd.Occurrences);
        }

        [Fact]
        public void SortingOrdersByStartDateThenStartTime()
        {
            OnceSchedule late = new OnceSchedule();
            late.StartDate = new DateTime(2027, 2, 1);
            late.StartTime = new DateTime(1, 1, 1, 6, 0, 0);
            OnceSchedule afternoon = new OnceSchedule();
            afternoon.StartDate = new DateTime(2027, 1, 1);
            afternoon.StartTime = new DateTime(1, 1, 1, 14, 0, 0);
            OnceSchedule morning = new OnceSchedule();
            morning.StartDate = new DateTime(2027, 1, 1);
            morning.StartTime = new DateTime(1, 1, 1, 9, 0, 0);
            ArrayList schedules = new ArrayList(new Object[] { late, afternoon, morning });

            // ArrayList.Sort uses the schedules' own comparison. StartDate is compared first and
            // StartTime only breaks ties: morning (9:00) and afternoon (14:00) share a day and
            // come first, and late's 6:00 does not matter because its day is later.
            schedules.Sort();

            Assert.Same(morning, schedules[0]);
            Assert.Same(afternoon, schedules[1]);
            Assert.Same(late, schedules[2]);
        }

        [Fact]
        public void FrequencyNamesMapBothWays()
        {
            // GetNameForFrequency and GetFrequencyForName are inverse lookups between
            // ReportFrequencyEnum values and their names.
            Assert.Equal("Monthly", ReportSchedule.GetNameForFrequency(ReportFrequencyEnum.Monthly));
            Assert.Equal(ReportFrequencyEnum.Hourly, ReportSchedule.GetFrequencyForName("Hourly"));
        }
    }
}
