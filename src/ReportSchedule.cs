/*
 * Abstract base for report schedules, holding the start and end dates and times, the end rule and
 * the frequency shared by every schedule kind. ToXml writes a schedule element with a type
 * attribute, then timeInformation, then dateInformation, then whatever the subclass adds through
 * ParametersToXml. ParseFromXml reads the type attribute and hands the parsed document to the
 * matching subclass's static parser, which calls ParseDateInformation and ParseTimeInformation to
 * fill the shared fields. DateTime.MinValue marks a date or time as unset. When the debugxml
 * environment variable exists, both writing and parsing also dump the XML to a file.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;

namespace ReportServerInterop
{
	/// <summary>
	/// Schedule for a report, generation time, e.g. now, hourly, daily etc.
	/// </summary>
	public abstract class ReportSchedule : IComparable
	{
        /// <summary>
        /// Day and month without leading zeros and a four-digit year. Both writing and parsing use
        /// InvariantInfo, so the separator is always '/'.
        /// </summary>
        public const String DATE_FORMAT_DEFAULT = "d/M/yyyy";
        /// <summary>
        /// 24-hour clock with two-digit hours and minutes, e.g. a quarter past two in the afternoon
        /// becomes "14:15".
        /// </summary>
        public const String TIME_FORMAT_DEFAULT = "HH:mm";

        // Readonly id that represents this report schedule
        protected int scheduleId;
        protected String name;

        /// <summary>
        /// MinValue means the time is unset, and ToXml then omits the startTime or endTime element
        /// entirely.
        /// </summary>
        protected DateTime startTime = DateTime.MinValue;
        protected DateTime endTime = DateTime.MinValue;
        /// <summary>
        /// Unlike the times, startDate is always written, so an unset value appears as the year-one
        /// date "1/1/0001".
        /// </summary>
        protected DateTime startDate = DateTime.MinValue;
        /// <summary>
        /// When left at MinValue, ToXml writes either endAfter or noEndDate instead of an endDate
        /// element.
        /// </summary>
        protected DateTime endDate = DateTime.MinValue;
        /// <summary>
        /// Set by ParseDateInformation when noEndDate is present. ToXml does not read it and
        /// decides noEndDate from endDate and occurrences instead.
        /// </summary>
        protected bool indefinite = false;
        /// <summary>
        /// Only a value above zero produces an endAfter element, and only when endDate is unset.
        /// </summary>
        protected int occurrences;
        /// <summary>
        /// Written as the type attribute, which ParseFromXml uses to pick the subclass parser.
        /// </summary>
        protected ReportFrequencyEnum frequency;
        protected ReportStateEnum state;

        /// <summary>
        /// Restrict the class to only be extended
        /// </summary>
        protected ReportSchedule()
        {
        }
        /// <summary>
        /// Refine this class to add additional configuration fields to the XML
        /// </summary>
        /// <param name="writer">XmlTextWriter constructed in parent</param>
        public abstract void ParametersToXml(XmlWriter writer);

        /// <summary>
        /// Frequency that this report will be generated at, e.g. one off, daily etc.
        /// </summary>
        public ReportFrequencyEnum Frequency
        {
            get 
            {
                return frequency;
            }
            set 
            {
                frequency = value;
            }
        }
        /// <summary>
        /// State that the schedule is currently in
        /// </summary>
        public ReportStateEnum State 
        {
            get
            {
                return state;
            }
            set 
            {
                state = value;
            }
        }
        /// <summary>
        /// Comparison of reports, checks dates/times of start
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(Object obj)
        {
            ReportSchedule rs = obj as ReportSchedule;
            // Null or a non-schedule argument ranks below this instance.
            if (rs == null)
            {
                return 1;
            }
            // Start date decides first, and start time only breaks a tie. For example, two
            // schedules on the same date starting at 09:00 and 14:15 give a negative result for
            // the earlier one.
            int comparison = StartDate.CompareTo(rs.StartDate);
            if (comparison != 0)
            {
                return comparison;
            }
            return StartTime.CompareTo(rs.StartTime);  
        }
        /// <summary>
        /// Technical id for this schedule
        /// </summary>
        public int ScheduleId
        {
            get
            {
                return scheduleId;
            }
            set
            {
                scheduleId = value;
            }
        }
        /// <summary>
        /// Name for this schedule
        /// </summary> 
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Start time of report
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }
        /// <summary>
        /// End time of report
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
            }
        }
        /// <summary>
        /// Start date of report
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
            }
        }
        /// <summary>
        /// End date of report
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
            }
        }
        /// <summary>
        /// Indefinite end for schedule
        /// </summary>
        public bool Indefinite
        {
            get
            {
                return indefinite;
            }
            set
            {
                indefinite = value;
            }
        }
        /// <summary>
        /// How many occurrences report will run
        /// </summary>
        public int Occurrences
        {
            get
            {
                return occurrences;
            }
            set
            {
                occurrences = value;
            }
        }
        /// <summary>
        /// Convert this schedule into Xml
        /// </summary>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlWriter writer = new XmlTextWriter(sw);
            ToXml(writer);
            // Closing the writer flushes it, so the StringWriter holds the complete XML before it
            // is read.
            writer.Close();
            String xml = sw.ToString();

            // Only the presence of the variable matters, not its value.
            if (Environment.GetEnvironmentVariable("debugxml") != null) {
                WriteToLocalTempFile(xml);
            }
            return xml;
        }
        /// <summary>
        /// Write XML using the interface provided
        /// </summary>
        /// <param name="writer">XmlWriter to write to</param>
        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("schedule");
            writer.WriteAttributeString("type", Enum.GetName(typeof(ReportFrequencyEnum), frequency));
            writer.WriteStartElement("timeInformation");
            // Both time elements are optional, so timeInformation can be written empty.
            if (!startTime.Equals(DateTime.MinValue))
            {
                writer.WriteStartElement("startTime");
                writer.WriteAttributeString("format", TIME_FORMAT_DEFAULT);
                // The format is also stored as an attribute, and ParseTimeInformation reads that
                // attribute back as the ParseExact pattern.
                writer.WriteString(startTime.ToString(TIME_FORMAT_DEFAULT, DateTimeFormatInfo.InvariantInfo));
                writer.WriteEndElement();
            }
            if (!endTime.Equals(DateTime.MinValue))
            {   
                writer.WriteStartElement("endTime");
                writer.WriteAttributeString("format", TIME_FORMAT_DEFAULT);
                writer.WriteString(endTime.ToString(TIME_FORMAT_DEFAULT, DateTimeFormatInfo.InvariantInfo));
                writer.WriteEndElement();
            }   
            writer.WriteEndElement();
            
            writer.WriteStartElement("dateInformation");
		
            writer.WriteStartElement("startDate");
            writer.WriteAttributeString("format", DATE_FORMAT_DEFAULT);
            writer.WriteString(startDate.ToString(DATE_FORMAT_DEFAULT, DateTimeFormatInfo.InvariantInfo));
            writer.WriteEndElement();
            // Exactly one end element is written. A set endDate wins; otherwise a positive
            // occurrences count gives endAfter, e.g. 5 yields an endAfter element with text "5";
            // otherwise noEndDate.
            if (endDate.Equals(DateTime.MinValue))
            {
                if (occurrences > 0)
                {
                    writer.WriteStartElement("endAfter");
                    writer.WriteString(occurrences.ToString());
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("noEndDate");
                    writer.WriteEndElement();
                }
            }
            else {
                writer.WriteStartElement("endDate");
                writer.WriteAttributeString("format", DATE_FORMAT_DEFAULT);
                writer.WriteString(endDate.ToString(DATE_FORMAT_DEFAULT, DateTimeFormatInfo.InvariantInfo));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Subclass output goes inside schedule after dateInformation and must leave the
            // writer's element nesting balanced, because the next call closes schedule.
            ParametersToXml(writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Get the name for this frequency
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public static String GetNameForFrequency(ReportFrequencyEnum frequency)
        {
            // Returns null for a value that is not a defined member.
            return Enum.GetName(typeof(ReportFrequencyEnum), frequency);
        }
        /// <summary>
        /// Get the frequency for this name
        /// </summary>
        /// <param name="frequencyName"></param>
        /// <returns></returns>
        public static ReportFrequencyEnum GetFrequencyForName(String frequencyName)
        {
            // Case-sensitive. It throws for an empty or unknown name, which is how a missing type
            // attribute fails in ParseFromXml.
            return (ReportFrequencyEnum) Enum.Parse(typeof(ReportFrequencyEnum), frequencyName);
        }
        public static void ParseTimeInformation(XmlDocument doc, ReportSchedule schedule)
        {
            // GetElementsByTagName searches all descendants, so the first startTime anywhere in
            // the document is used. Out-of-range indexing returns null, so a missing element
            // leaves StartTime unchanged.
            XmlNodeList timeElements = doc.DocumentElement.GetElementsByTagName("startTime");
            if (timeElements != null) 
            {
                XmlElement startTime = timeElements[0] as XmlElement;
                if (startTime != null) 
                {
                    String time = startTime.InnerText;
                    String format = startTime.GetAttribute("format");
                    // GetAttribute returns an empty string for a missing attribute, so the default
                    // pattern applies then.
                    if (String.IsNullOrEmpty(format)) 
                    {
                        format = TIME_FORMAT_DEFAULT;
                    }
                    // ParseExact throws FormatException when the text does not fit the pattern.
                    // With a time-only pattern it fills the date part with the current date.
                    schedule.StartTime = DateTime.ParseExact(time, format, DateTimeFormatInfo.InvariantInfo);
                }
            }
            timeElements = doc.DocumentElement.GetElementsByTagName("endTime");
            if (timeElements != null) 
            {
                XmlElement endTime = timeElements[0] as XmlElement;
                if (endTime != null) 
                {
                    String time = endTime.InnerText;
                    String format = endTime.GetAttribute("format");
                    if (String.IsNullOrEmpty(format)) 
                    {
                        format = TIME_FORMAT_DEFAULT;
                    }
                    schedule.EndTime = DateTime.ParseExact(time, format, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        public static void ParseDateInformation(XmlDocument doc, ReportSchedule schedule)
        {
            XmlNodeList dateElements = doc.DocumentElement.GetElementsByTagName("startDate");
            if (dateElements != null)
            {
                XmlElement startDate = dateElements[0] as XmlElement;
                if (startDate != null) 
                {
                    String date = startDate.InnerText;
                    String format = startDate.GetAttribute("format");
                    if (String.IsNullOrEmpty(format)) 
                    {
                        format = DATE_FORMAT_DEFAULT;
                    }
                    schedule.StartDate = DateTime.ParseExact(date, format, DateTimeFormatInfo.InvariantInfo);
                }
            }
            // The checks follow a fixed precedence: noEndDate wins over endAfter, which wins over
            // endDate. Only the first one found is read, matching the single element ToXml writes.
            dateElements = doc.DocumentElement.GetElementsByTagName("noEndDate");
            if (dateElements != null && dateElements.Count > 0)
            {
                schedule.Indefinite = true;
            }
            else
            {
                dateElements = doc.DocumentElement.GetElementsByTagName("endAfter");
                if (dateElements != null && dateElements.Count > 0)
                {
                    XmlElement endAfterOccurrences = dateElements[0] as XmlElement;
                    if (endAfterOccurrences != null)
                    {
                        // Trimmed before int.Parse, which throws on non-numeric text or a value
                        // outside the int range.
                        schedule.Occurrences = int.Parse(endAfterOccurrences.InnerText.Trim());
                    }
                }
                else
                {
                    dateElements = doc.DocumentElement.GetElementsByTagName("endDate");
                    if (dateElements != null)
                    {
                        XmlElement endDate = dateElements[0] as XmlElement;
                        if (endDate != null)
                        {
                            String date = endDate.InnerText;
                            String format = endDate.GetAttribute("format");
                            if (String.IsNullOrEmpty(format))
                            {
                                format = DATE_FORMAT_DEFAULT;
                            }
                            schedule.EndDate = DateTime.ParseExact(date, format, DateTimeFormatInfo.InvariantInfo);
                        }
                    }
                }
            }
        }

        public static ReportSchedule ParseFromXml(String scheduleXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(scheduleXml);
            ReportSchedule schedule;
            // A missing attribute gives an empty string, which GetFrequencyForName rejects by
            // throwing.
            String scheduleType = doc.DocumentElement.GetAttribute("type");
            switch (GetFrequencyForName(scheduleType))
            {
                case ReportFrequencyEnum.Now:
                    schedule = NowSchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Once:
                    schedule = OnceSchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Hourly:
                    schedule = HourlySchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Daily:
                    schedule = DailySchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Weekly:
                    schedule = WeeklySchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Monthly:
                    schedule = MonthlySchedule.ParseFromXml(doc);
                    break;
                case ReportFrequencyEnum.Yearly:
                    schedule = YearlySchedule.ParseFromXml(doc);
                    break;
                // Reached only for a parsed frequency that has no case above.
                default:
                    throw new ArgumentException("Invalid schedule type");
            }

            // The input XML is dumped only after a subclass parser has succeeded; any exception
            // above skips the file.
            if (Environment.GetEnvironmentVariable("debugxml") != null) {
                WriteToLocalTempFile(scheduleXml);
            }
            return schedule;
        }

        private static void WriteToLocalTempFile(String xml)
        {
            StreamWriter file = null;
            try
            {
                // A relative name lands in the process's working directory, and a fresh GUID per
                // call keeps dumps from overwriting each other.
                file = new StreamWriter(Guid.NewGuid().ToString() + ".xml");
                file.Write(xml);
            }
            finally 
            {
                // The null check covers a StreamWriter constructor that threw before assignment;
                // otherwise the file is closed even if Write fails.
                if (file != null) 
                {
                    file.Close();
                }
            }
        }
    }
}
