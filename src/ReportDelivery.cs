using System;
using System.Xml;
using System.Collections;
using System.IO;

namespace ReportServerInterop
{
    /// <summary>
    /// Report delivery
    /// </summary>
    public class ReportDelivery : ArrayList
    {
        /// <summary>
        /// Add a delivery instruction to the list
        /// </summary>
        /// <param name="deliveryInstruction">DeliveryInstruction to add</param>
        public void AddInstruction(DeliveryInstruction deliveryInstruction)
        {
            Add(deliveryInstruction);
        }
        /// <summary>
        /// Remove delivery instruction from this collection
        /// </summary>
        /// <param name="deliveryInstruction">DeliveryInstruction to remove</param>
        public void RemoveInstruction(DeliveryInstruction deliveryInstruction)
        {
            // ArrayList.Remove removes only the first equal entry and does nothing when none
            // matches. The instruction classes do not override Equals, so matching is by
            // reference.
            Remove(deliveryInstruction);
        }
        /// <summary>
        /// Return the instructions current set
        /// </summary>
        public ArrayList Instructions
        {
            get
            {
                // Returns this collection itself, not a copy, so changes made through it change
                // the delivery.
                return this;
            }
        }
        /// <summary>
        /// Convert this delivery into Xml
        /// </summary>
        /// <returns>XML representation of this request</returns>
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
            writer.WriteStartElement("delivery");
            // Every item must be a DeliveryInstruction; the foreach cast throws on anything else.
            foreach (DeliveryInstruction  instruction in this)
            {
                instruction.ToXml(writer);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Take XML and parse the delivery, returning the values in a string
        /// we need to re-create the object for the first time
        /// </summary>
        /// <param name="deliveryXml">XML delivery</param>
        /// <returns>ReportDelivery object created from this XML</returns>
        public static ReportDelivery ParseFromXml(String deliveryXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(deliveryXml);
            if (doc.DocumentElement == null)
            {
                throw new InvalidOperationException("Delivery XML content empty");
            }
            if (!doc.DocumentElement.Name.Equals("delivery")) 
            {
                throw new InvalidOperationException("No 'delivery' root tag");
            }

            ReportDelivery delivery = new ReportDelivery();

            // Instructions are read from all descendants in document order. A delivery with none
            // parses to an empty list.
            XmlNodeList instructions = doc.DocumentElement.GetElementsByTagName("instruction");
            foreach (XmlElement instructionElement in instructions) {
                DeliveryInstruction instruction = DeliveryInstruction.ParseFromXml(instructionElement.OuterXml);
                if (instruction != null) {
                    delivery.AddInstruction(instruction);
                }
            }
            return delivery;
        }
    }
}
