using System;
using System.Xml;
using System.IO;

namespace ReportServerInterop
{
    /// <summary>
    /// Delivery instruction for email, file etc.
    /// </summary>
    public abstract class DeliveryInstruction
    {
        protected ReportDeliveryEnum deliveryType;

        /// <summary>
        /// Child sub classes return a specific set of parameters to serialize
        /// </summary>
        /// <param name="writer">Xml writer tool</param>
        public abstract void ParametersToXml(XmlWriter writer);
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deliveryType">ReportDeliveryEnum</param>
        public DeliveryInstruction(ReportDeliveryEnum deliveryType)
        {
            this.deliveryType = deliveryType;
        }
        /// <summary>
        /// Delivery type for this instruction
        /// </summary>
        public ReportDeliveryEnum DeliveryType 
        {
            get
            {
                return deliveryType;
            }
            set
            {
                deliveryType = value;
            }
        }
        /// <summary>
        /// Convert this delivery into Xml
        /// </summary>
        public string ToXml()
        {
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
            // Layout: an instruction element whose type attribute holds the enum name, wrapping a
            // parameters element that the subclass fills. ParseFromXml and the subclass parsers
            // depend on this shape.
            writer.WriteStartElement("instruction");
            writer.WriteAttributeString("type", Enum.GetName(typeof(ReportDeliveryEnum), DeliveryType));
            writer.WriteStartElement("parameters");
            ParametersToXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// Take XML and parse the delivery, returning the values in a string
        /// we need to re-create the object for the first time
        /// </summary>
        /// <param name="deliveryXml">XML delivery</param>
        /// <returns>DeliveryInstruction object created from this XML</returns>
        public static DeliveryInstruction ParseFromXml(String deliveryXml) 
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(deliveryXml);
            if (doc.DocumentElement == null) {
                throw new InvalidOperationException("Delivery XML content empty");
            }
            // A missing type reads as an empty string, which Enum.Parse rejects with
            // ArgumentException.
            String deliveryType = doc.DocumentElement.GetAttribute("type");
            if (deliveryType == null) {
                throw new InvalidOperationException("Delivery type not specified");
            }
            DeliveryInstruction deliveryInstruction;
            // Enum.Parse is case-sensitive and also accepts numbers. A number that names no case
            // here reaches the default branch. Each new ReportDeliveryEnum value needs its own
            // case and parser.
            switch ((ReportDeliveryEnum) Enum.Parse(typeof(ReportDeliveryEnum), deliveryType)) 
            {
                case ReportDeliveryEnum.Email:
                    // The loaded document is passed on, so subclasses need not parse the text
                    // again.
                    deliveryInstruction = EmailReportDelivery.ParseFromXml(doc);
                    break;
                case ReportDeliveryEnum.FTP:
                    deliveryInstruction = FTPReportDelivery.ParseFromXml(doc);
                    break;
                default:
                    throw new InvalidOperationException("Unknown delivery type: " + deliveryType);
            }
            return deliveryInstruction;
        }
    }
}
