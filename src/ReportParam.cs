using System;
using System.IO;
using System.Xml;

namespace ReportServerInterop
{
    /// <summary>
    /// Class for holding a report parameter
    /// </summary>
    public class ReportParam
    {
        /// <summary>
        /// Name and alias are always written as attributes. A null value gives an empty attribute,
        /// so it reads back as an empty string, not null.
        /// </summary>
        private string name;
        private string alias;
        private string description;
        private string value;
        private ReportParamTypeEnum paramType;
        
        /// <summary>
        /// The parameter name
        /// </summary>
        public string Name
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
        /// The parameter alias (the name of the actual parameter in the cognos report).
        /// </summary>
        public string Alias
        {
            get
            {
                return alias;
            }
            set
            {
                alias = value;
            }
        }
        /// <summary>
        /// Optional description
        /// </summary>
        public string Description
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
        /// Parameter type, one of <code>ReportParamTypeEnum</code>
        /// </summary>
        public ReportParamTypeEnum ParamType
        {
            get
            {
                return paramType;
            }
            set
            {
                paramType = value;
            }
        }
        /// <summary>
        /// Value of the parameter
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
        /// <summary>
        /// Convert this parameter into Xml
        /// </summary>
        /// <returns>XML representation of this parameter</returns>
        public string ToXml()
        {
            // Close flushes the writer before the text is read; StringWriter keeps its text after
            // being closed.
            StringWriter sw = new StringWriter();
            XmlWriter writer = new XmlTextWriter(sw);
            ToXml(writer);
            writer.Close();
            return sw.ToString();
        }
        /// <summary>
        /// Write XML using the interface provided
        /// </summary>
        /// <param name="writer">XmlWriter to write to</param>
        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("param");
            writer.WriteAttributeString("type", Enum.GetName(paramType.GetType(), paramType));
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("alias", Alias);

            // Write optional elements
            writer.WriteStartElement("desc");
            // desc is written even when Description is null; that reads back as an empty
            // Description.
            writer.WriteString(Description);
            writer.WriteEndElement();
            // value is left out when null, so a null Value comes back null after a round trip,
            // while an empty string comes back empty.
            if (Value != null)
            {
                writer.WriteStartElement("value");
                writer.WriteString(Value);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// Take XML and parse the parameters, returning the values in a string
        /// we need to re-create the object for the first time
        /// </summary>
        /// <param name="paramXml">XML from the XML session</param>
        /// <returns>ReportParam object created from this XML</returns>
        public static ReportParam ParseFromXml(string paramXml)
        {
            // Expects a single param element as the document root, as written by ToXml(XmlWriter).
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(paramXml);
            if (doc.DocumentElement == null)
            {
                throw new InvalidOperationException("Delivery XML content empty");
            }
            if (!doc.DocumentElement.Name.Equals("param"))
            {
                throw new InvalidOperationException("No 'param' tag");
            }

            ReportParam param = new ReportParam();
            
            string type = doc.DocumentElement.GetAttribute("type");
            string name = doc.DocumentElement.GetAttribute("name");
            string alias = doc.DocumentElement.GetAttribute("alias");
            if (type == null || name == null || alias == null)
            {
                throw new InvalidOperationException("Report parameter missing name, type or alias");
            }

            // Enum.Parse is case-sensitive and also accepts numeric strings. A missing type
            // attribute reads as an empty string and makes it throw ArgumentException.
            param.ParamType = (ReportParamTypeEnum) Enum.Parse(param.ParamType.GetType(), type);
            param.Name = name;
            param.Alias = alias;

            // The indexer finds only a direct child named value, so Value stays null when it is
            // absent.
            XmlElement value = doc.DocumentElement["value"];
            if (value != null)
            {
                param.Value = value.InnerText;
            }

            // GetElementsByTagName searches all descendants; only the first desc found is used.
            XmlNodeList list = doc.DocumentElement.GetElementsByTagName("desc");
            if (list.Count > 0)
            {
                XmlElement desc = list[0] as XmlElement;
                param.Description = desc.InnerText;
            }

            return param;
        }
    }
}
