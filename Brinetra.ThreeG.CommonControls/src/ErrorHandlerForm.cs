/*
 * Modal error dialog that shows an Error's description and number, loads a matching local HTML
 * help page into an embedded browser, and offers Stop, Retry and Save buttons. The two-argument
 * constructor fixes the order of work: designer layout, then buttons and colours, then the stored
 * path and error, which the description, number and help-page steps read, and last the localised
 * captions over the placeholder texts. Stop and Retry close the dialog by setting DialogResult to
 * Abort or Retry, while Save writes an encrypted XML report and leaves the dialog open. Most steps
 * are protected virtual, so a subclass can change the buttons, colours, help display, report or
 * message boxes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ComponentFactory.Krypton.Toolkit;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Encryption;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// Summary description for ErrorHandlerForm.
    /// </summary>
    public class ErrorHandlerForm : KryptonForm
    {
        #region errors
        /// <summary>
        /// Errors Group for error handler
        /// </summary>
        protected enum ErrorHandler
        {
            Unset           = 4407,
            ApplicationError = 4408,
            Protocol_Error  = 4409,
            Device_Error    = 4411,
        }
        #endregion
        #region UI controls
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected System.ComponentModel.Container components = null;

        /// <summary>
        /// Current error that is being display by this form
        /// </summary>
        protected Error currentError;

        /// <summary>
        /// Browser showing the error help file
        /// </summary>
        protected WebBrowser errorFileBrowser;

        /// <summary>
        /// btn stop
        /// </summary>
        protected KryptonButton btnStop;
        /// <summary>
        /// btn retry
        /// </summary>
        protected KryptonButton btnRetry;
        /// <summary>
        /// btn save report
        /// </summary>
        protected KryptonButton btnSaveReport;
        /// <summary>
        /// Toolbar at the bottom of the error window, holds the buttons for actions
        /// </summary>
        protected Panel pnlToolbar;
        /// <summary>
        /// Panel for the Web page
        /// </summary>
        protected Panel pnlWebPage;
        /// <summary>
        /// Background for the form
        /// </summary>
        protected Panel pnlBackground;
        /// <summary>
        /// Seperator that goes around the top
        /// </summary>
        protected Panel pnlHeaderSeperator;
        /// <summary>
        /// Seperator that seperates the footer and the rest of the UI
        /// </summary>
        protected Panel pnlSeperatorFooter;
        /// <summary>
        /// seperator between toolbar and background
        /// </summary>
        protected Panel pnlToolbarSeperator;
        /// <summary>
        /// Show but does not allow editing of Error Number
        /// </summary>
        protected Label lblErrorType;
        /// <summary>
        /// displays 'error type'
        /// </summary>
        protected Label lblErrorTypeLabel;
        /// <summary>
        /// Shows the error description
        /// </summary>
        protected Label lblErrorDescription;
        /// <summary>
        /// displays 'error description'
        /// </summary>
        protected Label lblErrorDescriptionLabel;
        /// <summary>
        /// Main layout of the screen
        /// </summary>
        protected TableLayoutPanel layoutMain;
        /// <summary>
        /// Button layout setup
        /// </summary>
        protected TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Save file dialog box
        /// </summary>
        protected SaveFileDialog saveFileDialog;
        #endregion

        #region protected member variables
        /// <summary>
        /// Location of the error files to display for specific errors
        /// </summary>
        protected string _errorPath = string.Empty;

        /// <summary>
        /// Bits of an error number that hold its error group
        /// </summary>
        private const long ErrorGroupMask = 0xFF0000000L;

        /// <summary>
        /// Error group of communications errors
        /// </summary>
        private const long CommunicationsErrorGroup = 0x10000000L;
        #endregion

        #region constructors/destructors
        /// <summary>
        /// Essential empty constructor - do not remove
        /// </summary>
        public ErrorHandlerForm()
        {
            // Only the designer layout is built here: no buttons are created, currentError and
            // _errorPath stay unset and no help page is loaded.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor taking the error and the location of the error files
        /// </summary>
        /// <param name="error">Error displayed by this form</param>
        /// <param name="errorPath">Place where the error files will reside</param>
        public ErrorHandlerForm(Error error, string errorPath)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // custom controls code
            CreatePanelButtons();
            // Colours are applied after the buttons exist and before any error text; this step
            // only touches panels and the form border.
            SetControlLookFeel();
            // The path and error must be stored before the calls below, which read these fields;
            // only ExtraData and the help lookup read the error argument directly.
            _errorPath = errorPath;
            currentError = error;
            SetErrorDescriptionOnControl(error);
            SetErrorNumberOnControl();
            // The page is chosen from the error number's group bits and is only displayed later if
            // the file exists on disk.
            Uri errorPage = ResolveErrorFile(error);

            InitialiseForm(errorPage);
            // Runs last because it writes captions onto the buttons made by CreatePanelButtons and
            // replaces the '#' placeholder texts of the two caption labels.
            UpdateUIText();

        }
        #endregion

        #region protected methods
        /// <summary>
        /// This will set up all the UI details
        /// </summary>
        private void InitializeComponent()
        {
            this.lblErrorDescriptionLabel = new System.Windows.Forms.Label();
            this.lblErrorTypeLabel = new System.Windows.Forms.Label();
            this.pnlBackground = new System.Windows.Forms.Panel();
            this.layoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblErrorType = new System.Windows.Forms.Label();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHeaderSeperator = new System.Windows.Forms.Panel();
            this.pnlWebPage = new System.Windows.Forms.Panel();
            this.errorFileBrowser = new System.Windows.Forms.WebBrowser();
            this.pnlSeperatorFooter = new System.Windows.Forms.Panel();
            this.lblErrorDescription = new System.Windows.Forms.Label();
            this.pnlToolbarSeperator = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pnlBackground.SuspendLayout();
            this.layoutMain.SuspendLayout();
            this.pnlToolbar.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlWebPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblErrorDescriptionLabel
            // 
            this.lblErrorDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorDescriptionLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorDescriptionLabel.Location = new System.Drawing.Point(3, 0);
            this.lblErrorDescriptionLabel.Name = "lblErrorDescriptionLabel";
            this.lblErrorDescriptionLabel.Size = new System.Drawing.Size(194, 50);
            this.lblErrorDescriptionLabel.TabIndex = 1;
            this.lblErrorDescriptionLabel.Text = "#Error description :";
            this.lblErrorDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblErrorTypeLabel
            // 
            this.lblErrorTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorTypeLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorTypeLabel.Location = new System.Drawing.Point(3, 50);
            this.lblErrorTypeLabel.Name = "lblErrorTypeLabel";
            this.lblErrorTypeLabel.Size = new System.Drawing.Size(194, 50);
            this.lblErrorTypeLabel.TabIndex = 8;
            this.lblErrorTypeLabel.Text = "#Error Type :";
            this.lblErrorTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlBackground
            // 
            this.pnlBackground.Controls.Add(this.layoutMain);
            this.pnlBackground.Controls.Add(this.pnlToolbarSeperator);
            this.pnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new System.Drawing.Size(779, 519);
            this.pnlBackground.Location = new System.Drawing.Point(0, 0);
            this.pnlBackground.TabIndex = 9;
            // 
            // layoutMain
            // 
            this.layoutMain.BackColor = System.Drawing.Color.White;
            this.layoutMain.ColumnCount = 2;
            this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutMain.Controls.Add(this.lblErrorType, 1, 1);
            this.layoutMain.Controls.Add(this.lblErrorDescriptionLabel, 0, 0);
            this.layoutMain.Controls.Add(this.pnlToolbar, 0, 5);
            this.layoutMain.Controls.Add(this.lblErrorTypeLabel, 0, 1);
            this.layoutMain.Controls.Add(this.pnlHeaderSeperator, 0, 2);
            this.layoutMain.Controls.Add(this.pnlWebPage, 0, 3);
            this.layoutMain.Controls.Add(this.pnlSeperatorFooter, 0, 4);
            this.layoutMain.Controls.Add(this.lblErrorDescription, 1, 0);
            this.layoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutMain.Location = new System.Drawing.Point(10, 10);
            this.layoutMain.Name = "layoutMain";
            this.layoutMain.RowCount = 6;
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.layoutMain.Size = new System.Drawing.Size(759, 498);
            this.layoutMain.TabIndex = 13;
            // 
            // lblErrorType
            // 
            this.lblErrorType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorType.Location = new System.Drawing.Point(203, 50);
            this.lblErrorType.Name = "lblErrorType";
            this.lblErrorType.Size = new System.Drawing.Size(553, 50);
            this.lblErrorType.TabIndex = 15;
            this.lblErrorType.Text = "#Error Type";
            this.lblErrorType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.BackColor = System.Drawing.Color.White;
            this.layoutMain.SetColumnSpan(this.pnlToolbar, 2);
            this.pnlToolbar.Controls.Add(this.tableLayoutPanel1);
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlToolbar.Location = new System.Drawing.Point(3, 431);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(753, 64);
            this.pnlToolbar.TabIndex = 11;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(753, 64);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // pnlHeaderSeperator
            // 
            this.layoutMain.SetColumnSpan(this.pnlHeaderSeperator, 2);
            this.pnlHeaderSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeaderSeperator.Location = new System.Drawing.Point(0, 100);
            this.pnlHeaderSeperator.Name = "pnlHeaderSeperator";
            this.pnlHeaderSeperator.Size = new System.Drawing.Size(759, 4);
            this.pnlHeaderSeperator.TabIndex = 9;
            // 
            // pnlWebPage
            // 
            this.pnlWebPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.layoutMain.SetColumnSpan(this.pnlWebPage, 2);
            this.pnlWebPage.Controls.Add(this.errorFileBrowser);
            this.pnlWebPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWebPage.Location = new System.Drawing.Point(0, 104);
            this.pnlWebPage.Margin = new System.Windows.Forms.Padding(0);
            this.pnlWebPage.Name = "pnlWebPage";
            this.pnlWebPage.Size = new System.Drawing.Size(759, 320);
            this.pnlWebPage.TabIndex = 12;
            // 
            // errorFileBrowser
            // 
            this.errorFileBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorFileBrowser.Location = new System.Drawing.Point(0, 0);
            this.errorFileBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.errorFileBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.errorFileBrowser.Name = "errorFileBrowser";
            this.errorFileBrowser.ScriptErrorsSuppressed = true;
            this.errorFileBrowser.Size = new System.Drawing.Size(755, 316);
            this.errorFileBrowser.TabIndex = 12;            
            // 
            // pnlSeperatorFooter
            // 
            this.layoutMain.SetColumnSpan(this.pnlSeperatorFooter, 2);
            this.pnlSeperatorFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSeperatorFooter.Location = new System.Drawing.Point(0, 424);
            this.pnlSeperatorFooter.Name = "pnlSeperatorFooter";
            this.pnlSeperatorFooter.Size = new System.Drawing.Size(759, 4);
            this.pnlSeperatorFooter.TabIndex = 13;
            // 
            // lblErrorDescription
            // 
            this.lblErrorDescription.AutoSize = true;
            this.lblErrorDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorDescription.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.lblErrorDescription.Location = new System.Drawing.Point(203, 0);
            this.lblErrorDescription.Name = "lblErrorDescription";
            this.lblErrorDescription.Size = new System.Drawing.Size(553, 50);
            this.lblErrorDescription.TabIndex = 14;
            this.lblErrorDescription.Text = "# Error Description";
            this.lblErrorDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlToolbarSeperator
            // 
            this.pnlToolbarSeperator.BackColor = System.Drawing.Color.Black;
            this.pnlToolbarSeperator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlToolbarSeperator.Location = new System.Drawing.Point(10, 508);
            this.pnlToolbarSeperator.Name = "pnlToolbarSeperator";
            this.pnlToolbarSeperator.Size = new System.Drawing.Size(759, 1);
            this.pnlToolbarSeperator.TabIndex = 10;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "ErrorReport.xml";
            this.saveFileDialog.Filter = "XML File|*.xml";
            // 
            // ErrorHandlerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(779, 519);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBackground);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorHandlerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " ";
            this.TopMost = true;
            this.pnlBackground.ResumeLayout(false);
            this.layoutMain.ResumeLayout(false);
            this.layoutMain.PerformLayout();
            this.pnlToolbar.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlWebPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// sets the error number on the title
        /// </summary>
        private void SetErrorNumberOnControl()
        {
            // Unset gets a localised notice instead of its enum name.
            if(currentError.ErrorNumber == ErrorNumberType.Unset)
            {
                lblErrorType.Text = LanguageManager.Instance.GetString("TEXT_NO_ERROR_NUMBER_SET");
            }
            else
            {
                // Enum ToString gives the member name, or the plain number when the value has no
                // named member.
                lblErrorType.Text = currentError.ErrorNumber.ToString();
            }
        }

        /// <summary>
        /// Sets the error description text
        /// </summary>
        /// <param name="error"></param>
        private void SetErrorDescriptionOnControl(Error error)
        {
            // A description takes priority over the exception message. For example, a null
            // description, exception message "Timeout" and ExtraData "port 3" give "Timeout", a
            // line break, then "port 3". With both description and exception null the string stays
            // empty, so only any extra data shows, after a leading line break.
            string errorString = string.Empty;
            if(currentError.ErrorDescription == null)
            {
                if(currentError.Exception != null)
                {
                    if(string.IsNullOrEmpty(currentError.Exception.Message))
                    {
                        errorString = LanguageManager.Instance.GetString("TEXT_NO_ERROR_DESCRIPTION_SET");
                    }
                    else
                    {
                        errorString = currentError.Exception.Message;
                    }
                }
            }
            else
            {
                // An empty description is replaced by the localised notice, whereas a null one
                // falls back to the exception message above.
                if(currentError.ErrorDescription == string.Empty)
                {
                    errorString = LanguageManager.Instance.GetString("TEXT_NO_ERROR_DESCRIPTION_SET");
                }
                else
                {
                    errorString = currentError.ErrorDescription;
                }
            }

            // Extra data is appended on its own line to whichever text was chosen, including the
            // localised notices.
            if(!string.IsNullOrEmpty(error.ExtraData))
            {
                errorString += string.Format("\n{0}", error.ExtraData);
            }

            lblErrorDescription.Text = errorString;
        }

        /// <summary>
        /// dispose of the component stuff
        /// </summary>
        /// <param name="disposing">dispose or not</param>
        protected override void Dispose( bool disposing )
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finaliser; the base form then releases its child controls.
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// sets up the form, including the help file.
        /// </summary>
        /// <param name="errorPage">Page that has been resolved</param>
        protected void InitialiseForm(Uri errorPage)
        {
            // Only loads the help page; a subclass can override ShowHelpFile to change how it is
            // shown.
            ShowHelpFile(errorPage);
        }

        /// <summary>
        /// Looks up what file to display depending on the error, if error matches group then appends the file with the HTML file. If no match found
        /// then will display a generic error file.
        /// </summary>
        /// <param name="error">Error object</param>
        /// <returns>Uri of the file matching the specified error</returns>
        protected Uri ResolveErrorFile(Error error)
        {
            Uri errorFile;
            try
            {
                // Keeps only the group bits of the error number. For example 0x10000005 gives
                // 0x10000000, the communications group, while 0x20000005 gives 0x20000000, which
                // leads to the unknown-error page.
                long errorGroup = (long)error.ErrorNumber & ErrorGroupMask;

                if (errorGroup != 0 && errorGroup == CommunicationsErrorGroup)
                {
                    // _errorPath is joined with no separator added, so it must end in one and form
                    // an absolute path; for example C:\Errors\ gives
                    // C:\Errors\CommsErrorGeneral.html. The Uri constructor throws on a relative
                    // string.
                    errorFile = new Uri( string.Format( @"{0}CommsErrorGeneral.html", _errorPath));
                }
                else
                {
                    errorFile = new Uri( string.Format( @"{0}UnknownError.html", _errorPath ) ); // default to say it's unknown.
                }
            }
            catch
            {
                // On any exception in the lookup, the generic unknown-error page is built from the
                // same path instead.
                errorFile = new Uri( string.Format( @"{0}UnknownError.html", _errorPath ) );
            }
            return errorFile;
        }

        /// <summary>
        /// Stop button handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event arguments</param>
        protected void btnStop_Click(object sender, EventArgs e)
        {
            // Delegates to the virtual StopAction so a subclass changes the behaviour without
            // rewiring the event.
            StopAction();
        }

        /// <summary>
        /// Retry button handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        protected void btnRetry_Click(object sender, EventArgs e)
        {
            // Delegates to the virtual RetryAction.
            RetryAction();
        }

        /// <summary>
        /// Save report state
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        protected void btnSaveReport_Click(object sender, EventArgs e)
        {
            // Delegates to the virtual SaveReport.
            SaveReport();
        }

        /// <summary>
        /// base functionality for stopping
        /// </summary>
        /// <seealso cref="btnStop_Click"/>
        protected virtual void StopAction()
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and hands Abort back
            // to the caller.
            DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Retry base Functionality
        /// </summary>
        /// <seealso cref="btnRetry_Click"/>
        protected virtual void RetryAction()
        {
            // Closes a modal form with Retry, so the caller can tell a retry from a stop.
            DialogResult = DialogResult.Retry;
        }

        /// <summary>
        /// Saves an encrypted report of the current error
        /// </summary>
        protected virtual void SaveReport()
        {
            // The error is serialised to XML first, then its Error element is encrypted; the
            // document is passed by ref, so the encryption call may replace it.
            EncryptionUtils encryption = new EncryptionUtils();
            XmlDocument errorDocument;
            currentError.EncodeErrorDetail( out errorDocument );

            if( encryption.EncryptXMLElement( ref errorDocument, "Error" ) )
            {
                // Nothing is written if the user cancels; the dialog offers ErrorReport.xml with
                // an XML-only filter by default.
                if( saveFileDialog.ShowDialog( this ) == DialogResult.OK )
                {
                    errorDocument.Save( saveFileDialog.FileName );

                    CreateMessageBox( LanguageManager.Instance.GetString( "TXT_ERROR_REPORT_SAVED" ),
                                      LanguageManager.Instance.GetString( "TITLE_ERROR_REPORT_SAVED" ), MessageBoxButtons.OK,
                                      OmiMessageBoxIcon.Information );
                }

                // Focus returns to this top-most form whether or not a file was saved.
                BringToFront();
                Focus();
            }
            else
            {
                // If encryption fails, no save dialog opens and only a warning is shown.
                CreateMessageBox( LanguageManager.Instance.GetString("TXT_ERROR_CREATING_ERROR_REPORT"),
                                     LanguageManager.Instance.GetString("TITLE_ERROR_REPORT_NOT_SAVED"), MessageBoxButtons.OK, OmiMessageBoxIcon.Warning);    
            }

        }

        /// <summary>
        /// Display an Error Help file that corresponds to the error code, if the file exists.
        /// </summary>
        /// <param name="errorPage">page that has been resolved</param>
        protected virtual void ShowHelpFile(Uri errorPage)
        {
            // A null Uri or missing file leaves the browser blank with no message; LocalPath turns
            // a file URI into a disk path for the existence check.
            if ( errorPage != null && System.IO.File.Exists( errorPage.LocalPath ) )
            {
                try
                {
                    errorFileBrowser.Url = errorPage;
                }
                // We need to catch all as the embedded browser control may throw
                catch(Exception)
                {
                    CreateMessageBox( LanguageManager.Instance.GetString( "TXT_CANT_DISPLAY_ERROR_HELPFILE_EXCEPTION_OCCURRED" ), LanguageManager.Instance.GetString( "TITLE_UNABLE_TO_LOAD_ERROR_FILE" ),
                                      MessageBoxButtons.OK, OmiMessageBoxIcon.Warning );
                }
            }
        }

        /// <summary>
        /// Creates the toolbar buttons
        /// </summary>
        protected virtual void CreatePanelButtons()
        {
            // Because this method is virtual, a subclass can supply its own buttons, but
            // UpdateUIText and the click handlers expect these three fields to be set.
            btnStop = new KryptonButton();
            btnRetry = new KryptonButton();
            btnSaveReport = new KryptonButton();

            // 
            // btnStop
            // 
            btnStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // With Dock Fill inside a table cell, the cell decides the button's bounds, so the
            // Location and Size values here are overridden by the layout.
            btnStop.Dock = System.Windows.Forms.DockStyle.Fill;
            btnStop.Location = new System.Drawing.Point(576, 11);
            btnStop.Name = "btnStop";
            btnStop.Size = new System.Drawing.Size(154, 42);
            btnStop.TabIndex = 5;
            btnStop.Values.Text = "#Stop";
            btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnRetry
            // 
            btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            btnRetry.Dock = System.Windows.Forms.DockStyle.Fill;
            btnRetry.Location = new System.Drawing.Point(396, 11);
            btnRetry.Name = "btnRetry";
            btnRetry.Size = new System.Drawing.Size(154, 42);
            btnRetry.TabIndex = 4;
            btnRetry.Values.Text = "#Retry";
            btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // btnSaveReport
            // 
            btnSaveReport.Dock = System.Windows.Forms.DockStyle.Fill;
            btnSaveReport.Location = new System.Drawing.Point(13, 11);
            btnSaveReport.Name = "btnSaveReport";
            btnSaveReport.Size = new System.Drawing.Size(154, 42);
            btnSaveReport.TabIndex = 6;
            btnSaveReport.Values.Text = "#Save";
            btnSaveReport.Click += new System.EventHandler(this.btnSaveReport_Click);

            // Columns are 10, 160, fill, 160, 20, 160 and 20 pixels wide. Save therefore sits at
            // the left in column 1, and the stretching column 2 pushes Retry (column 3) and Stop
            // (column 5) to the right edge.
            tableLayoutPanel1.Controls.Add(btnStop, 5, 0);
            tableLayoutPanel1.Controls.Add(btnRetry, 3, 0);
            tableLayoutPanel1.Controls.Add(btnSaveReport, 1, 0);
        }

        /// <summary>
        /// Update the text dispalyed in the UI by retrieving it via the language manager
        /// </summary>
        protected virtual void UpdateUIText()
        {
            // Overwrites the '#' placeholder captions with localised strings; the error number and
            // description labels are filled elsewhere and are left untouched here.
            btnStop.Text = LanguageManager.Instance.GetString("TEXT_STOP");
            btnRetry.Text = LanguageManager.Instance.GetString("TEXT_RETRY");
            btnSaveReport.Text = LanguageManager.Instance.GetString("TEXT_SAVE_REPORT");
            lblErrorTypeLabel.Text = LanguageManager.Instance.GetString("TEXT_ERROR_TYPE");
            lblErrorDescriptionLabel.Text = LanguageManager.Instance.GetString("TEXT_ERROR_DESCRIPTION");
        }

        /// <summary>
        /// sets look and feel of the various components such as background / foreground. can be overriden if required (and changes to colouring are needed
        /// later)
        /// </summary>
        protected virtual void SetControlLookFeel()
        {
            // A black background with 10-pixel padding around the white main layout draws a black
            // frame. The 4-pixel separator rows get the same colour and zero margin, so they form
            // solid lines across the dialog.
            pnlBackground.BackColor = Color.Black;
            pnlBackground.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);

            pnlHeaderSeperator.BackColor = Color.Black;
            pnlHeaderSeperator.Margin = new System.Windows.Forms.Padding(0);

            pnlSeperatorFooter.Margin = new System.Windows.Forms.Padding(0);
            pnlSeperatorFooter.BackColor = Color.Black;

            // A fixed single border with the size grip hidden keeps the dialog at its designed
            // size.
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        }

        /// <summary>
        /// Creates message box based on the arguments
        /// </summary>
        /// <param name="message">message to display</param>
        /// <param name="title">Title of the message box</param>
        /// <param name="buttons">buttons to display in the message box</param>
        /// <param name="icon">icon to display with the message box</param>
        protected virtual void CreateMessageBox( string message, string title, MessageBoxButtons buttons, OmiMessageBoxIcon icon )
        {
            // The message box is shown modally and disposed as soon as it closes.
            using( OmiMessageBox messageBox = new OmiMessageBox( message, title, buttons, icon ) )
            {
                messageBox.ShowDialog();
            }
        }
        #endregion
    }
}
