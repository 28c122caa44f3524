/*
 * Models a yearly schedule with no options of its own: it writes no parameters element, and
 * parsing reads only the inherited date and time information.
 */
using System.Xml;

namespace ReportServerInterop
{
    public class YearlySchedule : ReportSchedule
    {
        public YearlySchedule()
            : base()
        {
            Frequency = ReportFrequencyEnum.Yearly;
        }

        public override void ParametersToXml(XmlWriter writer)
        {
           
        }

        public static ReportSchedule ParseFromXml(XmlDocument doc)
        {
            YearlySchedule schedule = new YearlySchedule();
            ParseDateInformation(doc, schedule);
            ParseTimeInformation(doc, schedule);
           return schedule;
        }
    }

}
