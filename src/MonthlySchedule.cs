/*
 * Models a schedule that runs monthly on the first day, the last day or listed days of the month,
 * and converts those choices to and from XML. ParametersToXml writes a parameters element. It
 * holds optional empty firstDay and lastDay markers and a comma-joined daysOfMonth list.
 * ParseFromXml builds a fresh schedule and lets the inherited date and time helpers read the
 * document first. It then reads the same parameters element back into the three properties.
 */
using System;
using System.Xml;

namespace ReportServerInterop
{

    public class MonthlySchedule : ReportSchedule
    {
        private bool firstDayOfMonth = false;
        private bool lastDayOfMonth = false;
        /// <summary>
        /// Days are kept as strings; with an empty array the daysOfMonth element is left out
        /// entirely.
        /// </summary>
        private string[] daysOfMonth = new string[]{};

        public MonthlySchedule()
            : base()
        {
            Frequency = ReportFrequencyEnum.Monthly;
        }

        public override void ParametersToXml(XmlWriter writer)
        {
            writer.WriteStartElement("parameters");
            
            if (firstDayOfMonth)
            {
                writer.WriteStartElement("firstDay");
                writer.WriteEndElement();
            }

            if (daysOfMonth != null && daysOfMonth.Length > 0)
            {
                writer.WriteStartElement("daysOfMonth");
                // Commas go only between entries, so {"1", "15"} is written as 1,15 with no
                // trailing comma.
                int count = 0;

                foreach (string day in daysOfMonth)
                {
                    count++;
                    writer.WriteString(day);
                    if (count < daysOfMonth.Length)
                    {
                        writer.WriteString(",");
                    }
                }
                writer.WriteEndElement();
            }

            if (lastDayOfMonth)
            {
                writer.WriteStartElement("lastDay");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public static ReportSchedule ParseFromXml(XmlDocument doc)
        {
            MonthlySchedule schedule = new MonthlySchedule();
            ParseDateInformation(doc, schedule);
            ParseTimeInformation(doc, schedule);
            ParseMonthlyParameters(doc, schedule);   
            return schedule;
        }

        private static void ParseMonthlyParameters(XmlDocument doc, MonthlySchedule schedule)
        {
            XmlNodeList list = doc.DocumentElement.GetElementsByTagName("parameters");
            if (list == null)
            {
                return ;
            } 

            // Only the first parameters element is read, and child elements with other names are
            // ignored.
            foreach (XmlElement child in list[0])
            {
                if (child.Name.Equals("firstDay"))
                {
                    schedule.FirstDayOfMonth = true;
                }
                else if (child.Name.Equals("lastDay"))
                {
                    schedule.LastDayOfMonth = true;
                }
                else if (child.Name.Equals("daysOfMonth"))
                {
                    // Split does not trim spaces, so the text 1, 15 gives a second entry with a
                    // leading space.
                    schedule.DaysOfMonth = child.InnerText.Split(',');
                }
            }
        }

        public bool FirstDayOfMonth
        {
            get { return firstDayOfMonth; }
            set { firstDayOfMonth = value; }
        }

        public bool LastDayOfMonth
        {
            get { return lastDayOfMonth; }
            set { lastDayOfMonth = value; }
        }

        public string[] DaysOfMonth
        {
            get { return daysOfMonth; }
            set { daysOfMonth = value; }
        }
    }
}
