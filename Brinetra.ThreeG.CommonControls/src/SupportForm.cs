/*
 * Backs a support-request window: the user fills in dealer, vehicle and tester/issue details, and
 * the form writes them into a PDF report in a folder the user picks. The constructor builds the
 * controls, loads every caption from LanguageManager into private string fields, and then pushes
 * those strings onto the controls, so the fields must be filled before UpdateUIText runs. Each
 * input's TextChanged or Validating handler calls a per-field check. That check sets or clears an
 * ErrorProvider icon and then recomputes from all fields whether Print is enabled. Print copies
 * the current values into a ReportRecord and hands it to ReportPrintManager, while write-only
 * properties let a host restyle colours and fonts or preset the VIN and model text.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Localisation;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls
{
    public partial class SupportForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        #region Properties

        /// <summary>
        /// Passed unchanged to ReportPrintManager.GenerateReport on each print; it stays null
        /// unless a host sets it.
        /// </summary>
        public string LogoPath { get; set; }

        /// <summary>
        /// Write-only: one colour is applied to the borders of all three group boxes, replacing the
        /// Silver set in the designer.
        /// </summary>
        public Color GroupBoxBorderColour
        {
            set
            {
                grpDealerDetails.StateCommon.Border.Color1 = value;
                grpTesterAndIssueDetails.StateCommon.Border.Color1 = value;
                grpVehicleDetails.StateCommon.Border.Color1 = value;
            }
        }

        /// <summary>
        /// Colours the drop-down back area of both combo boxes with the same value.
        /// </summary>
        public Color ComboBoxDropColour
        {
            set
            {
                cmbCommsMode.StateCommon.DropBack.Color1 = value;
                cmbProblemArea.StateCommon.DropBack.Color1 = value;
            }
        }

        /// <summary>
        /// Affects only the title label; the field labels are styled separately through FormFont.
        /// </summary>
        public Font TitleFont
        {
            set
            {
                lblTitle.StateCommon.ShortText.Font = value;
            }
        }
        /// <summary>
        /// Applies one font to the field labels and the description note. The title, the system
        /// label and the check box keep their own fonts because they are not in this list.
        /// </summary>
        public Font FormFont
        {
            set
            {
                lblName.StateCommon.ShortText.Font = value;
                lblDealerPhoneNumber.StateCommon.ShortText.Font = value;
                lblVIN.StateCommon.ShortText.Font = value;
                lblModel.StateCommon.ShortText.Font = value;
                lblModelYear.StateCommon.ShortText.Font = value;
                lblIssueDescription.StateCommon.ShortText.Font = value;
                lblDescriptionExplanation.StateCommon.Font = value;
                lblEmail.StateCommon.ShortText.Font = value;
                lblAddress.StateCommon.ShortText.Font = value;
                lblCommsMode.StateCommon.ShortText.Font = value;
                lblErrorCodeReported.StateCommon.ShortText.Font = value;
                lblVersion.StateCommon.ShortText.Font = value;
                lblProduct.StateCommon.ShortText.Font = value;
                lblProblemArea.StateCommon.ShortText.Font = value;
            }
        }
        /// <summary>
        /// Unlike FormFont, this includes the title label; the system label and the check box text
        /// are not touched.
        /// </summary>
        public Color TextColour
        {
            set
            {
                lblTitle.StateCommon.ShortText.Color1 = value;
                lblName.StateCommon.ShortText.Color1 = value;
                lblDealerPhoneNumber.StateCommon.ShortText.Color1 = value;
                lblVIN.StateCommon.ShortText.Color1 = value;
                lblModel.StateCommon.ShortText.Color1 = value;
                lblModelYear.StateCommon.ShortText.Color1 = value;
                lblIssueDescription.StateCommon.ShortText.Color1 = value;
                lblDescriptionExplanation.StateCommon.TextColor = value;
                lblEmail.StateCommon.ShortText.Color1 = value;
                lblAddress.StateCommon.ShortText.Color1 = value;
                lblCommsMode.StateCommon.ShortText.Color1 = value;
                lblErrorCodeReported.StateCommon.ShortText.Color1 = value;
                lblVersion.StateCommon.ShortText.Color1 = value;
                lblProduct.StateCommon.ShortText.Color1 = value;
                lblProblemArea.StateCommon.ShortText.Color1 = value;
            }
        }
        /// <summary>
        /// The main panel is painted as a two-colour vertical gradient. This setter replaces its
        /// second colour, which the designer sets to Black, and SecondardColour replaces the first,
        /// which the designer sets to Maroon.
        /// </summary>
        public Color PrimaryColour
        {
            set
            {
                pnlMain.StateCommon.Color2 = value;
            }
        }

        /// <summary>
        /// Replaces the gradient's first colour; see PrimaryColour for the second.
        /// </summary>
        public Color SecondardColour
        {
            set
            {
                pnlMain.StateCommon.Color1 = value;
            }
        }


        /// <summary>
        /// Looks up each caption key in the shared LanguageManager and stores the result in the
        /// matching field. Some of these strings never reach a control directly and are used only
        /// in message boxes and error icons. This must run before UpdateUIText; otherwise the
        /// controls receive the empty strings the fields start with.
        /// </summary>
        protected void ObtainText()
        {
           
            SUPPORT_FORM_TITLE_LABEL = LanguageManager.Instance.GetString("SUPPORT_FORM_TITLE_LABEL");
            DEALER_DETAILS_TITLE = LanguageManager.Instance.GetString("DEALER_DETAILS_TITLE");
            VEHICLE_DETAILS_TITLE = LanguageManager.Instance.GetString("VEHICLE_DETAILS_TITLE");
            TESTER_AND_DETAILS_TITLE = LanguageManager.Instance.GetString("TESTER_AND_DETAILS_TITLE");
            DEALER_NAME_LABEL = LanguageManager.Instance.GetString("DEALER_NAME_LABEL");
            DEALER_ADDRESS_LABEL = LanguageManager.Instance.GetString("DEALER_ADDRESS_LABEL");
            DEALER_PHONE_LABEL = LanguageManager.Instance.GetString("DEALER_PHONE_LABEL");
            DEALER_EMAIL_LABEL = LanguageManager.Instance.GetString("DEALER_EMAIL_LABEL");
            VIN_LABEL = LanguageManager.Instance.GetString("VIN_LABEL");
            MODEL_YEAR_LABEL = LanguageManager.Instance.GetString("MODEL_YEAR_LABEL");
            MODEL_LABEL = LanguageManager.Instance.GetString("MODEL_LABEL");
            PRODUCT_LABEL = LanguageManager.Instance.GetString("PRODUCT_LABEL");
            PRODUCT_VERSION_LABEL = LanguageManager.Instance.GetString("PRODUCT_VERSION_LABEL");
            COMMS_MODE_LABEL = LanguageManager.Instance.GetString("COMMS_MODE_LABEL");
            PROBLEM_AREA_LABEL = LanguageManager.Instance.GetString("PROBLEM_AREA_LABEL");
            ERROR_CODE_REPORTED_LABEL = LanguageManager.Instance.GetString("ERROR_CODE_REPORTED_LABEL");
            PROBLEM_REPORTED_ON_MULTIPLE_VEHICLES_LABEL = LanguageManager.Instance.GetString("PROBLEM_REPORTED_ON_MULTIPLE_VEHICLES_LABEL");
            ISSUE_DESCRIPTION_LABEL = LanguageManager.Instance.GetString("ISSUE_DESCRIPTION_LABEL");
            ISSUE_DESCRIPTION_NOTE_LABEL = LanguageManager.Instance.GetString("ISSUE_DESCRIPTION_NOTE_LABEL");
            GENERIC_HELP = LanguageManager.Instance.GetString("GENERIC_HELP");
            GENERIC_PRINT = LanguageManager.Instance.GetString("GENERIC_PRINT");
            GENERIC_CANCEL = LanguageManager.Instance.GetString("GENERIC_CANCEL");
            GENERIC_ENTER_VALID_DATA = LanguageManager.Instance.GetString("GENERIC_ENTER_VALID_DATA");
            GENERIC_CONFIRM_EXIT = LanguageManager.Instance.GetString("GENERIC_CONFIRM_EXIT");
            ISSUE_PRINTING = LanguageManager.Instance.GetString("ISSUE_PRINTING");
            ISSUE_PRINTING_DESCRIPTION = LanguageManager.Instance.GetString("ISSUE_PRINTING_DESCRIPTION");
            GENERIC_APP_EXIT_QUESTION = LanguageManager.Instance.GetString("GENERIC_APP_EXIT_QUESTION");
            SYSTEM_LABEL = LanguageManager.Instance.GetString("SYSTEM_LABEL");

          
        }


        /// <summary>
        /// Replaces the designer's placeholder captions, the ones starting with '#', with the
        /// localised strings loaded by ObtainText. It only reads the fields, so calling it again
        /// after a fresh ObtainText relabels the controls in place.
        /// </summary>
        protected void UpdateUIText()
        {
            grpDealerDetails.Values.Heading = DEALER_DETAILS_TITLE;
            grpVehicleDetails.Values.Heading = VEHICLE_DETAILS_TITLE;
            grpTesterAndIssueDetails.Values.Heading = TESTER_AND_DETAILS_TITLE;

            lblTitle.Values.Text = SUPPORT_FORM_TITLE_LABEL;

            lblName.Values.Text = DEALER_NAME_LABEL;
            lblDealerPhoneNumber.Values.Text = DEALER_PHONE_LABEL;
            lblVIN.Values.Text = VIN_LABEL;
            lblModel.Values.Text = MODEL_LABEL;
            lblModelYear.Values.Text = MODEL_YEAR_LABEL;
            lblSystemLabel.Text = SYSTEM_LABEL;
            lblIssueDescription.Values.Text = ISSUE_DESCRIPTION_LABEL;
            lblDescriptionExplanation.Text = ISSUE_DESCRIPTION_NOTE_LABEL;
            lblEmail.Values.Text = DEALER_EMAIL_LABEL;
            lblAddress.Values.Text = DEALER_ADDRESS_LABEL;
            lblCommsMode.Values.Text = COMMS_MODE_LABEL;
            lblErrorCodeReported.Values.Text = ERROR_CODE_REPORTED_LABEL;
            lblVersion.Values.Text = PRODUCT_VERSION_LABEL;
            lblProduct.Values.Text = PRODUCT_LABEL;
            lblProblemArea.Values.Text = PROBLEM_AREA_LABEL;

            btnCancel.Text = GENERIC_CANCEL;
            btnPrint.Text = GENERIC_PRINT;
            btnHelp.Text = GENERIC_HELP;
        }


        /// <summary>
        /// Write-only preset for the VIN box. When the value differs from the current text, the
        /// assignment raises the box's TextChanged, so the error icon and the Print state are
        /// re-evaluated just as if the user had typed it.
        /// </summary>
        public string VIN
        {
            set
            {
                txtVIN.Text = value;
            }
        }
        /// <summary>
        /// The whole value goes into the model box; the model year box is left as it is.
        /// </summary>
        public string ModelAndYear
        {
            set
            {
                txtModel.Text = value;
            }
        }

        #endregion

        #region Constants & Memeber Variables

        /// <summary>
        /// Caption and message strings filled by ObtainText. They start as empty strings, so any
        /// caption applied before ObtainText runs is blank rather than null.
        /// </summary>
        private string SUPPORT_FORM_TITLE_LABEL = "";
        private string DEALER_DETAILS_TITLE = "";
        private string VEHICLE_DETAILS_TITLE = "";
        private string TESTER_AND_DETAILS_TITLE = "";
        private string DEALER_NAME_LABEL = "";
        private string DEALER_ADDRESS_LABEL = "";
        private string DEALER_PHONE_LABEL = "";
        private string DEALER_EMAIL_LABEL = "";
        private string VIN_LABEL = "";
        private string MODEL_LABEL = "";
        private string MODEL_YEAR_LABEL = "";
        private string PRODUCT_LABEL = "";
        private string PRODUCT_VERSION_LABEL = "";
        private string COMMS_MODE_LABEL = "";
        private string PROBLEM_AREA_LABEL = "";
        private string ERROR_CODE_REPORTED_LABEL = "";
        private string PROBLEM_REPORTED_ON_MULTIPLE_VEHICLES_LABEL = "";
        private string ISSUE_DESCRIPTION_LABEL = "";
        private string ISSUE_DESCRIPTION_NOTE_LABEL = "";
        private string GENERIC_HELP = "";
        private string GENERIC_PRINT = "";
        private string GENERIC_CANCEL = "";
        /// <summary>
        /// Shown as the ErrorProvider message next to any field that fails its emptiness check.
        /// </summary>
        private string GENERIC_ENTER_VALID_DATA = "";
        private string GENERIC_CONFIRM_EXIT = "";
        private string ISSUE_PRINTING = "";
        private string ISSUE_PRINTING_DESCRIPTION = "";
        private string GENERIC_APP_EXIT_QUESTION = "";
        private string SYSTEM_LABEL = "";
        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: the controls must exist before captions are written to them, and the
        /// captions must be loaded before they are applied. Print starts disabled because every
        /// input is still empty at this point.
        /// </summary>
        public SupportForm()
        {
            InitializeComponent();

            ObtainText();
            UpdateUIText();
            btnPrint.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Fills every input with fixed sample values. Each text assignment raises that box's
        /// TextChanged. The last one, the description, re-runs CheckPrintButtonEnable after both
        /// combo selections are already set, so Print ends up enabled. The designer creates this
        /// button hidden.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            txtDealerName.Text = "Jane Doe";
            txtAddress.Text = "Sample Dealer Address";
            txtPhone.Text = "123456789";
            txtEmail.Text = "jane.doe@dealer.example";
            txtVIN.Text = "VIN123456789";
            txtModel.Text = "XUV 500";
            txtModelYear.Text = "2012";
            txtSystem.Text = "Engine Management";
            txtProduct.Text = "MDS Diagnostics";
            txtVersion.Text = "1.1.0";
            cmbCommsMode.SelectedItem = ("Wi-Fi");
            txtErrorCodeReported.Text = "Generic_UnrecognisedResult";
            cmbProblemArea.SelectedItem = ("Communications");
            chkMultipleVehicles.Checked = true;
            rtbIssueDescription.Text = "There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system....There was a problem with my diagnostics system...";
        }

        /// <summary>
        /// A non-null Error from PrintSupportForm is reported only as a generic localised warning.
        /// A cancelled folder dialog also yields null, so it shows nothing.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            Error error = null;
            error = PrintSupportForm();
            if (error != null)
            {
                MessageBox.Show(ISSUE_PRINTING_DESCRIPTION, ISSUE_PRINTING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The designer turns off the control box, so this button is the visible way to close the
        /// form. Choosing Cancel in the confirmation leaves the form open with its data intact.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == MessageBox.Show(GENERIC_APP_EXIT_QUESTION, GENERIC_CONFIRM_EXIT, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                Close();
            }

        }

        /// <summary>
        /// Takes a snapshot of the current input before asking for a folder, and writes the report
        /// only if the user confirms the dialog. It returns null both on success and when the
        /// dialog is cancelled, so callers cannot tell these two cases apart.
        /// </summary>
        protected Error PrintSupportForm()
        {
            Error error = null;
            // The arguments are positional, so their order must follow ReportRecord's constructor.
            // SelectedItem from each combo box is cast to string and is null when nothing is
            // chosen. The check box becomes the text "True" or "False".
            ReportRecord supportFormData = new
                    ReportRecord(
                    txtDealerName.Text,
                    txtAddress.Text,
                    txtPhone.Text,
                    txtEmail.Text,
                    txtVIN.Text,
                    txtModel.Text,
                    txtModelYear.Text,
                    txtSystem.Text,
                    txtProduct.Text,
                    txtVersion.Text,
                    (string)cmbCommsMode.SelectedItem,
                    txtErrorCodeReported.Text,
                    (string)cmbProblemArea.SelectedItem,
                    chkMultipleVehicles.Checked ? "True" : "False",
                    rtbIssueDescription.Text);
            // ShowDialog blocks until the user picks a folder or cancels; on cancel the record
            // built above is simply dropped.
            if (reportFolderSelect.ShowDialog() == DialogResult.OK)
            {
                ReportPrintManager reportPrinter = new ReportPrintManager();
                // The file name is fixed, so every report is written as file.pdf in whichever
                // folder was chosen.
                error = reportPrinter.GenerateReport(reportFolderSelect.SelectedPath, "file.pdf", LogoPath, supportFormData);
            }
            return error;
        }

        /// <summary>
        /// Recomputes the Print state from scratch on every call rather than tracking which field
        /// changed, so any handler can call it. A text box counts as missing only when it is
        /// exactly empty; a single space counts as filled. txtSystem is not part of this check.
        /// Example: if every field is filled but no problem area is chosen, SelectedItem is null,
        /// the condition is true and Print is disabled.
        /// </summary>
        private void CheckPrintButtonEnable()
        {
            if (
            txtDealerName.Text == ""
            || txtAddress.Text == ""
            || txtPhone.Text == ""
            || txtEmail.Text == ""
            || txtVIN.Text == ""
            || txtModel.Text == ""
            || txtModelYear.Text == ""
            || txtProduct.Text == ""
            || txtVersion.Text == ""
            || cmbCommsMode.SelectedItem == null
            || txtErrorCodeReported.Text == ""
            || cmbProblemArea.SelectedItem == null
            || rtbIssueDescription.Text == ""
            )
            {
                btnPrint.Enabled = false;
            }
            else
            {
                btnPrint.Enabled = true;
            }
        }


        /// <summary>
        /// Every Validating method below has the same shape. An empty value sets the error icon
        /// with GENERIC_ENTER_VALID_DATA, and a non-empty one clears it by passing an empty
        /// message. The method then recomputes the Print state and returns whether the field
        /// passed.
        /// </summary>
        private bool ValidatingDealerName()
        {
            bool validationPassed = true;
            if (txtDealerName.Text == "")
            {
                errorProvider.SetError(txtDealerName, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtDealerName, "");
            }
            // Runs on both branches, so a field that becomes valid can re-enable Print once all
            // the other required fields are filled.
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingDealerAddress()
        {
            bool validationPassed = true;
            if (txtAddress.Text == "")
            {
                errorProvider.SetError(txtAddress, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtAddress, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingDealerPhone()
        {
            bool validationPassed = true;
            if (txtPhone.Text == "")
            {
                errorProvider.SetError(txtPhone, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtPhone, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingDealerEmail()
        {
            bool validationPassed = true;
            if (txtEmail.Text == "")
            {
                errorProvider.SetError(txtEmail, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtEmail, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingVIN()
        {
            bool validationPassed = true;
            if (txtVIN.Text == "")
            {
                errorProvider.SetError(txtVIN, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtVIN, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingModel()
        {
            bool validationPassed = true;
            if (txtModel.Text == "")
            {
                errorProvider.SetError(txtModel, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtModel, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingModelYear()
        {
            bool validationPassed = true;
            if (txtModelYear.Text == "")
            {
                errorProvider.SetError(txtModelYear, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtModelYear, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        /// <summary>
        /// The system box gets its own error icon, but CheckPrintButtonEnable does not look at it.
        /// An empty system box therefore turns Print off only through txtSystem_TextChanged, and
        /// the next change to any other field recomputes Print without considering it.
        /// </summary>
        private bool ValidatingSystem()
        {
            bool validationPassed = true;
            if (txtSystem.Text == "")
            {
                errorProvider.SetError(txtSystem, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtSystem, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingProduct()
        {
            bool validationPassed = true;
            if (txtProduct.Text == "")
            {
                errorProvider.SetError(txtProduct, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtProduct, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingVersion()
        {
            bool validationPassed = true;
            if (txtVersion.Text == "")
            {
                errorProvider.SetError(txtVersion, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtVersion, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }
        /// <summary>
        /// Compares the selected item with the empty string. With no selection the cast yields
        /// null, which is not equal to "", so this branch clears the error icon.
        /// CheckPrintButtonEnable still treats null as missing and keeps Print disabled.
        /// </summary>
        private bool ValidatingCommsMode()
        {
            bool validationPassed = true;
            if ((string)cmbCommsMode.SelectedItem == "")
            {
                errorProvider.SetError(cmbCommsMode, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(cmbCommsMode, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        private bool ValidatingErrorCodeSupported()
        {
            bool validationPassed = true;
            if (txtErrorCodeReported.Text == "")
            {
                errorProvider.SetError(txtErrorCodeReported, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(txtErrorCodeReported, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        /// <summary>
        /// Same comparison as the comms-mode check: a null selection clears the icon here, while
        /// the Print check still counts it as missing.
        /// </summary>
        private bool ValidatingProblemArea()
        {
            bool validationPassed = true;
            if ((string)cmbProblemArea.SelectedItem == "")
            {
                errorProvider.SetError(cmbProblemArea, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(cmbProblemArea, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }

        /// <summary>
        /// The designer limits this box to 2000 characters of typed input.
        /// </summary>
        private bool ValidatingIssueDescription()
        {
            bool validationPassed = true;
            if (rtbIssueDescription.Text == "")
            {
                errorProvider.SetError(rtbIssueDescription, GENERIC_ENTER_VALID_DATA);
                validationPassed = false;
            }
            else
            {
                errorProvider.SetError(rtbIssueDescription, "");
            }
            CheckPrintButtonEnable();
            return validationPassed;
        }



        /// <summary>
        /// Runs when focus leaves the combo box. e.Cancel is never set, so a failed check does not
        /// hold focus. Picking an item does not by itself re-evaluate Print; that happens when
        /// focus leaves the box or on the next text change elsewhere.
        /// </summary>
        private void cmbCommsMode_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidatingCommsMode())
            {
                btnPrint.Enabled = false;
            }
        }

        private void cmbProblemArea_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidatingProblemArea())
            {
                btnPrint.Enabled = false;
            }
        }

        /// <summary>
        /// The TextChanged handlers below all follow this pattern. They fire on every edit, whether
        /// typed or assigned in code, so the error icons and the Print state follow the text as it
        /// changes.
        /// </summary>
        private void txtDealerName_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingDealerName())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtPhone_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingDealerPhone())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtAddress_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingDealerAddress())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtEmail_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingDealerEmail())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtVIN_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingVIN())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtModel_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingModel())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtModelYear_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingModelYear())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtSystem_TextChanged(object sender, EventArgs e)
        {
            // This is the only place where an empty system box turns Print off, because
            // CheckPrintButtonEnable does not include it.
            if (!ValidatingSystem())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtProduct_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingProduct())
            {
                btnPrint.Enabled = false;
            }
        }

        private void txtVersion_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingVersion())
            {
                btnPrint.Enabled = false;
            }
        }
        private void txtErrorCodeReported_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingErrorCodeSupported())
            {
                btnPrint.Enabled = false;
            }

        }

        private void rtbIssueDescription_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatingIssueDescription())
            {
                btnPrint.Enabled = false;
            }
        }
    }
}
