/*
 * Holds a report template's descriptive fields and its parameter collection, and moves them to and
 * from two XML shapes. ToXml and ParseFromXml form a pair around a template root element. That
 * element carries category, name, admin and generator as attributes, plus desc, optional params
 * and reportFilename children. LoadFromFile reads a separate format rooted at a report element,
 * which has no category or parameters and must contain a reportFilename. Missing attributes come
 * back from GetAttribute as empty strings rather than null.
 */
using System;
using System.IO;
using System.Xml;

namespace ReportServerInterop
{
    public class ReportTemplate
    {
        private String category;
        private String name;
        private String reportFilename;
        private String desc;
        private bool admin = false;
        private String generator;
        
        /// <summary>
        /// Starts empty; ParseFromXml replaces the whole collection when the XML has a params
        /// child.
        /// </summary>
        private ReportParams reportParams = new ReportParams();

        public void AddParam(ReportParam param)
        {
            reportParams.Add(param);
        }

        public void RemoveParam(ReportParam param)
        {
            reportParams.Remove(param);
        }

        public ReportParams Params
        {
            get { return reportParams; }
        }

        public String Category
        {
            get { return category; }
            set { category = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String ReportFilename
        {
            get { return reportFilename; }
            set { reportFilename = value; }
        }

        public String Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        public bool Admin
        {
            get { return admin; }
            set { admin = value; }
        }

        public String Generator
        {
            get { return generator; }
            set { generator = value; }
        }

        public String ToXml()
        {
            // There is no WriteStartDocument call, so the result is a bare template element
            // without an XML declaration.
            StringWriter sw = new StringWriter();
            XmlTextWriter tw = new XmlTextWriter(sw);
            
            tw.WriteStartElement("template");
            tw.WriteAttributeString("category", Category);
            tw.WriteAttributeString("name", Name);
            // Boolean.ToString gives True or False, and Boolean.Parse in ParseFromXml accepts
            // these back because it ignores case.
            tw.WriteAttributeString("admin", Admin.ToString());
            tw.WriteAttributeString("generator", Generator);
            tw.WriteStartElement("desc");
            tw.WriteString(Desc);
            tw.WriteEndElement();

            // An empty collection writes nothing, and parsing such XML keeps the default empty
            // collection.
            if (reportParams != null && reportParams.Count > 0)
            {
                reportParams.ToXml(tw);
            }

            tw.WriteStartElement("reportFilename");
            tw.WriteString(ReportFilename);
            tw.WriteEndElement();
            tw.WriteEndElement();
            // Close flushes the writer into the StringWriter; reading sw before this could miss
            // buffered output.
            tw.Close();

            return sw.ToString();
        }

        public static ReportTemplate ParseFromXml(String xml)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);
            ReportTemplate template = new ReportTemplate();
            string valStr = xmldoc.DocumentElement.GetAttribute("admin");
            // A missing admin attribute leaves Admin false; any text other than true or false, in
            // any letter case, makes Boolean.Parse throw FormatException.
            if (valStr != null && !valStr.Equals(""))
            {
                template.Admin = Boolean.Parse(valStr);
            }
            template.Generator = xmldoc.DocumentElement.GetAttribute("generator");
            template.Category = xmldoc.DocumentElement.GetAttribute("category");
            template.Name = xmldoc.DocumentElement.GetAttribute("name");

            // The indexer finds only a direct child named desc, unlike GetElementsByTagName in
            // LoadFromFile, which searches all descendants.
            XmlElement desc = xmldoc.DocumentElement["desc"];

            if (desc != null)
            {
                template.Desc = desc.InnerText.Trim();
            }

            XmlElement paramsElement = xmldoc.DocumentElement["params"];
            if (paramsElement != null)
            {
                template.reportParams = ReportParams.ParseFromXml(paramsElement.OuterXml);
            }

            XmlElement reportelement = xmldoc.DocumentElement["reportFilename"];

            if (reportelement != null)
            {
                template.ReportFilename = reportelement.InnerText.Trim();
            }

            return template;
        }



        public static ReportTemplate LoadFromFile(String filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            // A file whose root element is not report yields null rather than an exception.
            if (!doc.DocumentElement.Name.Equals("report"))
            {
                return null;
            }
            ReportTemplate template = new ReportTemplate();
            template.Name = doc.DocumentElement.GetAttribute("name");

            string valStr = doc.DocumentElement.GetAttribute("admin");

            if (valStr != null && ! valStr.Equals(""))
            {
                template.Admin = Boolean.Parse(valStr);
            }

            template.Generator = doc.DocumentElement.GetAttribute("generator");
            

           XmlNodeList  list = doc.DocumentElement.GetElementsByTagName("desc");
            if (list != null)
            {
                // The XmlNodeList indexer returns null when no desc exists, so the as-cast and
                // null check make desc optional.
                XmlElement desc = list[0] as XmlElement;
                if (desc != null)
                {
                    template.Desc = desc.InnerText.Trim();
                }
            }

            list = doc.DocumentElement.GetElementsByTagName("reportFilename");
            if (list == null)
            {
                return null;
            }
            XmlElement reportelement = list[0] as XmlElement;
          

            // Unlike desc, reportFilename is required: without it the whole load returns null.
            if (reportelement == null)
            {
                return null;
            }
            template.ReportFilename = reportelement.InnerText.Trim();
            
            return template;
        }
    }
}
