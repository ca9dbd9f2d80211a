/*
 * Holds the fields of the main configuration form: readonly device objects, two port lists, an
 * exit flag and the WinForms controls for each device tab. Most device tabs pair a title label
 * with a connection group of radio buttons, a port combo box and a Bluetooth address box. Some
 * tabs add Bluetooth scan buttons with status labels and list views, or file and folder dialogs.
 * The class is partial and declares no methods here, so construction, layout and event handling
 * sit in its other declarations. Public controls can be read and changed by any code holding a
 * reference to the form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConfigurationUtility
{
    public partial class ConfigUtilityMainForm : Form
    {
        /// <summary>
        /// Each device field is readonly, so it can be assigned only by a field initializer or a
        /// constructor of this class. The reference then stays fixed for the form's lifetime,
        /// although the object it points to can still change state.
        /// </summary>
        private readonly Cbt _cbt;
        private readonly CbtRemote _cbtRemote;
        private readonly Cdss6 _cdss6;
        private readonly Cdss4 _cdss4;
        private readonly Cdss1 _cdss1;
        private readonly Cdss10 _cdss10;
        private readonly D680 _d680;
        private readonly Dx211_11 _dx211_11;
        private readonly Dx260 _dx260;
        private readonly Dx211_13 _dx211_13;
        private readonly Smartcard _smartcard;
        private readonly Gas297 _gas297;
        private readonly EOBD _eobd;
        private readonly PUCLink _pucLink;
        private readonly Ixlaren _ixlaren;
        private readonly Hla _hla;
        private readonly Language _language;
        /// <summary>
        /// Only the list references are readonly. Their contents can still be added, removed or
        /// cleared at any time. Nothing in these declarations links the two lists, so code that
        /// treats them as parallel must keep their counts and order matched itself.
        /// </summary>
        private readonly List<string> _ports;
        private readonly List<string> _portNames;
        /// <summary>
        /// Not readonly and not initialized, so it starts as false and can be set at any point
        /// after construction.
        /// </summary>
        private bool _exitRequested;

        /// <summary>
        /// Starts as null because it has no initializer. Any code that uses it must assign it first
        /// or check it for null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The save and exit buttons are private, so only code in this class can reach them or
        /// attach handlers to them.
        /// </summary>
        private Button MainformSave;
        private Button MainformExit;
        /// <summary>
        /// Public fields like this one let other classes read and set control values directly.
        /// Renaming one or making it private breaks every outside reference to it.
        /// </summary>
        public GroupBox groupBox1;
        private Label label1;
        public ComboBox comboBox1;
        public Label label2;
        public GroupBox groupBox2;
        private Label label3;
        public TextBox textBox1;
        private Label label4;
        public CheckBox checkBox1;
        public GroupBox groupBox3;
        /// <summary>
        /// WinForms lets only one RadioButton with AutoCheck on be checked among siblings in the
        /// same parent container. Whether a pair like this is exclusive therefore depends on which
        /// container it is added to, not on the order of declaration.
        /// </summary>
        public RadioButton radioButton1;
        public RadioButton radioButton2;
        public GroupBox groupBox4;
        private Label label5;
        public ComboBox comboBox2;
        public Label label6;
        public GroupBox groupBox5;
        private Label label7;
        public TextBox textBox2;
        private Label label8;
        public CheckBox checkBox2;
        public GroupBox groupBox6;
        public RadioButton radioButton3;
        public RadioButton radioButton4;
        public GroupBox groupBox7;
        private Label label9;
        public ComboBox comboBox3;
        public Label label10;
        public GroupBox groupBox8;
        private Label label11;
        public TextBox textBox3;
        private Label label12;
        public CheckBox checkBox3;
        public GroupBox groupBox9;
        public RadioButton radioButton5;
        public RadioButton radioButton6;
        public GroupBox groupBox10;
        private Label label13;
        public ComboBox comboBox4;
        public Label label14;
        public GroupBox groupBox11;
        private Label label15;
        public TextBox textBox4;
        private Label label16;
        public CheckBox checkBox4;
        public GroupBox groupBox12;
        public RadioButton radioButton7;
        public RadioButton radioButton8;
        private Label label17;
        public ComboBox comboBox5;
        private Label label18;
        public TextBox textBox5;
        public RadioButton radioButton9;
        public RadioButton radioButton10;
        public Label label19;
        public RadioButton radioButton11;
        private Label label20;
        private PictureBox pictureBox1;
        /// <summary>
        /// The RichTextBox is private, so its contents can be set only from inside this class.
        /// </summary>
        private RichTextBox VersionString;
        public GroupBox Gas297PortGroup;
        public ComboBox Gas297Portcombo;
        public GroupBox Gas297BluetoothGroup;
        /// <summary>
        /// A MaskedTextBox returns Text with or without its literal characters depending on
        /// TextMaskFormat. Code that reads an address must use the same setting that was used to
        /// write it.
        /// </summary>
        public MaskedTextBox Gas297BluetoothAddress;
        public GroupBox Gas297ConnectionGroup;
        /// <summary>
        /// Gas297 has three connection choices, Legacy, NotInUse and Wired, and no Emulator or
        /// Wireless radio.
        /// </summary>
        public RadioButton Gas297LegacyRadio;
        public RadioButton Gas297NotInUseRadio;
        public RadioButton Gas297WiredRadio;
        public TabPage SmartcardTab;
        private Label SmartcardTabTitleLabel;
        public GroupBox SmartcardPortGroup;
        public ComboBox SmartcardPortcombo;
        public GroupBox SmartcardBluetoothGroup;
        public MaskedTextBox SmartcardBluetoothAddress;
        public GroupBox SmartcardConnectionGroup;
        /// <summary>
        /// Smartcard uses the same three choices as Gas297: Legacy, NotInUse and Wired.
        /// </summary>
        public RadioButton SmartcardLegacyRadio;
        public RadioButton SmartcardNotInUseRadio;
        public RadioButton SmartcardWiredRadio;
        public GroupBox Dx211_13PortGroup;
        public ComboBox Dx211_13Portcombo;
        public GroupBox Dx211_13BluetoothGroup;
        public MaskedTextBox Dx211_13BluetoothAddress;
        public GroupBox Dx211_13ConnectionGroup;
        /// <summary>
        /// Dx211_13 has four connection choices: NotInUse, Emulator, Wireless and Wired. Dx260,
        /// Dx211_11, D680, Cdss1, Cdss6, Cdss4, DMM12, Cbt and Cdss10 declare the same four.
        /// </summary>
        public RadioButton Dx211_13NotInUseRadio;
        public RadioButton Dx211_13EmulatorRadio;
        public RadioButton Dx211_13WirelessRadio;
        public RadioButton Dx211_13WiredRadio;
        public GroupBox Dx260PortGroup;
        public ComboBox Dx260Portcombo;
        public GroupBox Dx260BluetoothGroup;
        public MaskedTextBox Dx260BluetoothAddress;
        public GroupBox Dx260ConnectionGroup;
        public RadioButton Dx260NotInUseRadio;
        public RadioButton Dx260EmulatorRadio;
        public RadioButton Dx260WirelessRadio;
        public RadioButton Dx260WiredRadio;
        public GroupBox Dx211_11PortGroup;
        public ComboBox Dx211_11Portcombo;
        public GroupBox Dx211_11BluetoothGroup;
        public MaskedTextBox Dx211_11BluetoothAddress;
        public GroupBox Dx211_11ConnectionGroup;
        public RadioButton Dx211_11NotInUseRadio;
        public RadioButton Dx211_11EmulatorRadio;
        public RadioButton Dx211_11WirelessRadio;
        public RadioButton Dx211_11WiredRadio;
        public GroupBox D680PortGroup;
        public ComboBox D680Portcombo;
        public GroupBox D680BluetoothGroup;
        public MaskedTextBox D680BluetoothAddress;
        public GroupBox D680ConnectionGroup;
        public RadioButton D680NotInUseRadio;
        public RadioButton D680EmulatorRadio;
        public RadioButton D680WirelessRadio;
        public RadioButton D680WiredRadio;
        public GroupBox Cdss1BluetoothGroup;
        public MaskedTextBox Cdss1BluetoothAddress;
        public GroupBox Cdss1ConnectionGroup;
        public RadioButton Cdss1NotInUseRadio;
        public RadioButton Cdss1EmulatorRadio;
        public RadioButton Cdss1WirelessRadio;
        public RadioButton Cdss1WiredRadio;
        public GroupBox Cdss1PortGroup;
        /// <summary>
        /// The combo declared after Cdss1PortGroup is named Dx211_14Portcombo, and the one after
        /// Cdss6PortGroup is Cdss4Portcombo. Declaration order does not set parentage; the
        /// container's Controls collection does. Check where each combo is added before moving or
        /// renaming it.
        /// </summary>
        public ComboBox Dx211_14Portcombo;
        public GroupBox Cdss6PortGroup;
        public ComboBox Cdss4Portcombo;
        public GroupBox Cdss6BluetoothGroup;
        public MaskedTextBox Cdss6BluetoothAddress;
        public GroupBox Cdss6ConnectionGroup;
        public RadioButton Cdss6NotInUseRadio;
        public RadioButton Cdss6EmulatorRadio;
        public RadioButton Cdss6WirelessRadio;
        public RadioButton Cdss6WiredRadio;
        public GroupBox CDSS4ConnectionGroup;
        public RadioButton Cdss4NotInUseRadio;
        public GroupBox Cdss4PortGroup;
        public RadioButton Cdss4EmulatorRadio;
        public RadioButton Cdss4WirelessRadio;
        public RadioButton Cdss4WiredRadio;
        /// <summary>
        /// Cdss4 has two combo box fields, Cdss4Portcombo and AnotherCdss4Portcombo. A change to
        /// the Cdss4 port selection has to account for both of them.
        /// </summary>
        public ComboBox AnotherCdss4Portcombo;
        public GroupBox Cdss4BluetoothGroup;
        public MaskedTextBox Cdss4BluetoothAddress;
        /// <summary>
        /// The language combo's SelectedItem is null and its SelectedIndex is -1 whenever no entry
        /// is selected. Code that reads the choice must handle that case.
        /// </summary>
        public ComboBox languageCombo;
        public GroupBox EOBDPassThruGroup;
        /// <summary>
        /// The EOBD pass-through combo has its own group and a separate information group, apart
        /// from the Bluetooth controls declared further down.
        /// </summary>
        public ComboBox cmbEOBDPassThroughCombo;
        public GroupBox EOBDPassthruInformationGroup;
        private Label label21;
        public GroupBox groupBox14;
        public ComboBox comboBox6;
        public GroupBox groupBox16;
        public MaskedTextBox maskedTextBox1;
        public GroupBox groupBox17;
        /// <summary>
        /// Four radios are declared with each of these numbered groups, mirroring the NotInUse,
        /// Emulator, Wireless and Wired sets of the named devices. Their roles come only from the
        /// captions and handlers assigned to them.
        /// </summary>
        public RadioButton radioButton12;
        public RadioButton radioButton13;
        public RadioButton radioButton14;
        public RadioButton radioButton15;
        private TabPage tabPage1;
        private Label label22;
        public GroupBox groupBox18;
        public ComboBox comboBox7;
        public GroupBox groupBox19;
        public MaskedTextBox maskedTextBox2;
        public GroupBox groupBox20;
        public RadioButton radioButton16;
        public RadioButton radioButton17;
        public RadioButton radioButton18;
        public RadioButton radioButton19;
        private TabPage tabPage2;
        public GroupBox groupBox21;
        public MaskedTextBox maskedTextBox3;
        public GroupBox groupBox22;
        public ComboBox comboBox8;
        public GroupBox groupBox23;
        public RadioButton radioButton20;
        public RadioButton radioButton21;
        public RadioButton radioButton22;
        public RadioButton radioButton23;
        private Label label23;
        private TabPage tabPage3;
        private Label label24;
        public GroupBox groupBox24;
        public MaskedTextBox maskedTextBox4;
        public GroupBox groupBox25;
        public RadioButton radioButton24;
        public RadioButton radioButton25;
        public RadioButton radioButton26;
        public RadioButton radioButton27;
        public GroupBox groupBox26;
        public ComboBox comboBox9;
        private TabPage tabPage4;
        private Label label25;
        public GroupBox groupBox27;
        public ComboBox comboBox10;
        public GroupBox groupBox28;
        public MaskedTextBox maskedTextBox5;
        public GroupBox groupBox29;
        public RadioButton radioButton28;
        public RadioButton radioButton29;
        public RadioButton radioButton30;
        public RadioButton radioButton31;
        private TabPage tabPage5;
        private Label label26;
        public GroupBox groupBox30;
        public ComboBox comboBox11;
        public GroupBox groupBox31;
        public MaskedTextBox maskedTextBox6;
        public GroupBox groupBox32;
        public RadioButton radioButton32;
        public RadioButton radioButton33;
        public RadioButton radioButton34;
        public RadioButton radioButton35;
        private TabPage tabPage6;
        private Label label27;
        public GroupBox groupBox33;
        public ComboBox comboBox12;
        public GroupBox groupBox34;
        public MaskedTextBox maskedTextBox7;
        public GroupBox groupBox35;
        public RadioButton radioButton36;
        public RadioButton radioButton37;
        public RadioButton radioButton38;
        public RadioButton radioButton39;
        private TabPage tabPage7;
        private Label label28;
        public GroupBox groupBox36;
        public ComboBox comboBox13;
        public GroupBox groupBox37;
        public MaskedTextBox maskedTextBox8;
        public GroupBox groupBox38;
        public RadioButton radioButton40;
        public RadioButton radioButton41;
        public RadioButton radioButton42;
        public RadioButton radioButton43;
        public TabPage tabPage8;
        private Label label29;
        public GroupBox groupBox39;
        public ComboBox comboBox14;
        public GroupBox groupBox40;
        public MaskedTextBox maskedTextBox9;
        public GroupBox groupBox41;
        /// <summary>
        /// This numbered set declares three radios rather than four, as does the set of
        /// radioButton47 to radioButton49 that follows.
        /// </summary>
        public RadioButton radioButton44;
        public RadioButton radioButton45;
        public RadioButton radioButton46;
        private TabPage tabPage9;
        private Label label30;
        public GroupBox groupBox42;
        public ComboBox comboBox15;
        public GroupBox groupBox43;
        public MaskedTextBox maskedTextBox10;
        public GroupBox groupBox44;
        public RadioButton radioButton47;
        public RadioButton radioButton48;
        public RadioButton radioButton49;
        private TabPage tabPage10;
        /// <summary>
        /// The group is private and holds just one combo box, with no radios or address box
        /// declared next to it. The pair groupBox74 and comboBox27 further down is built the same
        /// way.
        /// </summary>
        private GroupBox groupBox45;
        public ComboBox comboBox16;
        private TabPage tabPage11;
        private Label label31;
        public GroupBox groupBox46;
        public ComboBox comboBox17;
        public GroupBox groupBox47;
        public MaskedTextBox maskedTextBox11;
        public GroupBox groupBox48;
        public RadioButton radioButton50;
        public RadioButton radioButton51;
        public RadioButton radioButton52;
        public RadioButton radioButton53;
        /// <summary>
        /// DMM12 has a full set of Bluetooth, port and connection controls but no matching readonly
        /// device field in this class, unlike most named tabs.
        /// </summary>
        public GroupBox DMM12BluetoothGroup;
        public MaskedTextBox DMM12BluetoothAddress;
        public GroupBox DMM12PortGroup;
        public ComboBox DMM12PortCombo;
        public GroupBox DMM12ConnectionGroup;
        public RadioButton DMM12NotInUseRadio;
        public RadioButton DMM12EmulatorRadio;
        public RadioButton DMM12WirelessRadio;
        public RadioButton DMM12WiredRadio;
        public TabPage Cdss6Tab;
        public Label Cdss6TabTitleLabel;
        public TabPage Gas297Tab;
        public TabPage Dx260Tab;
        public TabPage D680Tab;
        public TabPage Cdss1Tab;
        public TabPage Cdss4Tab;
        public TabPage languageTab;
        public TabPage EOBDTab;
        public Label Dx260TabTitleLabel;
        public Label Gas297TabTitleLabel;
        public TabPage Dx211_13Tab;
        public TabPage Dx211_11Tab;
        public Label D680TabTitleLabel;
        public Label Cdss4TabTitleLabel;
        public Label Dx211_13TabTitleLabel;
        public Label Cdss1TabTitleLabel;
        public Label DMM12TabTitleLabel;
        public Label Dx211_11TabTitleLabel;
        public GroupBox LanguageSelectionGroup;
        public Label EOBDTabTitleLabel;
        private Label PlatformConfiguratorLabel;
        public TabPage tabPage12;
        public Label label32;
        public GroupBox groupBox13;
        public ComboBox comboBox18;
        public GroupBox groupBox15;
        public MaskedTextBox maskedTextBox12;
        public GroupBox groupBox49;
        public RadioButton radioButton54;
        public RadioButton radioButton55;
        public RadioButton radioButton56;
        public RadioButton radioButton57;
        public TabPage tabPage13;
        public GroupBox groupBox50;
        public MaskedTextBox maskedTextBox13;
        public GroupBox groupBox51;
        public ComboBox comboBox19;
        public GroupBox groupBox52;
        public RadioButton radioButton58;
        public RadioButton radioButton59;
        public RadioButton radioButton60;
        public RadioButton radioButton61;
        public Label label33;
        public TabPage tabPage14;
        public Label label34;
        public GroupBox groupBox53;
        public MaskedTextBox maskedTextBox14;
        public GroupBox groupBox54;
        public RadioButton radioButton62;
        public RadioButton radioButton63;
        public RadioButton radioButton64;
        public RadioButton radioButton65;
        public GroupBox groupBox55;
        public ComboBox comboBox20;
        public TabPage tabPage15;
        public Label label35;
        public GroupBox groupBox56;
        public ComboBox comboBox21;
        public GroupBox groupBox57;
        public MaskedTextBox maskedTextBox15;
        public GroupBox groupBox58;
        public RadioButton radioButton66;
        public RadioButton radioButton67;
        public RadioButton radioButton68;
        public RadioButton radioButton69;
        public TabPage tabPage16;
        public Label label36;
        public GroupBox groupBox59;
        public ComboBox comboBox22;
        public GroupBox groupBox60;
        public MaskedTextBox maskedTextBox16;
        public GroupBox groupBox61;
        public RadioButton radioButton70;
        public RadioButton radioButton71;
        public RadioButton radioButton72;
        public RadioButton radioButton73;
        public TabPage tabPage17;
        public Label label37;
        public GroupBox groupBox62;
        public ComboBox comboBox23;
        public GroupBox groupBox63;
        public MaskedTextBox maskedTextBox17;
        public GroupBox groupBox64;
        public RadioButton radioButton74;
        public RadioButton radioButton75;
        public RadioButton radioButton76;
        public RadioButton radioButton77;
        public TabPage tabPage18;
        public Label label38;
        public GroupBox groupBox65;
        public ComboBox comboBox24;
        public GroupBox groupBox66;
        public MaskedTextBox maskedTextBox18;
        public GroupBox groupBox67;
        public RadioButton radioButton78;
        public RadioButton radioButton79;
        public RadioButton radioButton80;
        public RadioButton radioButton81;
        public TabPage tabPage19;
        private Label label39;
        public GroupBox groupBox68;
        public ComboBox comboBox25;
        public GroupBox groupBox69;
        public MaskedTextBox maskedTextBox19;
        public GroupBox groupBox70;
        public RadioButton radioButton82;
        public RadioButton radioButton83;
        public RadioButton radioButton84;
        public TabPage tabPage20;
        public Label label40;
        public GroupBox groupBox71;
        public ComboBox comboBox26;
        public GroupBox groupBox72;
        public MaskedTextBox maskedTextBox20;
        public GroupBox groupBox73;
        public RadioButton radioButton85;
        public RadioButton radioButton86;
        public RadioButton radioButton87;
        public TabPage tabPage21;
        public GroupBox groupBox74;
        public ComboBox comboBox27;
        public TabPage tabPage22;
        public Label label41;
        public GroupBox groupBox75;
        public ComboBox comboBox28;
        public GroupBox groupBox76;
        public MaskedTextBox maskedTextBox21;
        public GroupBox groupBox77;
        public RadioButton radioButton88;
        public RadioButton radioButton89;
        public RadioButton radioButton90;
        public RadioButton radioButton91;
        public TabPage tabPage23;
        public GroupBox groupBox78;
        public MaskedTextBox maskedTextBox22;
        public GroupBox groupBox79;
        public ComboBox comboBox29;
        public GroupBox groupBox80;
        public RadioButton radioButton92;
        public RadioButton radioButton93;
        public RadioButton radioButton94;
        public RadioButton radioButton95;
        public Label label42;
        public Label CbtTabTitleLabel;
        public GroupBox CbtBluetoothGroup;
        public MaskedTextBox CbtBluetoothAddress;
        public GroupBox CbtConnectionGroup;
        /// <summary>
        /// Cbt has four connection choices, and its port combo is declared last in its group of
        /// fields.
        /// </summary>
        public RadioButton CbtNotInUseRadio;
        public RadioButton CbtEmulatorRadio;
        public RadioButton CbtWirelessRadio;
        public RadioButton CbtWiredRadio;
        public GroupBox CbtPortGroup;
        public ComboBox CbtPortCombo;
        public TabPage CbtTab;
        public Label PUCLinkTabTitleLabel;
        public GroupBox PUCLinkConnectionGroup;
        /// <summary>
        /// PUCLink has only two radios, NotInUse and Enabled, and no port combo or Bluetooth
        /// address box.
        /// </summary>
        public RadioButton PUCLinkNotInUseRadio;
        public RadioButton PUCLinkEnabledRadio;
        public TabPage PUCLinkTab;
        public Label CbtRemoteTabTitleLabel;
        public GroupBox CbtRemoteBluetoothGroup;
        public MaskedTextBox CbtRemoteBluetoothAddress;
        public GroupBox CbtRemoteConnectionGroup;
        /// <summary>
        /// CbtRemote has three connection choices, NotInUse, Wireless and Wired, and no Emulator
        /// radio. It is the only tab with a handset group, which holds a reset button and an
        /// address label.
        /// </summary>
        public RadioButton CbtRemoteNotInUseRadio;
        public RadioButton CbtRemoteWirelessRadio;
        public RadioButton CbtRemoteWiredRadio;
        public GroupBox CbtRemotePortGroup;
        public ComboBox CbtRemotePortCombo;
        public TabPage CbtRemoteTab;
        public GroupBox CbtRemoteHandsetGroup;
        /// <summary>
        /// The reset button is public, so other classes can attach handlers to it or enable and
        /// disable it directly.
        /// </summary>
        public Button CbtRemoteHandsetReset;
        public Label CbtRemoteHandsetAddressLabel;
        public TabPage Cdss10Tab;
        public GroupBox Cdss10BluetoothGroupBox;
        public MaskedTextBox Cdss10BluetoothAddress;
        public GroupBox Cdss10PortGroup;
        public ComboBox Cdss10PortCombo;
        public GroupBox Cdss10ConnectionGroup;
        /// <summary>
        /// Cdss10 declares the same four connection radios as the other devices, but its field
        /// order differs: Emulator comes first and NotInUse last. Field order has no effect on tab
        /// order or layout.
        /// </summary>
        public RadioButton Cdss10EmulatorRadio;
        public RadioButton Cdss10WirelessRadio;
        public RadioButton Cdss10WiredRadio;
        public RadioButton Cdss10NotInUseRadio;
        public Label Cdss10TabTitleLabel;
        /// <summary>
        /// There are six scan buttons, one each for CDSS6, DX211_13, DX260, DX211_11, CDSS4 and
        /// CDSS10. Each is matched by the status label and list view of the same suffix declared
        /// below it.
        /// </summary>
        public Button btnCDSS6BTDeviceScan;
        public Button btnDX21113BTDeviceScan;
        public Button btnDX260BTDeviceScan;
        public Button btnDX21111BTDeviceScan;
        public Button btnCDSS4BTDeviceScan;
        public Button btnCDSS10BTDeviceScan;
        /// <summary>
        /// The status labels are public, so text can be written to them from outside the form.
        /// Updates from a worker thread still have to be marshalled to the UI thread, for example
        /// through Invoke.
        /// </summary>
        public Label lblCDSS6BTScanStatus;
        public Label lblDX21113BTScanStatus;
        public Label lblDX260BTScanStatus;
        public Label lblDX21111BTScanStatus;
        public Label lblCDSS4BTScanStatus;
        public Label lblCDSS10BTScanStatus;
        /// <summary>
        /// A ListView shows its column headers only in Details view. The six ColumnHeader fields
        /// below are private, so columns can be added or changed only from inside this class.
        /// </summary>
        public ListView listViewCDSS6;
        public ListView listViewDX21113;
        public ListView listViewDX260;
        public ListView listViewDX21111;
        public ListView listViewCDSS4;
        public ListView listViewCDSS10;
        private ColumnHeader Header1;
        private ColumnHeader header;
        private ColumnHeader Header4;
        private ColumnHeader Header3;
        private ColumnHeader Header6;
        /// <summary>
        /// EOBD has two connection radios, NotInUse and Wireless, plus a separate pass-through
        /// NotInUse check box. The check box is independent of the radios, so it can be checked or
        /// unchecked whatever radio is selected.
        /// </summary>
        public GroupBox EOBDConnectionGroup;
        public RadioButton EOBDNotInUseRadio;
        public RadioButton EOBDWirelessRadio;
        /// <summary>
        /// The configure button sits beside two panels, one for configuring through an application
        /// and one for manual-mode controls. Code can show or hide either panel to swap which set
        /// of controls is visible.
        /// </summary>
        public Button btnEOBPassThruConfigure;
        public Panel pnlPassThruWithConfigApp;
        public Panel pnlPassThruWithManualModeControls;
        public CheckBox chkEOBDPassThruNotInUse;
        public GroupBox EOBDBluetoothGroup;
        /// <summary>
        /// EOBD has a Bluetooth scan button and a status label like the six scanned devices, but no
        /// list view. Its device choice goes through comboBoxEOBD, and its result is shown in
        /// labelEOBDConfiguredDevice.
        /// </summary>
        public Button btnEOBDBluetoothScan;
        private ColumnHeader Header5;
        public TextBox textBoxEOBDPassthruInformation;
        public Label label43;
        /// <summary>
        /// Ixlaren is two-state, NotInUse and Enabled, and declares no port combo or Bluetooth address
        /// box. Its other controls are a file-open button, ixlarenOpenFileDialog1 and a status label.
        /// </summary>
        public GroupBox IxlarenConnectionGroup;
        public RadioButton IxlarenNotInUseRadio;
        public RadioButton IxlarenEnabledRadio;
        public TabPage IxlarenTab;
        public GroupBox IXLARENConfigureGroup;
        private Button btnIXLARENOpenFile;
        /// <summary>
        /// Both dialogs are private. An OpenFileDialog's FileName and a FolderBrowserDialog's
        /// SelectedPath should be read only after ShowDialog returns DialogResult.OK.
        /// </summary>
        private OpenFileDialog ixlarenOpenFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        public GroupBox grpIXLARENStatus;
        /// <summary>
        /// The Ixlaren status label is public and sits in its own status group, apart from the
        /// configure group that holds the file-open button.
        /// </summary>
        public Label lblIXLARENStatus;
        public ComboBox comboBoxEOBD;
        public Label labelEOBDConfiguredDevice;
        public Label lblEOBDBluetoothStatus;
        public Label HlaTabTitleLabel;
        public GroupBox HlaPortGroup;
        public ComboBox HlaPortCombo;
        public GroupBox HlaConnectionGroup;
        /// <summary>
        /// Hla has three connection choices, NotInUse, Emulator and Enabled, and a port combo, but
        /// no Bluetooth address box.
        /// </summary>
        public RadioButton HlaNotInUseRadio;
        public RadioButton HlaEmulatorRadio;
        public RadioButton HlaEnabledRadio;
        public TabPage HlaTab;
        /// <summary>
        /// The tab control is private, so selecting, adding or removing tabs can be done only from
        /// inside this class, even though most TabPage fields are public.
        /// </summary>
        private TabControl tabControl1;
        /// <summary>
        /// A private label with no public access, so only code in this class can show, hide or
        /// change it.
        /// </summary>
        private Label lblSaving;
    }
}
