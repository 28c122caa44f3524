using System;
using System.Collections;
using System.Xml;
using System.IO;

namespace ReportServerInterop
{
	/// <summary>
	/// Collection of report parameters
	/// </summary>
	public class ReportParams : ArrayList
	{
        /// <summary>
        /// Generate streamed XML that is the collection of report parameter
        /// </summary>
        /// <returns>XML representation of the params</returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlWriter writer = new XmlTextWriter(sw);
            ToXml(writer);
            writer.Close();
            return sw.ToString();
        }
        /// <summary>
        /// Generate XML that is the report parameter collection
        /// </summary>
        /// <param name="writer">Xml writing medium</param>
        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("params");
            // Every item must be a ReportParam; the foreach cast throws InvalidCastException on
            // anything else.
            foreach (ReportParam param in this)
            {
                param.ToXml(writer);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Take XML and parse the parameters, returning the values in a string
        /// we need to re-create the object for the first time
        /// </summary>
        /// <param name="paramsXml">XML from the XML session</param>
        /// <returns>ReportParams object created from this XML</returns>
        public static ReportParams ParseFromXml(String paramsXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(paramsXml);
            if (doc.DocumentElement == null)
            {
                throw new InvalidOperationException("Delivery XML content empty");
            }
            if (!doc.DocumentElement.Name.Equals("params"))
            {
                throw new InvalidOperationException("No 'params' tag");
            }
            ReportParams list = new ReportParams();
            // GetElementsByTagName searches all descendants in document order, so list order
            // follows the XML. An empty params element yields an empty collection.
            XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName("param");
            if (nodes != null && nodes.Count > 0)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlElement paramElement = nodes[i] as XmlElement;
                    // Each param is reparsed from its own OuterXml so ReportParam.ParseFromXml
                    // sees param as the root.
                    ReportParam param = ReportParam.ParseFromXml(paramElement.OuterXml);
                    list.Add(param);
                }
            }
            return list;
        }
	}
}
