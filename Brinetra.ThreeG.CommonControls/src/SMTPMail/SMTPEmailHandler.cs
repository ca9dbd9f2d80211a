/*
 * Mails a support message to a support address and reports progress through the _mailStatusUpdate
 * event. A caller stores the subject and body with InitialiseErrorMailSend, optionally building
 * the body with FormatEmailBody, which also records the sender. SendEmail then reloads the server
 * settings from the application configuration, proves the server by sending a test message, and
 * finally sends the stored message, raising a status after each stage. The private send helpers
 * catch every failure and return false instead of throwing. A second send path, with an
 * attachment, takes all its addresses and credentials from SMTPRegistry instead of these fields.
 */
using System;
using System.Configuration;
using System.Net.Mail;

namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    /// <summary>
    /// Sends support and error reports as HTML mail. Plain sends use the app configuration;
    /// attachment sends use SMTPRegistry. The sender is the address given to FormatEmailBody, or
    /// the support address when none was given.
    /// </summary>
    public class SMTPEmailHandler
    {
        // local flags
        protected SendStatusType _sendStatus;

        // SMTP settings
        protected string _smtpServer;
        /// <summary>
        /// SendEmail overwrites these fields through ResolveSMTPSettings, so values assigned
        /// through the properties beforehand are replaced.
        /// </summary>
        protected string _smtpUserName;
        protected string _smtpPassword;
        protected string _supportEmailAddress;

        // mail contents
        private string _subject;
        private string _emailBody;
        private string _formattedMailBody;
        /// <summary>
        /// Stays null until FormatEmailBody sets it. SendMessage then falls back to the support
        /// address as the sender.
        /// </summary>
        private string _emailFrom;

        private SMTPMailForm _mailForm;

        /// <summary>
        /// Subscribers receive one SMTPStatusEventArgs per stage, for example Initialised,
        /// Configured, then Sent.
        /// </summary>
        public event EventHandler<SMTPStatusEventArgs> _mailStatusUpdate;

        // properties
        public SendStatusType SendStatus
        {
            get { return _sendStatus; }
            set { _sendStatus = value; }
        }

        public String SMTPServer
        {
            get { return _smtpServer; }
            set { _smtpServer = value; }
        }

        public String SMTPUserName
        {
            get { return _smtpUserName; }
            set { _smtpUserName = value; }
        }

        public String SMTPPassword
        {
            get { return _smtpPassword; }
            set { _smtpPassword = value; }
        }

        public String SupportEmailAddress
        {
            get { return _supportEmailAddress; }
            set { _supportEmailAddress = value; }
        }

        public String Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public String EmailBody
        {
            get { return _emailBody; }
            set { _emailBody = value; }
        }

        public String FormattedMailbody
        {
            get { return _formattedMailBody; }
            set { _formattedMailBody = value; }
        }

        /// <summary>
        /// When there are no subscribers the status is dropped. The SendStatus property is not
        /// updated here.
        /// </summary>
        private void SendSMTPStatus(SendStatusType status)
        {
            if (_mailStatusUpdate != null)
            {
                SMTPStatusEventArgs args = new SMTPStatusEventArgs();
                args.MailStatus = status;
                _mailStatusUpdate(this, args);
            }
        }

        /// <summary>
        /// Stores a body that is already formatted. This overload leaves the sender address alone:
        /// it is the last FormatEmailBody address, or else the support address.
        /// </summary>
        public void InitialiseErrorMailSend(String subject, String formattedMailBody)
        {
            this._subject = subject;
            this._formattedMailBody = formattedMailBody;
        }


        public void InitialiseErrorMailSend(SMTPMailForm mailForm, String subject, String emailBody)
        {
            this._mailForm = mailForm;
            this._subject = subject;
            this._emailBody = emailBody;
        }


        /// <summary>
        /// Example: ("A", "B", "C", "D") yields
        /// "&lt;HTML&gt;&lt;BODY&gt;&lt;BR&gt;&lt;B&gt;#Contact Name:
        /// &lt;/B&gt;A&lt;BR&gt;&lt;B&gt;#Email Address:
        /// &lt;/B&gt;B&lt;BR&gt;&lt;BR&gt;&lt;BR&gt;&lt;B&gt;#Description&lt;/B&gt;&lt;BR&gt;C&lt;BR&gt;&lt;BR&gt;&lt;B&gt;Steps&lt;/B&gt;&lt;BR&gt;D&lt;BR&gt;&lt;/BODY&gt;&lt;/HTML&gt;".
        /// </summary>
        public String FormatEmailBody
            (String contactName, 
             String emailAdd, 
             String description, 
             String steps)
        {
            // Setting the sender here affects every later send from this handler, including the
            // test message.
            _emailFrom = emailAdd;

            String formattedString = "<HTML><BODY>";
            //Name
            formattedString += "<BR><B>#Contact Name: </B>" 
                + contactName;
            //Email Address
            formattedString += "<BR><B>#Email Address: </B>" 
                + emailAdd;
            //New Line
            formattedString += "<BR>";
            //Description
            formattedString += 
                "<BR><BR><B>#Description</B><BR>" + 
                    description + 
                    "<BR><BR><B>Steps</B><BR>" + 
                    steps;
            //New Line
            formattedString += "<BR></BODY></HTML>";

            return formattedString;
        }


        /// <summary>
        /// Each stage returns early on failure. For example, a failed test send reports
        /// Initialised, then ConfigurationFailed, and the stored message is never sent.
        /// </summary>
        public void SendEmail()
        {
            // load settings
            if (!ResolveSMTPSettings())
            {
                SendSMTPStatus(SendStatusType.InitialiseFailed);
                return;
            }

            SendSMTPStatus(SendStatusType.Initialised);

            // check server
            if (!ConfigureSmtpServer())
            {
                SendSMTPStatus(SendStatusType.ConfigurationFailed);
                return;
            }

            SendSMTPStatus(SendStatusType.Configured);

            // send support email
            SendErrorMessage();
        }


        /// <summary>
        /// The check delivers a real test email to the support address, so a true result means one
        /// extra message was sent.
        /// </summary>
        public bool ConfigureSmtpServer()
        {
            if (SendSmtpTestMessage())
                return true;

            return false;
        }


        protected bool ResolveSMTPSettings()
        {
            // AppSettings yields null for a missing key rather than failing, so this returns true
            // even when a setting is absent. Only errors from reading the configuration reach the
            // catch.
            try
            {
                _smtpServer = 
                    ConfigurationManager.AppSettings["SmtpServer"];
                _smtpUserName = 
                    ConfigurationManager.AppSettings["SMTPUserName"];
                _smtpPassword = 
                    ConfigurationManager.AppSettings["SMTPPassword"];
                _supportEmailAddress = 
                    ConfigurationManager.AppSettings["SupportEmailAddress"];
            }
            catch
            {
                return false;
            }

            return true;
        }


        private bool SendSmtpTestMessage()
        {
            string subject = "SMTP Test Email...";

            string message = "<HTML><BODY>";
            message += "<B>Smtp Server: </B>" + _smtpServer;
            message += "</BODY></HTML>";

            return SendMessage(subject, message);
        }


        public void SendErrorMessage()
        {
            // Sends the stored subject and _formattedMailBody to the support address.
            if (SendMessage(_subject, _formattedMailBody))
                SendSMTPStatus(SendStatusType.Sent);
            else
                SendSMTPStatus(SendStatusType.SendingFailed);
        }

        /// <summary>
        /// Uses the three-argument SendMessage, which takes its server, addresses and credentials
        /// from SMTPRegistry.
        /// </summary>
        private bool SendMessageWithAttachement(
            string _subject, string _formattedMailBody, string filePath)
        {
            return SendMessage(_subject, _formattedMailBody, filePath);
        }

        private bool SendMessage(string subject, string message)
        {
            bool success = true;

            try
            {
                MailMessage emailMessage = new MailMessage();

                // MailAddress throws on a null, empty or malformed address. The catch below turns
                // that into a false result.
                emailMessage.From = new MailAddress(_emailFrom ?? _supportEmailAddress);
                emailMessage.To.Add(new MailAddress(_supportEmailAddress));
                emailMessage.Subject = subject;
                emailMessage.IsBodyHtml = true;
                emailMessage.Body = message;

                SmtpClient smtpClient = new SmtpClient(_smtpServer);

                // A missing SMTPUserName setting leaves null here, and the resulting exception is
                // caught below, so the send returns false. An empty name selects the default
                // credentials instead.
                if (_smtpUserName.Length > 0)
                {
                    smtpClient.UseDefaultCredentials = false;
                    smtpClient.Credentials = new System.Net.NetworkCredential(_smtpUserName, _smtpPassword);
                }
                else
                {
                    smtpClient.UseDefaultCredentials = true;
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                }

                smtpClient.Send(emailMessage);
            }
            catch
            {
                success = false;
            }

            return success;
        }

        private bool SendMessage(string subject, string message, string path)
        {
            bool success = true;

            try
            {
                MailMessage emailMessage = new MailMessage();

                emailMessage.From = new MailAddress(SMTPRegistry.SmtpEmailFrom);
                emailMessage.To.Add(new MailAddress(SMTPRegistry.SmtpEmailTo));
                emailMessage.Subject = subject;
                emailMessage.IsBodyHtml = true;
                emailMessage.Body = message;

                // A missing file returns false before any connection is made.
                if (System.IO.File.Exists(path))
                {
                    emailMessage.Attachments.Add(new Attachment(path));
                }
                else
                {
                    return false;
                }

                SmtpClient smtpClient = new SmtpClient(SMTPRegistry.SmtpServer);


                // The registry getters return an empty string when a value is missing, so an unset
                // user name selects the default credentials.
                if (SMTPRegistry.SmtpUsername.Length > 0)
                {
                    smtpClient.UseDefaultCredentials = false;
                    smtpClient.Credentials = new System.Net.NetworkCredential(SMTPRegistry.SmtpUsername, SMTPRegistry.SmtpPassword);
                }
                else
                {
                    smtpClient.UseDefaultCredentials = true;
                }

                smtpClient.Send(emailMessage);
            }
            catch
            {
                success = false;
            }

            return success;
        }
    }
    
}
