/*
 * Daily variant of the report schedule. Its constructor sets Frequency to Daily, ParametersToXml
 * adds a parameters element holding the dailyFrequency member name, and ParseFromXml rebuilds an
 * instance from a parsed schedule document. It runs the shared date and time readers first and
 * then reads that name back. The public field and the DailyFrequency property share one value.
 */
using System;
using System.Xml;

namespace ReportServerInterop
{
    /// <summary>
    /// Report schedule that can be run daily and specify the specific day types (e.g. every work day, every day)
    /// </summary>
    public class DailySchedule : ReportSchedule
    {
        /// <summary>
        /// Defaults to Daily, and keeps that value when the parsed document has no dailyFrequency
        /// element.
        /// </summary>
        public ReportDailyFrequencyEnum dailyFrequency = ReportDailyFrequencyEnum.Daily;

        public DailySchedule()
        {
            Frequency = ReportFrequencyEnum.Daily;
        }
        /// <summary>
        /// Daily schedules take the type of run, e.g. daily, workday only etc.
        /// </summary>
        /// <param name="writer"></param>
        public override void ParametersToXml(XmlWriter writer)
        {
            // The base ToXml calls this inside the schedule element after dateInformation, giving
            // schedule, then parameters, then dailyFrequency.
            writer.WriteStartElement("parameters");
            writer.WriteStartElement("dailyFrequency");
            writer.WriteString(Enum.GetName(typeof (ReportDailyFrequencyEnum), dailyFrequency));
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        public static ReportSchedule ParseFromXml(XmlDocument doc) 
        {
            DailySchedule schedule = new DailySchedule();
            ParseDateInformation(doc, schedule);
            ParseTimeInformation(doc, schedule);
            ParseDailyFrequencyEnum(doc, schedule);
            return schedule;
        }
        private static void ParseDailyFrequencyEnum(XmlDocument doc, DailySchedule schedule) 
        {
            // Indexing an XmlNodeList past its end yields null, so a missing parameters or
            // dailyFrequency element leaves the current value in place instead of throwing.
            XmlNodeList parameters = doc.DocumentElement.GetElementsByTagName("parameters");
            if (parameters != null) 
            {
                XmlElement parametersElement = parameters[0] as XmlElement;
                if (parametersElement != null) 
                {
                    parameters = parametersElement.GetElementsByTagName("dailyFrequency");
                    if (parameters != null)
                    {
                        XmlElement frequencyValue = parameters[0] as XmlElement;
                        if (frequencyValue != null)
                        {
                            // Enum.Parse expects a member name as written by ParametersToXml and
                            // throws when the text names no member.
                            schedule.DailyFrequency
                                = (ReportDailyFrequencyEnum) Enum.Parse(typeof(ReportDailyFrequencyEnum), frequencyValue.InnerText);
                        }
                    }
                }
            }
        }
        public ReportDailyFrequencyEnum DailyFrequency 
        {
            get 
            {
                return dailyFrequency;
            }
            set 
            {
                dailyFrequency = value;
            }
        }

    }
}
