/*
 * Collects a dealer's contact details in five text boxes, wraps them with a caller-supplied
 * subject and body into an HTML message, and sends it through an SMTPEmailHandler on a background
 * thread. The constructor loads localized captions before the controls exist and applies them
 * afterwards. TextChanged handlers copy each box into a backing field, and the Send click reads
 * those fields to build the body. Status events from the handler are marshalled onto the UI thread
 * and drawn as three step boxes and two arrows. Both buttons stay disabled from the send until a
 * failure or success status turns them back on.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    /// <summary>
    /// Form used to send emails via the SMTPEmailHandler.
    /// </summary>
    
    public partial class SMTPMailForm : KryptonForm
    {
        /// <summary>
        /// Each member's position is its index into imgListStatus, so clear, tick and cross must
        /// stay in the same order as the images in that list.
        /// </summary>
        private enum StatusImages : byte { boxClear, boxTick, boxCross}
        /// <summary>
        /// Each member's position is its index into imgListArrows, so this order must match that
        /// image list.
        /// </summary>
        private enum ArrowImages : byte { disabled, green, red}

        /// <summary>
        /// Thread used to send the email.
        /// </summary>
        private Thread _sendMailThread;
        /// <summary>
        /// Each field starts out holding its own lookup key. ObtainText replaces it with the
        /// localized string during construction.
        /// </summary>
        private string TXT_EMAIL_TITLE = "TXT_EMAIL_TITLE";
        private string TXT_NAME = "TXT_NAME";
        private string TXT_DEALER_NAME = "TXT_DEALER_NAME";
        private string TXT_ADDRESS1 = "TXT_ADDRESS1";
        private string TXT_ADDRESS2 = "TXT_ADDRESS2";
        private string TXT_PHONE_NO = "TXT_PHONE_NO";
        private string TEXT_YES = string.Empty;
        private string TEXT_NO = string.Empty;
        private string TEXT_CANCEL = string.Empty;
        private string TEXT_OK = string.Empty;
        private string TEXT_ABORT = string.Empty;
        private string TEXT_RETRY = string.Empty;
        private string TEXT_IGNORE = string.Empty;
        /// <summary>
        /// These fields are kept in step with the text boxes by the TextChanged handlers, and
        /// btnSend_Click reads them to build the email body.
        /// </summary>
        private string _txtName;
        private string _txtDealerName;
        private string _txtAddress1;
        private string _txtAddress2;
        private string _txtPhoneNo;

        /// <summary>
        /// The caller sets both before Send is clicked. The body is appended after the contact
        /// lines, and the subject is passed to the handler unchanged.
        /// </summary>
        private string _emailBody;
        private string _emailSubject;
        /// <summary>
        /// Used to handle the sending of emails.
        /// </summary>
        private SMTPEmailHandler _smtpEmailHandler;

        #region Language variable accessors

        /// <summary>
        /// After construction these return localized captions, which are used as the label texts
        /// and as the bold field names in the email body.
        /// </summary>
        public string LangEmailTitle { get { return TXT_EMAIL_TITLE; }  }

        public string LangDealerName { get { return TXT_DEALER_NAME; } }

        public string LangName { get { return TXT_NAME; } }
        
        public string LangAddress1 { get { return TXT_ADDRESS1; } }
        
        public string LangAddress2 { get { return TXT_ADDRESS2; } }
       
        public string LangPhoneNo { get { return TXT_PHONE_NO; } }
        
        #endregion

        #region Access Variables
        /// <summary>
        /// Setting this changes only the backing field, not the text box, so the next edit of the
        /// box overwrites it.
        /// </summary>
        public string TxtName
        {
            get { return _txtName; }
            set { _txtName = value; }
        }
        
        public string TxtDealerName
        {
            get { return _txtDealerName; }
            set { _txtDealerName = value; }
        }

        public string TxtAddress1
        {
            get { return _txtAddress1; }
            set { _txtAddress1 = value; }
        }

        public string TxtAddress2
        {
            get { return _txtAddress2; }
            set { _txtAddress2 = value; }
        }

        public string TxtPhoneNo
        {
            get { return _txtPhoneNo; }
            set { _txtPhoneNo = value; }
        }
        
        public string EmailBody
        {
            get { return _emailBody; }
            set { _emailBody = value; }
        }

        public string EmailSubject
        {
            get { return _emailSubject; }
            set
            {
                _emailSubject = value;
            }
        }
        #endregion
        public SMTPMailForm()
        {
            // ObtainText only fills string fields, but UpdateText writes to labels that exist only
            // once InitializeComponent has run, so it must come last.
            ObtainText();
            InitializeComponent();
            UpdateText();            
        }

        /// <summary>
        /// Call this to initialise form.
        /// </summary>
        public void InitialiseForm()
        {
            // Clearing a box that held text raises its TextChanged event, so the matching backing
            // field is emptied as well.
            txtName.Text = "";
            txtDealerName.Text = "";
            txtAddress1.Text = "";
            txtPhoneNo.Text = "";
            txtAddress2.Text = "";
            // Unlike ResetForm, this leaves the buttons' enabled state as it is.
            lblBoxInitialised.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblBoxConfigured.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblBoxMailSent.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblArrow1.Image = imgListArrows.Images[(byte)ArrowImages.disabled];
            lblArrow2.Image = imgListArrows.Images[(byte)ArrowImages.disabled];
        }
        /// <summary>
        /// Call this when exitign form.
        /// </summary>
        public void ResetForm()
        {             
            lblBoxInitialised.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblBoxConfigured.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblBoxMailSent.Image = imgListStatus.Images[(byte)StatusImages.boxClear];
            lblArrow1.Image = imgListArrows.Images[(byte)ArrowImages.disabled];
            lblArrow2.Image = imgListArrows.Images[(byte)ArrowImages.disabled];
            // Both buttons are enabled here, so callers that need them off during a send must
            // disable them afterwards.
            btnSend.Enabled = true;
            btnCancel.Enabled = true;            
        }

        public bool ValidateTextBoxes()
        {
            bool result = true;
            // Errors from an earlier attempt are cleared first, so boxes that are now filled lose
            // their marker. Every box is checked without an early return, so all empty boxes are
            // flagged in one pass. A box holding only spaces counts as filled.
            txtBoxError.Clear();
            if (txtDealerName.Text == "")
            {
                txtBoxError.SetError(txtDealerName, "Invalid");
                result = false;
            }
            if (txtName.Text == "")
            {
                txtBoxError.SetError(txtName, "Invalid");
                result = false;
            }
            if (txtAddress1.Text == "")
            {
                txtBoxError.SetError(txtAddress1, "Invalid");
                result = false;
            }
            if (txtAddress2.Text == "")
            {
                txtBoxError.SetError(txtAddress2, "Invalid");
                result = false;
            }
            if (txtPhoneNo.Text == "")
            {
                txtBoxError.SetError(txtPhoneNo, "Invalid");
                result = false;
            }
            return result;
        }

        private void ObtainText()
        {
            // Each lookup replaces the key held in the field with the text returned by the
            // language manager.
            TXT_EMAIL_TITLE = LanguageManager.Instance.GetString("TXT_EMAIL_TITLE");
            TXT_NAME = LanguageManager.Instance.GetString("TXT_NAME");
            TXT_DEALER_NAME = LanguageManager.Instance.GetString("TXT_DEALER_NAME");
            TXT_ADDRESS1 = LanguageManager.Instance.GetString("TXT_ADDRESS1");
            TXT_ADDRESS2 = LanguageManager.Instance.GetString("TXT_ADDRESS2");
            TXT_PHONE_NO = LanguageManager.Instance.GetString("TXT_PHONE_NO");
        }

        /// <summary>
        /// Updates all visible text.
        /// </summary>
        private void UpdateText()
        {
            // The status captions and the Mail Sent caption are not set here and keep their
            // designer text.
            lblTitle.Text = TXT_EMAIL_TITLE;
            lblName.Text = TXT_NAME;
            lblDealerName.Text = TXT_DEALER_NAME;
            lblAddress1.Text = TXT_ADDRESS1;
            lblPhoneNo.Text = TXT_PHONE_NO;
            lblAddress2.Text = TXT_ADDRESS2;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Nothing is reset or sent while any box is empty.
            if (!ValidateTextBoxes())
                return;
            // ResetForm clears the images left by a previous attempt but also enables the buttons.
            // They are disabled right after, which stops a second send from starting and Cancel
            // from closing the form while the thread runs.
            ResetForm();
            btnSend.Enabled = false;
            btnCancel.Enabled = false;  
            // For dealer "A" and name "B", the body begins "<HTML><BODY><BR><B>{dealer caption}:
            // </B>A<BR><B>{name caption}: </B>B". It then continues with the other fields, two
            // extra breaks and the caller's body.
            string body = "<HTML><BODY>";  
            body += "<BR><B>" + LangDealerName + ": </B>" + TxtDealerName;
            body += "<BR><B>" + LangName + ": </B>" + TxtName;
            body += "<BR><B>" + LangAddress1 + " 1: </B>" + TxtAddress1;
            body += "<BR><B>" + LangAddress2 + ": </B>" + TxtAddress2;
            body += "<BR><B>" + LangPhoneNo + ": </B>" + TxtPhoneNo;           
            body += "<BR>";
            body += "<BR><BR>" + _emailBody;
            body += "<BR></BODY></HTML>";
  
            // A new handler is created on each click. The status handler is attached before
            // sending begins, so the form sees every status this handler raises.
            _smtpEmailHandler = new SMTPEmailHandler();
            _smtpEmailHandler._mailStatusUpdate += new EventHandler<SMTPStatusEventArgs>(_smtpEmailHandler__mailStatusUpdate);            
            _smtpEmailHandler.InitialiseErrorMailSend(_emailSubject,body);
            // SendEmail runs off the UI thread so the form keeps painting. Because of this, its
            // status events arrive on the worker thread.
            _sendMailThread = new Thread(_smtpEmailHandler.SendEmail);
            _sendMailThread.Start();
        }

        private void _smtpEmailHandler__mailStatusUpdate(object sender, SMTPStatusEventArgs e)
        {
            // Invoke blocks the worker until this same method has run again on the UI thread. The
            // return then stops a second pass on the worker, where touching the controls is not
            // allowed.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<SMTPStatusEventArgs>(_smtpEmailHandler__mailStatusUpdate), new object[] { sender, e });
                return;
            }
            // Each status sets all five indicators at once. For example, Configured gives a tick
            // on the first two boxes, a clear third box, a green first arrow and a disabled second
            // arrow. Only the failure states and Sent turn the buttons back on. Idle, Initialised
            // and Configured leave them disabled.
            switch (e.MailStatus)
            {
                case SendStatusType.Idle:
                    SetupStatus(StatusImages.boxClear,StatusImages.boxClear,StatusImages.boxClear,ArrowImages.disabled,ArrowImages.disabled);
                    break;
                case SendStatusType.InitialiseFailed:
                    SetupStatus(StatusImages.boxCross, StatusImages.boxClear, StatusImages.boxClear, ArrowImages.disabled, ArrowImages.disabled);
                    btnSend.Enabled = true;
                    btnCancel.Enabled = true;
                    break;
                case SendStatusType.Initialised:
                    SetupStatus(StatusImages.boxTick, StatusImages.boxClear, StatusImages.boxClear, ArrowImages.disabled, ArrowImages.disabled);
                    break;
                case SendStatusType.ConfigurationFailed:
                    // A configuration failure marks the second step crossed and the first arrow
                    // red; ResetForm runs first so the buttons are enabled again and this state
                    // stays visible.
                    ResetForm();
                    SetupStatus(StatusImages.boxTick,StatusImages.boxCross,StatusImages.boxClear, ArrowImages.red, ArrowImages.disabled);
                    break;
                case SendStatusType.Configured:
                    SetupStatus(StatusImages.boxTick, StatusImages.boxTick, StatusImages.boxClear, ArrowImages.green, ArrowImages.disabled);
                    break;
                case SendStatusType.SendingFailed:
                    // ResetForm runs before the images are set, so the failure stays visible
                    // alongside the enabled buttons.
                    ResetForm();
                    SetupStatus(StatusImages.boxTick, StatusImages.boxTick, StatusImages.boxCross, ArrowImages.green, ArrowImages.red);
                    btnSend.Enabled = true;
                    btnCancel.Enabled = true;  
                    break;
                case SendStatusType.Sent:
                    SetupStatus(StatusImages.boxTick, StatusImages.boxTick, StatusImages.boxTick, ArrowImages.green, ArrowImages.green);
                    btnSend.Enabled = true;
                    btnCancel.Enabled = true;  
                    break;
                default:
                    break;
            }

        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Each handler here copies its box into the backing field that btnSend_Click later
            // reads.
            _txtName = txtName.Text;
        }

        private void txtDealerName_TextChanged(object sender, EventArgs e)
        {
            _txtDealerName = txtDealerName.Text;
        }

        private void txtAddress1_TextChanged(object sender, EventArgs e)
        {
            _txtAddress1 = txtAddress1.Text;
        }

        private void txtAddress2_TextChanged(object sender, EventArgs e)
        {
            _txtAddress2 = txtAddress2.Text;
        }

        private void txtPhoneNo_TextChanged(object sender, EventArgs e)
        {
            _txtPhoneNo = txtPhoneNo.Text;
        }

        private void SetupStatus(StatusImages initialised,StatusImages configured,StatusImages sent,
                                    ArrowImages arrow1, ArrowImages arrow2)
        {
            // Each enum value is cast to byte and used directly as the image index, so an enum
            // member without a matching image would fail here.
            lblBoxInitialised.Image = imgListStatus.Images[(byte)initialised];
            lblBoxConfigured.Image = imgListStatus.Images[(byte)configured];
            lblBoxMailSent.Image = imgListStatus.Images[(byte)sent];
            lblArrow1.Image = imgListArrows.Images[(byte)arrow1];
            lblArrow2.Image = imgListArrows.Images[(byte)arrow2];
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The form has no control box, so this button is its own way to close. It is disabled
            // while a send is running.
            Close();
        }

        private void SMTPMailForm_Load(object sender, EventArgs e)
        {
        }
    }
}
