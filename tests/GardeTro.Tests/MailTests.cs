/*
 * Tests for Mail's two send methods. Each test sends with a subject made unique by Db.Unique, then
 * looks for that subject among the message files in the new subfolder of the mail folder. The
 * wrong-password test runs the send in a second AppDomain. That domain's configuration file is a
 * copy of this one with the smtpPass value replaced, and data slots pass the subject in and the
 * result out.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Xunit;

namespace GardeTro.Tests
{
    // Runs against the SMTP stand-in that test.sh starts; it writes what it accepts to $GARDETRO_MAILDIR.
    [Collection("Mail")]
    public class MailTests
    {
        /// <summary>
        /// SingleOrDefault gives null when no file holds the subject, which the refused-password
        /// test relies on, and fails if two files do.
        /// </summary>
        static string Delivered(string strSubject)
        {
            string strFolder = Path.Combine(Environment.GetEnvironmentVariable("GARDETRO_MAILDIR"), "new");
            return Directory.GetFiles(strFolder).Select(File.ReadAllText).SingleOrDefault(m => m.Contains(strSubject));
        }

        [Fact]
        public void SendEmailDeliversAnHtmlMessageToItsBccRecipient()
        {
            string strSubject = Db.Unique("Reservation");

            Assert.True(new Mail().SendEmail("<p>Slip 14 is yours</p>", "owner@example.com", strSubject));

            string strMessage = Delivered(strSubject);
            Assert.Contains("Subject: " + strSubject, strMessage);
            // The recipient is checked in the X-RcptTo line that the receiving side records.
            Assert.Contains("X-RcptTo: owner@example.com", strMessage);
            Assert.Contains("text/html", strMessage);
            Assert.Contains("<p>Slip 14 is yours</p>", strMessage);
        }

        [Fact]
        public void SendEmailByGmailDeliversOverStartTlsWithTheCredentials()
        {
            string strSubject = Db.Unique("Confirmation");

            Assert.True(new Mail().SendEmailByGmail("Your slip is ready", "captain@example.com", strSubject));

            string strMessage = Delivered(strSubject);
            Assert.Contains("Subject: " + strSubject, strMessage);
            // Here the address is checked as a To header.
            Assert.Contains("To: captain@example.com", strMessage);
            Assert.Contains("Your slip is ready", strMessage);
        }

        [Fact]
        public void SendEmailByGmailWithAWrongPasswordReturnsFalse()
        {
            string strSubject = Db.Unique("Refused");
            string strConfig = Path.GetTempFileName();
            // Replaces the exact value="..." text of smtpPass, so the other settings stay as they
            // are.
            File.WriteAllText(strConfig, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("value=\"" + ConfigurationManager.AppSettings["smtpPass"] + "\"", "value=\"wrong\""));
            // a site whose web.config holds a wrong password
            AppDomain site = AppDomain.CreateDomain("wrong password", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = strConfig });
            try
            {
                site.SetData("subject", strSubject);
                site.DoCallBack(SendFromSite);
                Assert.False((bool)site.GetData("sent"));
            }
            finally
            {
                // Unloading the domain and deleting the temporary config run even when an
                // assertion fails.
                AppDomain.Unload(site);
                File.Delete(strConfig);
            }
            // A refused login must leave no message with this subject.
            Assert.Null(Delivered(strSubject));
        }

        /// <summary>
        /// Runs inside the second domain, so ConfigurationManager there reads the altered file. The
        /// result goes back through the sent slot as a boxed bool.
        /// </summary>
        static void SendFromSite()
        {
            AppDomain site = AppDomain.CurrentDomain;
            site.SetData("sent", new Mail().SendEmailByGmail("Not sent", "captain@example.com", (string)site.GetData("subject")));
        }
    }
}
