using System.Xml;

namespace ReportServerInterop
{
    public class NowSchedule : ReportSchedule
    {

        /// <summary>
        /// Specific parameters for this report schedule
        /// </summary>
        /// <param name="writer"></param>
        public override void ParametersToXml(XmlWriter writer)
        {
        }
        /// <summary>
        /// Reads nothing from the document; every field keeps its default.
        /// </summary>
        public static ReportSchedule ParseFromXml(XmlDocument doc) 
        {
            return new NowSchedule();
        }
    }
}
