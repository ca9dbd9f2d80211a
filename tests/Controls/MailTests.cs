/*
 * Checks the SMTP mail handler and the mail form against a LocalSmtp sink, running each in its own
 * application domain whose config points at the sink. The static helpers run inside that domain
 * through DoCallBack. They take inputs and pass results back as domain data, because the callback
 * cannot return a value across the boundary. Each test reads that data, unloads the domain, then
 * counts and searches the stored messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls.SMTPMail;
using Xunit;

namespace Tests.Controls
{
    [Collection("WinForms")]
    public class MailTests
    {
        /// <summary>
        /// Reads the sender from the domain data "from", builds a report body, and records the
        /// status of every update event raised during SendEmail as a comma-joined string under
        /// "steps".
        /// </summary>
        private static void SendReport()
        {
            var steps = new List<SendStatusType>();
            var handler = new SMTPEmailHandler();
            var from = (string)AppDomain.CurrentDomain.GetData("from");
            handler.InitialiseErrorMailSend("Bug Report", handler.FormatEmailBody("Tech One", from, "Live data freezes", "Open live data"));
            handler._mailStatusUpdate += (s, e) => steps.Add(e.MailStatus);
            handler.SendEmail();
            AppDomain.CurrentDomain.SetData("steps", string.Join(",", steps));
        }

        private static void SendFromForm()
        {
            using (var form = new SMTPMailForm { EmailSubject = "Support request", EmailBody = "VCI not found" })
            {
                form.Show();
                form.InitialiseForm();
                // Finds each named field anywhere in the form's control tree; the dealer name gets
                // a distinct value so the sent mail can be matched on it.
                foreach (var field in new[] { "txtName", "txtDealerName", "txtAddress1", "txtAddress2", "txtPhoneNo" })
                    form.Controls.Find(field, true)[0].Text = field == "txtDealerName" ? "North Garage" : "x";
                var send = (Button)form.Controls.Find("btnSend", true)[0];
                send.PerformClick();
                // Waits for the send button to come back on, pumping messages so the form can
                // handle its events, for at most 100 rounds of 50 ms, about five seconds.
                for (int i = 0; i < 100 && !send.Enabled; i++) { Application.DoEvents(); Thread.Sleep(50); }
                AppDomain.CurrentDomain.SetData("sendEnabled", send.Enabled);
            }
        }

        [Fact]
        public void HandlerSendsTestMailAndReportInThreeSteps()
        {
            using (var smtp = new LocalSmtp())
            {
                var domain = smtp.ConfiguredDomain("MailHandler");
                domain.SetData("from", "tech@workshop.test");
                domain.DoCallBack(SendReport);
                // The expected steps here are three in order; a missing or extra status makes the
                // joined string differ.
                Assert.Equal("Initialised,Configured,Sent", domain.GetData("steps"));
                // The domain is unloaded before the sink's folder is read; two stored messages are
                // expected, one of them holding the report text.
                AppDomain.Unload(domain);
                Assert.Equal(2, smtp.Mails.Length);
                Assert.Contains(smtp.Mails, m => m.Contains("Live data freezes"));
            }
        }

        [Fact]
        public void EmptySenderAddressFailsAtTheTestMail()
        {
            using (var smtp = new LocalSmtp())
            {
                var domain = smtp.ConfiguredDomain("MailHandlerEmpty");
                domain.SetData("from", "");
                domain.DoCallBack(SendReport);
                // With an empty sender the steps stop at ConfigurationFailed, Sent is never
                // reached, and no message at all reaches the sink.
                Assert.Equal("Initialised,ConfigurationFailed", domain.GetData("steps"));
                AppDomain.Unload(domain);
                Assert.Empty(smtp.Mails);
            }
        }

        [Fact]
        public void MailFormSendsFromTheSupportAddress()
        {
            using (var smtp = new LocalSmtp())
            {
                var domain = smtp.ConfiguredDomain("MailForm");
                domain.DoCallBack(SendFromForm);
                Assert.True((bool)domain.GetData("sendEnabled"));
                AppDomain.Unload(domain);
                Assert.Equal(2, smtp.Mails.Length);
                // The From header carries the support address from the domain's app settings,
                // while the dealer name typed into the form appears in the body.
                Assert.Contains(smtp.Mails, m => m.Contains("North Garage") && m.Contains("From: support@workshop.test"));
            }
        }
    }
}
