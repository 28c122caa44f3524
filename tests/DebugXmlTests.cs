/*
 * Checks that setting the debugxml environment variable makes schedule serialization also write
 * its XML to a new GUID-named file in the current directory. The test changes process-wide state,
 * namely the working directory and an environment variable. Its collection therefore disables
 * parallel runs, and the finally block restores both and deletes the temp directory.
 */
using System;
using System.IO;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    [CollectionDefinition("debugxml", DisableParallelization = true)]
    public class DebugXmlCollection
    {
    }

    [Collection("debugxml")]
    public class DebugXmlTests
    {
        [Fact]
        public void DebugXmlWritesScheduleXmlToNewFileInCurrentDirectory()
        {
            String oldDirectory = Directory.GetCurrentDirectory();
            String directory = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Directory.SetCurrentDirectory(directory);
                Environment.SetEnvironmentVariable("debugxml", "1");

                String xml = new HourlySchedule().ToXml();

                // The temp directory starts empty, so exactly one .xml file shows that ToXml wrote
                // one file.
                String file = Assert.Single(Directory.GetFiles(directory, "*.xml"));
                Guid name;
                Assert.True(Guid.TryParse(Path.GetFileNameWithoutExtension(file), out name));
                Assert.Equal(xml, File.ReadAllText(file));
            }
            finally
            {
                Environment.SetEnvironmentVariable("debugxml", null);
                Directory.SetCurrentDirectory(oldDirectory);
                Directory.Delete(directory, true);
            }
        }
    }
}
