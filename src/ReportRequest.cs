using System;
using System.IO;
using System.Xml;

namespace ReportServerInterop
{
    /// <summary>
    /// Report request
    /// </summary>
    public class ReportRequest
    {
        // Constants to describe the parameters for this request
        public const String CATEGORY = "CATEGORY";
        public const String TEMPLATE = "TEMPLATE";
        public const String NAME = "NAME";
        public const String DESCRIPTION = "DESCRIPTION";
        public const String SCHEDULE = "SCHEDULE";
        public const String PARAMS = "PARAMS";
        public const String DELIVERY = "DELIVERY";
        public const String USERNAME = "USERNAME";
        public const String PASSWORD = "PASSWORD";

        // Technical info used to uniquely identify the request
        private int id;
        private string uid;

        // Category and template this report is for
        private string category;
        private string template;

        // Description for this report request
        private string name;
        private string description;

        // Time, parameters and delivery for this report
        private ReportParams reportParams = new ReportParams();
        private ReportSchedule schedule;
        private string username;
        private ReportDelivery delivery;

        /// <summary>
        /// Technical id used to uniquely identify this report request
        /// </summary>
        public int Id 
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public String Uid
        {
            get
            {
                return uid;
            }
            set
            {
                uid = value;
            }
        }

        /// <summary>
        /// The category which has this template
        /// </summary>
        public String Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }
        /// <summary>
        /// The template which is being rendered by this request
        /// </summary>
        public String Template
        {
            get
            {
                return template;
            }
            set
            {
                template = value;
            }
        }
        /// <summary>
        /// Name for the report which is being generated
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
        /// Description for this report request
        /// </summary>
        public String Description
        {
            get
            {
                return description;
            }
            set 
            {
                description = value;
            }
        }
        /// <summary>
        /// Schedule for this request, e.g. daily, weekly etc.
        /// </summary>
        public ReportSchedule Schedule
        {
            get 
            {
                return schedule;
            }
            set 
            {
                schedule = value;
            }
        }
        /// <summary>
        /// All report parameters as a single object
        /// </summary>
        public ReportParams Params
        {
            get 
            {
                return reportParams;
            }
            set 
            {
                reportParams = value;
            }
        }
        /// <summary>
        /// Add a specific report parameter
        /// </summary>
        /// <param name="param"></param>
        public void AddParam(ReportParam param)
        {
            // Params can be set to null through the setter, so a new empty collection is created
            // before adding.
            if (reportParams == null)
            {
                reportParams = new ReportParams();
            }
            reportParams.Add(param);
        }
        /// <summary>
        /// Username of the currently logged in user
        /// </summary>
        public String Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }
        /// <summary>
        /// Delivery instructions for the generated report
        /// </summary>
        public ReportDelivery Delivery
        {
            get
            {
                return delivery;
            }
            set
            {
                delivery = value;
            }
        }

        /// <summary>
        /// Given a key value, look up its value in the Request
        /// The key value will be the report's alias
        /// </summary>
        /// <param name="key">Report Parameter's alias (prompt name)</param>
        /// <returns>ReportParam with this alias</returns>
        public ReportParam GetParamFor(String key) 
        {
            // Returns the first parameter whose Alias equals key exactly (case-sensitive). Every
            // entry must be a ReportParam with a non-null Alias, or the scan throws. A null key
            // matches nothing.
            if (reportParams != null)
            {
                for (int i = 0; i < reportParams.Count; i++)
                {
                    ReportParam param = reportParams[i] as ReportParam;
                    if (param.Alias.Equals(key))
                    {
                        return param;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Convert the report request in its entirety into XML
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            // Child objects write into this same writer, so their elements nest inside
            // reportRequest. No XML declaration is written.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);
            writer.WriteStartElement("reportRequest");                                          // reportRequest
            // Null string properties become empty attributes, so they read back as empty strings.
            writer.WriteAttributeString("id", Convert.ToString(Id));
            writer.WriteAttributeString("uid", Uid);
            writer.WriteAttributeString("category", Category);
            writer.WriteAttributeString("template", Template);
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("username", Username);
            writer.WriteStartElement("desc");
            writer.WriteString(Description);
            writer.WriteEndElement();
            // Params, schedule and delivery are each left out when null. ParseFromXml finds them
            // by child name, so their order does not matter to it.
            if (reportParams != null) {
                reportParams.ToXml(writer);
            }
            if (schedule != null)
            {
                schedule.ToXml(writer);
            }
            if (delivery != null)
            {
                delivery.ToXml(writer);
            }
            writer.WriteEndElement();                                                           // reportRequest
            return stringWriter.ToString();
        }
        /// <summary>
        /// Rebuilds a request from reportRequest XML; the root name is not checked. A numeric id
        /// attribute and a schedule child are required. Delivery may be missing only when the
        /// parsed schedule's Frequency is Now.
        /// </summary>
        public static ReportRequest ParseFromXml(String xml)
        {
            ReportRequest request = new ReportRequest();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                throw new InvalidOperationException("Report request XML has no content");
            }
            // GetAttribute returns an empty string for a missing id, and int.Parse then throws
            // FormatException.
            request.Id = int.Parse(root.GetAttribute("id"));
            request.Uid = root.GetAttribute("uid");
            request.Category = root.GetAttribute("category");
            request.Template = root.GetAttribute("template");
            request.Name = root.GetAttribute("name");
            request.Username = root.GetAttribute("username");
            XmlElement desc = root["desc"];
            if (desc != null)
            {
                // Description is trimmed here, unlike the other fields.
                request.Description = desc.InnerText.Trim();
            }
            // Without a params block the request keeps the empty collection from the field
            // initializer, never null.
            XmlElement parameters = root["params"];
            if (parameters != null)
            {
                // OuterXml passes the element with its own tag, so the child parser sees params as
                // its root.
                request.Params = ReportParams.ParseFromXml(parameters.OuterXml);
            }
            XmlElement schedule = root["schedule"];
            if (schedule == null)
            {
                throw new InvalidOperationException("Report request XML missing schedule block");
            }
            request.Schedule = ReportSchedule.ParseFromXml(schedule.OuterXml);
            XmlElement delivery = root["delivery"];
            // A Now request may carry no delivery block; Delivery then stays null.
            if (delivery == null) 
            {
                if (request.Schedule.Frequency != ReportFrequencyEnum.Now) 
                {
                    throw new InvalidOperationException("Report request XML missing delivery block");
                }
            }
            else 
            {
                request.Delivery = ReportDelivery.ParseFromXml(delivery.OuterXml);
            }
            return request;
        }
    }
}
