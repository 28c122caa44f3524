/*
 * The first test sets every scalar field, two params, a daily schedule and one FTP delivery on a
 * request. It checks that ToXml followed by ParseFromXml brings all of them back unchanged. The
 * second test checks the parse rules: the id attribute and a schedule are required, and so is a
 * delivery element unless the schedule is Now.
 */
using System;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    public class RequestTests
    {
        [Fact]
        public void RequestRoundTripsWithEveryField()
        {
            ReportRequest request = new ReportRequest();
            request.Id = 42;
            request.Uid = "u-42";
            request.Category = "Sales";
            request.Template = "Totals";
            request.Name = "Monthly totals";
            request.Username = "jsmith";
            request.Description = "Totals by region";
            // Param sets Alias to the given string and Name to that string plus " name". Because
            // GetParamFor("top") still finds the param below, lookup is by alias, not by name.
            request.AddParam(TemplateTests.Param(ReportParamTypeEnum.Date, "fromDate", "1/12/2026"));
            request.AddParam(TemplateTests.Param(ReportParamTypeEnum.Integer, "top", "10"));
            DailySchedule schedule = new DailySchedule();
            schedule.StartDate = new DateTime(2026, 12, 1);
            schedule.DailyFrequency = ReportDailyFrequencyEnum.Weekdays;
            request.Schedule = schedule;
            FTPReportDelivery ftp = new FTPReportDelivery();
            ftp.TargetLocation = "/out";
            request.Delivery = new ReportDelivery();
            request.Delivery.AddInstruction(ftp);

            ReportRequest read = ReportRequest.ParseFromXml(request.ToXml());

            Assert.Equal(42, read.Id);
            Assert.Equal("u-42", read.Uid);
            Assert.Equal("Sales", read.Category);
            Assert.Equal("Totals", read.Template);
            Assert.Equal("Monthly totals", read.Name);
            Assert.Equal("jsmith", read.Username);
            Assert.Equal("Totals by region", read.Description);
            Assert.Equal(2, read.Params.Count);
            // Value comes back as the original string, whatever the param type.
            Assert.Equal("10", read.GetParamFor("top").Value);
            Assert.Equal(ReportParamTypeEnum.Date, read.GetParamFor("fromDate").ParamType);
            // An unknown alias yields null rather than an exception.
            Assert.Null(read.GetParamFor("missing"));
            DailySchedule readSchedule = Assert.IsType<DailySchedule>(read.Schedule);
            // The whole DateTime, time of day included, must compare equal after the round trip.
            Assert.Equal(new DateTime(2026, 12, 1), readSchedule.StartDate);
            Assert.Equal(ReportDailyFrequencyEnum.Weekdays, readSchedule.DailyFrequency);
            // Delivery is enumerable, so Assert.Single checks that exactly one instruction was
            // read back.
            FTPReportDelivery readFtp = Assert.IsType<FTPReportDelivery>(Assert.Single(read.Delivery));
            Assert.Equal("/out", readFtp.TargetLocation);
        }

        [Fact]
        public void RequestParseRequiresIdScheduleAndDeliveryUnlessNow()
        {
            String now = "<schedule type=\"Now\"/>";
            String once = "<schedule type=\"Once\"/>";

            // A delivery without a schedule is rejected.
            Assert.Throws<InvalidOperationException>(
                () => ReportRequest.ParseFromXml("<reportRequest id=\"1\"><delivery/></reportRequest>"));
            // A Once schedule without a delivery element is rejected, because only Now may omit
            // delivery.
            Assert.Throws<InvalidOperationException>(
                () => ReportRequest.ParseFromXml("<reportRequest id=\"1\">" + once + "</reportRequest>"));
            // A missing id attribute surfaces as FormatException rather than
            // InvalidOperationException.
            Assert.Throws<FormatException>(
                () => ReportRequest.ParseFromXml("<reportRequest>" + now + "</reportRequest>"));

            // With a Now schedule the delivery element may be left out, and Delivery then stays
            // null.
            ReportRequest request = ReportRequest.ParseFromXml("<reportRequest id=\"1\">" + now + "</reportRequest>");
            Assert.IsType<NowSchedule>(request.Schedule);
            Assert.Null(request.Delivery);
        }
    }
}
