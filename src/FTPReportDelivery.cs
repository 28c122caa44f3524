using System;
using System.Xml;

namespace ReportServerInterop
{
    /// <summary>
    /// Specialization of a delivery instruction, which takes parameters specific to FTP
    /// </summary>
    public class FTPReportDelivery : DeliveryInstruction
    {
        String targetLocation;
        String username;
        String password;

        /// <summary>
        /// Constructor
        /// </summary>
        public FTPReportDelivery() : base (ReportDeliveryEnum.FTP)
        {
        }
        /// <summary>
        /// Target location for file being deposited
        /// </summary>
        public String TargetLocation
        {
            get 
            {
                return targetLocation;
            }
            set
            {
                targetLocation = value;
            }
        }
        /// <summary>
        /// FTP username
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
        /// Delivery Instruction password for FTP login
        /// </summary>
        public String Password
        {
            get 
            {
                return password;
            }
            set
            {
                password = value;
            }
        }
        /// <summary>
        /// FTP Delivery's delivery instruction sets
        /// 
        /// - target location
        /// - username
        /// - password
        /// </summary>
        /// <param name="writer">Xml Writer</param>
        public override void ParametersToXml(XmlWriter writer)
        {
            // The three fields are written as element text inside the instruction's parameters
            // block. A null value gives an empty element, which reads back as an empty string.
            writer.WriteStartElement("targetLocation");
            writer.WriteString(TargetLocation);
            writer.WriteEndElement();
            writer.WriteStartElement("username");
            writer.WriteString(Username);
            writer.WriteEndElement();
            writer.WriteStartElement("password");
            writer.WriteString(Password);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Create the instruction from XML
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <returns>DeliveryInstruction with the values set from the XML</returns>
        public static DeliveryInstruction ParseFromXml(XmlDocument doc)
        {
            FTPReportDelivery ftpInstruction = new FTPReportDelivery();
            // Same layout as the email parser: the first parameters element is used, and all its
            // children must be elements. Unknown tags are ignored and values are trimmed.
            XmlNodeList instructionConfigParameters = doc.DocumentElement.GetElementsByTagName("parameters");
            XmlElement ftpConfigElement = instructionConfigParameters[0] as XmlElement;
            instructionConfigParameters = ftpConfigElement.ChildNodes;
            foreach (XmlElement setting in instructionConfigParameters)
            {
                String tagName = setting.Name;
                if (tagName.Equals("targetLocation"))
                {
                    ftpInstruction.TargetLocation = setting.InnerText.Trim();
                }
                else if (tagName.Equals("username"))
                {
                    ftpInstruction.Username = setting.InnerText.Trim();
                }
                else if (tagName.Equals("password"))
                {
                    ftpInstruction.Password = setting.InnerText.Trim();
                }
            }
            return ftpInstruction;
        }
    }
}
