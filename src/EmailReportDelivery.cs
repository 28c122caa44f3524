using System;
using System.Xml;
using System.Text;

namespace ReportServerInterop
{
    /// <summary>
    /// Specialization of a delivery instruction, which takes parameters specific too email
    /// </summary>
    public class EmailReportDelivery : DeliveryInstruction
    {
	    /// <summary>
	    /// Public and mutable. Changing these characters changes how Clean splits every address
	    /// list.
	    /// </summary>
	    public static char[] EMAIL_TEXT_DELIMS = new char[] {',',';',' ',':'};

        String from;
        String to;
        String cc;
        String subject;
        String body;

        /// <summary>
        /// Constructor that sets the type of report delivery
        /// </summary>
        public EmailReportDelivery() : base (ReportDeliveryEnum.Email)
        {
        }
        /// <summary>
        /// From email address
        /// </summary>
        public String From 
        {
            get 
            {
                return from;
            }
            set
            {
                from = value;
            }
        }
        /// <summary>
        /// To email address
        /// </summary>
        public String To 
        {
            get 
            {
                return to;
            }
            set
            {
                to = value;
            }
        }
        /// <summary>
        /// Cc email address
        /// </summary>
        public String Cc
        {
            get 
            {
                return cc;
            }
            set
            {
                cc = value;
            }
        }
        /// <summary>
        /// Subject field for the email
        /// </summary>
        public String Subject
        {
            get 
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }
        /// <summary>
        /// Content body of the email
        /// </summary>
        public String Body
        {
            get 
            {
                return body;
            }
            set
            {
                body = value;
            }
        }
        /// <summary>
        /// Emails take specific parameters
        /// 
        /// - from
        /// - to
        /// - cc
        /// - subject
        /// - body
        /// </summary>
        /// <param name="writer"></param>
        public override void ParametersToXml(XmlWriter writer)
        {
            writer.WriteStartElement("from");
            writer.WriteString(From);
            writer.WriteEndElement();
            writer.WriteStartElement("to");
            // To and Cc go through Clean, which turns null into an empty string. From, Subject and
            // Body may be null and are then written as empty elements.
            writer.WriteString(Clean(To));
            writer.WriteEndElement();
            writer.WriteStartElement("cc");
            writer.WriteString(Clean(Cc));
            writer.WriteEndElement();
            writer.WriteStartElement("subject");
            writer.WriteString(Subject);
            writer.WriteEndElement();
            writer.WriteStartElement("body");
            writer.WriteString(Body);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Clean up an email addresses string, e.g. get it ready for XML
        /// </summary>
        /// <param name="addressesStr">String containing email addresses</param>
        /// <returns>Clean string replacing all delimeters with a ; and removing odd entries</returns>
        public static String Clean(String addressesStr)
        {
            StringBuilder sb = new StringBuilder();
            String[] addresses = (addressesStr ?? String.Empty).Split(EMAIL_TEXT_DELIMS);
            int emailCount = 0;
            foreach(String email in addresses)
            {
                if (email.Equals(String.Empty))
                {
                    continue;
                }
                // The separator goes before every address but the first, so there is never a
                // leading or trailing ';'. Null or input with no addresses gives an empty string.
                if (emailCount++ > 0) {
                    sb.Append(';');
                }
                sb.Append(email);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create the instruction from XML
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <returns>DeliveryInstruction with the values set from the XML</returns>
        public static DeliveryInstruction ParseFromXml(XmlDocument doc)
        {
            EmailReportDelivery emailInstruction = new EmailReportDelivery();
            // Uses the first parameters element in the instruction. Without one, the cast result
            // is null and the next line throws.
            XmlNodeList instructionConfigParameters = doc.DocumentElement.GetElementsByTagName("parameters");
            XmlElement emailConfigElement = instructionConfigParameters[0] as XmlElement;
            instructionConfigParameters = emailConfigElement.ChildNodes;
            // Every child of parameters must be an element; the foreach cast throws on a
            // non-whitespace text node or a comment. Unknown tags are ignored, and a repeated tag
            // keeps its last value.
            foreach (XmlElement setting in instructionConfigParameters)
            {
                String tagName = setting.Name;
                if (tagName.Equals("from"))
                {
                    emailInstruction.From = setting.InnerText.Trim();
                }
                else if (tagName.Equals("to"))
                {
                    emailInstruction.To = setting.InnerText.Trim();
                }
                else if (tagName.Equals("cc"))
                {
                    emailInstruction.Cc = setting.InnerText.Trim();
                }
                else if (tagName.Equals("subject"))
                {
                    emailInstruction.Subject = setting.InnerText.Trim();
                }
                else if (tagName.Equals("body"))
                {
                    // All values are trimmed, including Body, so its leading and trailing blank
                    // lines are lost.
                    emailInstruction.Body = setting.InnerText.Trim();
                }
            }
            return emailInstruction;
        }
    }
}
