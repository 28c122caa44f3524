using System.Xml;

namespace ReportServerInterop
{
	/// <summary>
	/// OnceSchedule implements the basic report occurrence, e.g. run it once now or at a specified time
	/// </summary>
	public class OnceSchedule : ReportSchedule
	{
		public OnceSchedule()
		{
            // Sets the type attribute that ToXml writes; ParseFromXml relies on this constructor
            // for it.
            Frequency = ReportFrequencyEnum.Once;
		}
        public static ReportSchedule ParseFromXml(XmlDocument doc) 
        {
            OnceSchedule schedule = new OnceSchedule();
            // Dates and times go into separate fields, so the order of these two calls does not
            // matter.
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
