/*
 * Checks how each parser reacts to bad input. A wrong root element gives InvalidOperationException
 * for deliveries and params, while loading a template file returns null instead. Unknown names for
 * a schedule type, delivery type, parameter type, daily frequency or weekday give
 * ArgumentException.
 */
using System;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    public class ParseErrorTests
    {
        [Fact]
        public void WrongRootsAreRejected()
        {
            Assert.Throws<InvalidOperationException>(() => ReportDelivery.ParseFromXml("<instruction/>"));
            Assert.Throws<InvalidOperationException>(() => ReportParams.ParseFromXml("<param/>"));
            Assert.Throws<InvalidOperationException>(() => ReportParam.ParseFromXml("<params/>"));
            // The first is refused for its template root, the second for lacking reportFilename,
            // so a loadable file needs a report root and a file name.
            Assert.Null(TemplateTests.Load("<template name=\"Totals\"><reportFilename>totals.rep</reportFilename></template>"));
            Assert.Null(TemplateTests.Load("<report name=\"Totals\"><desc>No file</desc></report>"));
        }

        [Fact]
        public void UnknownNamesThrow()
        {
            String weekly = "<schedule type=\"Weekly\"><parameters><dayOfWeek><Funday/></dayOfWeek></parameters></schedule>";
            String daily = "<schedule type=\"Daily\"><parameters><dailyFrequency>Hourly</dailyFrequency></parameters></schedule>";

            Assert.Throws<ArgumentException>(() => ReportSchedule.ParseFromXml("<schedule type=\"Fortnightly\"/>"));
            Assert.Throws<ArgumentException>(
                () => DeliveryInstruction.ParseFromXml("<instruction type=\"Fax\"><parameters/></instruction>"));
            Assert.Throws<ArgumentException>(() => ReportParam.ParseFromXml("<param type=\"Colour\" name=\"a\" alias=\"b\"/>"));
            // Hourly is a valid schedule frequency name but is still rejected as a daily frequency
            // value.
            Assert.Throws<ArgumentException>(() => ReportSchedule.ParseFromXml(daily));
            Assert.Throws<ArgumentException>(() => ReportSchedule.ParseFromXml(weekly));
            // A numeric type string is not accepted as a schedule type, and the exact message is
            // asserted.
            ArgumentException numericSchedule = Assert.Throws<ArgumentException>(
                () => ReportSchedule.ParseFromXml("<schedule type=\"99\"/>"));
            Assert.Equal("Invalid schedule type", numericSchedule.Message);
            // A numeric delivery type is expected to raise InvalidOperationException instead of
            // ArgumentException.
            Assert.Throws<InvalidOperationException>(
                () => DeliveryInstruction.ParseFromXml("<instruction type=\"9\"><parameters/></instruction>"));
        }
    }
}
