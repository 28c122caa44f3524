using System.Collections;

namespace ReportServerInterop
{
    public class ReportGeneratorTypes
    {
        /**
         * The name of the report generator for ReportMan.
         */
        public const string REPORT_MAN = "reportman";

        /**
         * The name of the report generator for Crystal Reports.
         */
        public const string CRYSTAL_REPORTS = "crystalreports";

        /// <summary>
        /// Maps the generator constants above to display names.
        /// </summary>
        public static Hashtable TYPE_NAMES;

        static ReportGeneratorTypes()
        {
            // Hashtable.Add throws on a duplicate key, so each generator constant must be
            // distinct.
            TYPE_NAMES = new Hashtable();

            TYPE_NAMES.Add(REPORT_MAN, "ReportMan");
            TYPE_NAMES.Add(CRYSTAL_REPORTS, "Crystal Reports");
        }
    }
}
