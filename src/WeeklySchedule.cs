/*
 * Models a schedule that runs weekly on a set of weekdays and converts that set to and from XML.
 * ParametersToXml writes each selected day as an empty element named after its DayOfWeekEnum
 * member, inside parameters/dayOfWeek. ParseDayOfWeekEnum reads those names back into flags after
 * the inherited date and time helpers have run.
 */
using System;
using System.Xml;

namespace ReportServerInterop
{

    public class WeeklySchedule : ReportSchedule
    {
        private DayOfWeekEnum daysSelected;

        public WeeklySchedule()
            : base()
        {
            Frequency = ReportFrequencyEnum.Weekly;
        }

        public override void ParametersToXml(XmlWriter writer)
        {
            writer.WriteStartElement("parameters");
            writer.WriteStartElement("dayOfWeek");
            // GetValues yields days in ascending value order, so Monday | Friday (34) is written
            // as Monday then Friday; with no days set, dayOfWeek stays empty.
            foreach (int val in Enum.GetValues(typeof(DayOfWeekEnum)))
            {
                if (((int)daysSelected & val) == val)
                {
                    writer.WriteStartElement(Enum.GetName(typeof(DayOfWeekEnum), val));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads date and time first, then the weekday flags.
        /// </summary>
        public static ReportSchedule ParseFromXml(XmlDocument doc)
        {
            WeeklySchedule schedule = new WeeklySchedule();
            ParseDateInformation(doc, schedule);
            ParseTimeInformation(doc, schedule);
            ParseDayOfWeekEnum(doc, schedule);
            return schedule;    
        }

        private static void ParseDayOfWeekEnum(XmlDocument doc, WeeklySchedule schedule)
        {
            XmlNodeList list = doc.DocumentElement.GetElementsByTagName("parameters");
            if (list == null)
            {
                return;
            }
            // If the parameters or dayOfWeek level is missing, parsing ends quietly and leaves no
            // days selected.
            XmlElement el = list[0] as XmlElement;
            if (el == null)
            {
                return;
            }
            list = el.GetElementsByTagName("dayOfWeek");
            if ( list == null)
            {
                return;
            }
            el = list[0] as XmlElement;
            if (el == null)
            {
                return;
            }
            XmlNodeList days = el.ChildNodes;
            foreach (XmlElement day in days)
            {
                // Bits are ORed into the value, so duplicate day elements are harmless; Enum.Parse
                // is case-sensitive and throws ArgumentException on an unknown name.
                schedule.DaysSelected |= (DayOfWeekEnum) Enum.Parse(typeof(DayOfWeekEnum), day.Name);
            }
        }

        public DayOfWeekEnum DaysSelected
        {
            get { return daysSelected; }
            set { daysSelected = value; }
        }

    }
}
