/*
 * Tests templates and their parameters. A ReportParams list and a ReportTemplate are each written
 * to XML and read back, a template is also loaded from a report definition file, and a category
 * finds templates by name. Param and Load are shared helpers, also called from the request and
 * parse-error tests.
 */
using System;
using System.IO;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// Derives name and description from the alias, so alias "top" gives name "top name" and
        /// description "top desc". This lets a round trip show that the three fields were not
        /// swapped.
        /// </summary>
        internal static ReportParam Param(ReportParamTypeEnum type, String alias, String value)
        {
            ReportParam param = new ReportParam();
            param.ParamType = type;
            param.Name = alias + " name";
            param.Alias = alias;
            param.Description = alias + " desc";
            param.Value = value;
            return param;
        }

        [Fact]
        public void ParamsRoundTripWithTheirTypes()
        {
            ReportParams reportParams = new ReportParams();
            reportParams.Add(Param(ReportParamTypeEnum.Bool, "flag", "true"));
            reportParams.Add(Param(ReportParamTypeEnum.Currency, "limit", "9.95"));
            reportParams.Add(Param(ReportParamTypeEnum.List, "regions", "North,South"));

            // The collection is untyped, so entries are cast back to ReportParam, and their order
            // is kept by index.
            ReportParams read = ReportParams.ParseFromXml(reportParams.ToXml());

            Assert.Equal(3, read.Count);
            ReportParam list = (ReportParam) read[2];
            Assert.Equal(ReportParamTypeEnum.List, list.ParamType);
            Assert.Equal("regions name", list.Name);
            Assert.Equal("regions", list.Alias);
            Assert.Equal("regions desc", list.Description);
            Assert.Equal("North,South", list.Value);
            Assert.Equal(ReportParamTypeEnum.Bool, ((ReportParam) read[0]).ParamType);
            Assert.Equal("9.95", ((ReportParam) read[1]).Value);
        }

        [Fact]
        public void NullParamValueIsLeftOutAndEmptyValueStaysEmpty()
        {
            ReportParam nullValue = Param(ReportParamTypeEnum.String, "a", null);
            ReportParam emptyValue = Param(ReportParamTypeEnum.String, "b", "");

            // A null Value writes no value element, and reading it back gives null again. An empty
            // string is written and reads back as empty, so the two cases stay distinct.
            Assert.DoesNotContain("<value", nullValue.ToXml());
            Assert.Null(ReportParam.ParseFromXml(nullValue.ToXml()).Value);
            Assert.Equal("", ReportParam.ParseFromXml(emptyValue.ToXml()).Value);
        }

        [Fact]
        public void TemplateRoundTripsWithParams()
        {
            ReportTemplate template = new ReportTemplate();
            template.Category = "Sales";
            template.Name = "Totals";
            template.Admin = true;
            // Generator holds a string identifier, and the constant stores the same string that is
            // asserted after reading back.
            template.Generator = ReportGeneratorTypes.REPORT_MAN;
            template.Desc = "Totals by region";
            template.ReportFilename = "totals.rep";
            template.AddParam(Param(ReportParamTypeEnum.Date, "fromDate", "1/1/2027"));

            ReportTemplate read = ReportTemplate.ParseFromXml(template.ToXml());

            Assert.Equal("Sales", read.Category);
            Assert.Equal("Totals", read.Name);
            Assert.True(read.Admin);
            Assert.Equal("reportman", read.Generator);
            Assert.Equal("Totals by region", read.Desc);
            Assert.Equal("totals.rep", read.ReportFilename);
            Assert.Equal("fromDate", ((ReportParam) Assert.Single(read.Params)).Alias);
        }

        /// <summary>
        /// Writes the XML to a uniquely named temp file and loads it with LoadFromFile. The file is
        /// deleted in finally, so it is removed even when loading throws.
        /// </summary>
        internal static ReportTemplate Load(String xml)
        {
            String file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
            File.WriteAllText(file, xml);
            try
            {
                return ReportTemplate.LoadFromFile(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadFromFileReadsReportDefinition()
        {
            // Attributes supply name, admin and generator. The padded desc and reportFilename
            // texts show that surrounding whitespace is trimmed on load.
            ReportTemplate template = Load("<report name=\"Totals\" admin=\"true\" generator=\"crystalreports\">"
                + "<desc> Totals by region </desc><reportFilename> totals.rpt </reportFilename></report>");

            Assert.Equal("Totals", template.Name);
            Assert.True(template.Admin);
            Assert.Equal("crystalreports", template.Generator);
            Assert.Equal("Totals by region", template.Desc);
            Assert.Equal("totals.rpt", template.ReportFilename);
        }

        [Fact]
        public void CategoryFindsTemplateByName()
        {
            ReportTemplate first = new ReportTemplate();
            first.Name = "Totals";
            ReportTemplate second = new ReportTemplate();
            second.Name = "Detail";
            ReportCategory category = new ReportCategory();
            // An empty category returns null rather than throwing.
            Assert.Null(category.TemplateFor("Totals"));
            category.AddTemplate(first);
            category.AddTemplate(second);

            // Lookup matches on the template Name and returns the same instance that was added.
            Assert.Same(second, category.TemplateFor("Detail"));
            Assert.Null(category.TemplateFor("Missing"));
        }

        [Fact]
        public void GeneratorTypesHaveDisplayNames()
        {
            // TYPE_NAMES is keyed by the generator identifier string and maps each one to a
            // display name.
            Assert.Equal("ReportMan", ReportGeneratorTypes.TYPE_NAMES[ReportGeneratorTypes.REPORT_MAN]);
            Assert.Equal("Crystal Reports", ReportGeneratorTypes.TYPE_NAMES[ReportGeneratorTypes.CRYSTAL_REPORTS]);
        }
    }
}
