/*
 * Loads a report request from the XML file named by the first argument. It then prints the
 * request's name, its schedule's frequency name and each delivery instruction's type, and finally
 * prints the request serialized back to XML. It returns exit code 1 when no argument is given and
 * 0 otherwise.
 */
using System;
using System.IO;
using ReportServerInterop;

namespace Example
{
    /// <summary>
    /// Reads a reportRequest XML file, prints a summary of it and writes it back as XML.
    /// </summary>
    public class Program
    {
        public static int Main(String[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: Example <reportRequest.xml>");
                return 1;
            }
            ReportRequest request = ReportRequest.ParseFromXml(File.ReadAllText(args[0]));
            Console.WriteLine("Request: " + request.Name);
            // Parsing rejects a request without a schedule, as the request tests expect, so
            // Schedule is set here.
            Console.WriteLine("Frequency: " + ReportSchedule.GetNameForFrequency(request.Schedule.Frequency));
            // Delivery stays null when the schedule is Now and the XML has no delivery element.
            if (request.Delivery != null)
            {
                foreach (DeliveryInstruction instruction in request.Delivery)
                {
                    Console.WriteLine("Delivery: " + instruction.DeliveryType);
                }
            }
            Console.WriteLine(request.ToXml());
            return 0;
        }
    }
}
