using System.Xml;

namespace ReportServerInterop
{
	/// <summary>
	/// Report schedule that runs hourly
	/// </summary>
	public class HourlySchedule : ReportSchedule
	{
		public HourlySchedule()
		{
            // Sets the type attribute that ToXml writes; ParseFromXml relies on this constructor
            // for it.
            Frequency = ReportFrequencyEnum.Hourly;
		}
        public static ReportSchedule ParseFromXml(XmlDocument doc) 
        {
            HourlySchedule schedule = new HourlySchedule();
            // Dates and times go into separate fields, so call order does not matter.
            ParseDateInformation(doc, schedule);
            ParseTimeInformation(doc, schedule);
            return schedule;
        }
        /// <summary>
        /// Specific parameters for this report schedule
        /// </summary>
        /// <param name="writer"></param>
        public override void ParametersToXml(XmlWriter writer)
        {
        }
	}
}
