/*
 * Writes a delivery holding an email instruction and an FTP instruction to XML, then reads it back
 * in order with each subtype restored, and then edits it. A second test covers how email recipient
 * lists are normalized.
 */
using System;
using ReportServerInterop;
using Xunit;

namespace ReportServerInterop.Tests
{
    public class DeliveryTests
    {
        [Fact]
        public void DeliveryRoundTripsEmailAndFtpAndRemovesOne()
        {
            EmailReportDelivery email = new EmailReportDelivery();
            email.From = "reports@example.com";
            // Commas and a space are given here, but semicolons are expected back, so recipients
            // are normalized on the way through.
            email.To = "a@example.com, b@example.com";
            email.Cc = "c@example.com";
            email.Subject = "Weekly sales";
            email.Body = "Attached.";
            FTPReportDelivery ftp = new FTPReportDelivery();
            ftp.TargetLocation = "/reports";
            ftp.Username = "reports";
            ftp.Password = "secret";
            ReportDelivery delivery = new ReportDelivery();
            delivery.AddInstruction(email);
            delivery.AddInstruction(ftp);

            ReportDelivery read = ReportDelivery.ParseFromXml(delivery.ToXml());

            Assert.Equal(2, read.Count);
            EmailReportDelivery readEmail = Assert.IsType<EmailReportDelivery>(read[0]);
            Assert.Equal("reports@example.com", readEmail.From);
            Assert.Equal("a@example.com;b@example.com", readEmail.To);
            Assert.Equal("c@example.com", readEmail.Cc);
            Assert.Equal("Weekly sales", readEmail.Subject);
            Assert.Equal("Attached.", readEmail.Body);
            FTPReportDelivery readFtp = Assert.IsType<FTPReportDelivery>(read[1]);
            Assert.Equal("/reports", readFtp.TargetLocation);
            Assert.Equal("reports", readFtp.Username);
            Assert.Equal("secret", readFtp.Password);

            // Removal takes the instruction object that was read back, and the FTP instance is
            // left as the only entry.
            read.RemoveInstruction(readEmail);
            Assert.Same(readFtp, Assert.Single(read.Instructions));

            // A null Cc is expected to read back as an empty string, not null.
            email.Cc = null;
            Assert.Equal("", Assert.IsType<EmailReportDelivery>(DeliveryInstruction.ParseFromXml(email.ToXml())).Cc);
        }

        [Fact]
        public void CleanJoinsAddressesWithSemicolonsAndDropsEmptyEntries()
        {
            // Commas, semicolons, colons and spaces all act as separators. The empty pieces from
            // ';;', ',,' and the trailing '; ' are dropped, which leaves four addresses joined by
            // ';'.
            Assert.Equal("a@x.com;b@x.com;c@x.com;d@x.com",
                EmailReportDelivery.Clean(",a@x.com;; b@x.com :c@x.com,,d@x.com; "));
        }
    }
}
