using System;
using System.Collections.Generic;
using System.Data;

namespace Brinetra.ThreeG.DataTypes.Feedback
{
    /// <summary>
    /// See <seealso cref="EventArgs"/>.
    /// </summary>
    public class FeedbackEventArgs : EventArgs
    {
        /// <summary>
        /// The data carried by this event, as passed to the constructor. It may be any subclass of
        /// FeedbackEventData.
        /// </summary>
        FeedbackEventData _feedbackEventData;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventArgs( FeedbackEventData feedbackEventData )
        {
            _feedbackEventData = feedbackEventData;
        }

        /// <summary>
        /// Property: Gets the FeedbackEventArgs for the Event
        /// </summary>
        public FeedbackEventData FeedbackEventData
        {
            get { return _feedbackEventData; }
        }
    }

    /// <summary>
    /// Class for handling Feedback event Data
    /// </summary>
    public class FeedbackEventData
    {
        /// <summary>
        /// Base for all feedback payloads. Fail starts false, and the identifier starts empty
        /// unless one is given.
        /// </summary>
        private bool _fail;
        private string _feedbackIdentifier;

        /// <summary>
        /// Constructor: default initalise values
        /// </summary>
        public FeedbackEventData() { _fail = false; _feedbackIdentifier = String.Empty; }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventData( string feedbackIdentifier ) { _fail = false; _feedbackIdentifier = feedbackIdentifier; }

        /// <summary>
        /// Property: Gets or sets a value indicating whether this Event is succesful (set if fail is true)
        /// </summary>
        public bool Fail { get { return _fail; } set { _fail = value; } }

        /// <summary>
        /// Property: Gets or sets the Event Identifier.
        /// </summary>
        public string FeedbackIdentifier { get { return _feedbackIdentifier; } set { _feedbackIdentifier = value; } }
    }

    /// <summary>
    /// Class for handling Feedback flexi message Event Data
    /// </summary>
    public class FeedbackEventDataFlexiMsg : FeedbackEventData
    {
        /// <summary>
        /// Both lists are kept by reference, so later changes by the caller show through here.
        /// </summary>
        List<FeedbackEventResponse> _validResponses;
        string _msg;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataFlexiMsg( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, string msg )
            : base( feedbackIdentifier ) { _msg = msg; _validResponses = validResponses; }

        /// <summary>
        /// Property: Gets or sets the display message
        /// </summary>
        public string Message { get { return _msg; } set { _msg = value; } }

        /// <summary>
        /// Property: Gets the list of valid responses
        /// </summary>
        public List<FeedbackEventResponse> ValidResponses { get { return _validResponses; } }
    }
    /// <summary>
    /// Class for handling Feedback flexi message Event Data
    /// </summary>
    public class FeedbackEventDataH84x20 : FeedbackEventData
    {
        /// <summary>
        /// The characters to draw on the screen, each with its own X and Y position.
        /// </summary>
        List<FeedbackEventH8Char> _screenChars;
        List<FeedbackEventResponse> _validResponses;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataH84x20( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, List<FeedbackEventH8Char> screenChars )
            : base( feedbackIdentifier ) { _screenChars = screenChars; _validResponses = validResponses; }

        /// <summary>
        /// Property: Gets the screen text
        /// </summary>
        public List<FeedbackEventH8Char> ScreenChars { get { return _screenChars; } }

        /// <summary>
        /// Property: Gets the list of valid responses
        /// </summary>
        public List<FeedbackEventResponse> ValidResponses { get { return _validResponses; } }
    }

    /// <summary>
    /// Class for handling Feedback list select Event Data
    /// </summary>
    public class FeedbackEventDataListSelect : FeedbackEventData
    {
        /// <summary>
        /// Unlike FeedbackEventDataFlexiMsg, the message here has no setter and is fixed at
        /// construction.
        /// </summary>
        List<FeedbackEventResponse> _validResponses;
        string _msg;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataListSelect( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, string msg )
            : base( feedbackIdentifier ) { _msg = msg; _validResponses = validResponses; }

        /// <summary>
        /// Property: Gets or sets the display message
        /// </summary>
        public string Message { get { return _msg; } }

        /// <summary>
        /// Property: Gets the list of valid responses
        /// </summary>
        public List<FeedbackEventResponse> ValidResponses { get { return _validResponses; } }
    }

    /// <summary>
    /// Class for handling Feedback message Event Data
    /// </summary>
    public class FeedbackEventDataMsg : FeedbackEventData
    {
        /// <summary>
        /// This constructor takes no identifier, so FeedbackIdentifier stays empty.
        /// </summary>
        FeedbackEventDataMsgType _msgType;
        int _timeout;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataMsg( FeedbackEventDataMsgType msgType, int timeout ) { _msgType = msgType; _timeout = timeout; }

        /// <summary>
        /// Property: Gets the display message
        /// </summary>
        public FeedbackEventDataMsgType MsgType { get { return _msgType; } }

        /// <summary>
        /// Property: Gets the time to hold the message for
        /// </summary>
        public int Timeout { get { return _timeout; } }
    }

    /// <summary>
    /// Class for handling Feedback output values Event Data
    /// </summary>
    public class FeedbackEventDataOutputValues : FeedbackEventData
    {
        List<byte> _outputValues;
        List<FeedbackEventResponse> _validResponses;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataOutputValues( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, List<byte> outputValues )
            : base( feedbackIdentifier ) { _outputValues = outputValues; _validResponses = validResponses; }

        /// <summary>
        /// Property: Gets the output values
        /// </summary>
        public List<byte> OutputValues { get { return _outputValues; } }

        /// <summary>
        /// Property: Gets the list of valid responses
        /// </summary>
        public List<FeedbackEventResponse> ValidResponses { get { return _validResponses; } }
    }


    /// <summary>
    /// Class for handling Feedback progress Event Data
    /// </summary>
    public class FeedbackEventDataProgress : FeedbackEventData
    {
        /// <summary>
        /// Progress payload. Delay is set only by the constructor that takes it and is 0 otherwise.
        /// Source is an empty string when no name is given.
        /// </summary>
        bool _busy;
        string _source;
        int _complete;
        string _msg;

        /// <summary>
        /// Minimum tick value delay
        /// </summary>
        int _delay;

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataProgress( bool sourceBusy, int percentComplete, string message )
            : this( sourceBusy, "", percentComplete, message ) { }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataProgress( bool sourceBusy, string sourceName, int percentComplete, string message ) { _busy = sourceBusy; _source = sourceName; _complete = percentComplete; _msg = message; }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventDataProgress( bool sourceBusy, int percentComplete, int delay, string message ) { _busy = sourceBusy; _source = ""; _complete = percentComplete; _msg = message; _delay = delay; }


        /// <summary>
        /// Property: Gets a value indicating whether this is currently enabled
        /// </summary>
        public bool Busy { get { return _busy; } }

        /// <summary>
        /// Property: Gets the source identifier
        /// </summary>
        public string Source { get { return _source; } }

        /// <summary>
        /// Property: Gets the percentage complete
        /// </summary>
        public int PercentComplete { get { return _complete; } }

        /// <summary>
        /// Property: Gets the Message
        /// </summary>
        public string Message { get { return _msg; } }


        /// <summary>
        /// Property: Gets the message delay
        /// </summary>
        public int Delay { get { return _delay; } }
    }

    /// <summary>
    /// Class for handling Feedback status value Event Data
    /// </summary>
    public class FeedbackEventDataStatus : FeedbackEventData
    {
        /// <summary>
        /// This constructor takes no identifier, so FeedbackIdentifier stays empty.
        /// </summary>
        int _statusValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventDataStatus( int statusValue ) { _statusValue = statusValue; }

        /// <summary>
        /// Property: Gets or sets the Status Value
        /// </summary>
        public int StatusValue { get { return _statusValue; } set { _statusValue = value; } }
    }

    /// <summary>
    /// Class for handling Feedback data row Event Data
    /// </summary>
    public class FeedbackEventDataTable : FeedbackEventData
    {
        /// <summary>
        /// Without a description argument, the two-list constructor passes an empty string, so
        /// TableDescription is never null from that path.
        /// </summary>
        DataTable _dataTable;
        List<FeedbackEventResponse> _validResponses;
        string _tableDescription;

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventDataTable( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, DataTable dataTable, string tableDescription ) :
            base( feedbackIdentifier )
        {
            _dataTable = dataTable;
            _validResponses = validResponses;
            _tableDescription = tableDescription;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventDataTable( string feedbackIdentifier, List<FeedbackEventResponse> validResponses, DataTable dataTable ) : this( feedbackIdentifier, validResponses, dataTable, String.Empty ) { }

        /// <summary>
        /// Property: Gets the data table
        /// </summary>
        public DataTable DataTable { get { return _dataTable; } }

        /// <summary>
        /// Property: Gets the responses
        /// </summary>
        public List<FeedbackEventResponse> ValidResponses { get { return _validResponses; } }

        /// <summary>
        /// Property: Gets the description of the table to use
        /// </summary>
        public string TableDescription { get { return _tableDescription; } }
    }

    /// <summary>
    /// Class for handling Feedback waiting Event Data
    /// </summary>
    public class FeedbackEventDataWait : FeedbackEventData
    {
        /// <summary>
        /// Show false tells the service that this wait reason is no longer required, rather than
        /// asking for it to be displayed.
        /// </summary>
        WaitReason _waitReason;
        bool _show;

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventDataWait( WaitReason waitReason, bool show ) { _waitReason = waitReason; _show = show; }

        /// <summary>
        /// Property: Gets the display message
        /// </summary>
        public WaitReason Message { get { return _waitReason; } }

        /// <summary>
        /// Property: Gets a value indicating if this message should be shown or if the 3GService should be informed that this wait reason is no longer required..
        /// </summary>
        public bool Show { get { return _show; } }
    }


    /// <summary>
    /// H8 unicode character
    /// </summary>
    public class FeedbackEventH8Char
    {
        /// <summary>
        /// One screen character. Whether it is extended is worked out once, in the constructor, and
        /// is not updated when Value is later set.
        /// </summary>
        char _value;
        bool _isExtenededChar;
        H8ExtendedCharSet _extendedChar;
        int _x;
        int _y;

        /// <summary>
        /// Gets the character value
        /// </summary>
        public char Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Gets a value indicating if this is an extended character
        /// </summary>
        public bool IsExtended { get { return _isExtenededChar; } }

        /// <summary>
        /// Gets the H8 extended character corresponding to this value if IsExtended is TRUE
        /// </summary>
        public H8ExtendedCharSet ExtendedChar { get { return _extendedChar; } }

        /// <summary>
        /// Gets the screen X position
        /// </summary>
        public int X { get { return _x; } }

        /// <summary>
        /// Gets the screen Y position
        /// </summary>
        public int Y { get { return _y; } }

        /// <summary>
        /// Constructor: Construct with specified character value and x and y position
        /// </summary>
        /// <param name="value">Character text</param>
        public FeedbackEventH8Char( char value )
            : this( value, 0, 0 ) { }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventH8Char( char value, int xPos, int yPos ) { _value = value; _isExtenededChar = IsExtendedChar( value, out _extendedChar ); _x = xPos; _y = yPos; }

        /// <summary>
        /// Function: Retrieve a value indcating wether the given character is defined as an extended character
        /// </summary>
        public static bool IsExtendedChar( char value, out H8ExtendedCharSet extChar )
        {
            bool ret = false;

            try
            {
                // A char is converted to its numeric code and looked up among the
                // H8ExtendedCharSet values. The catch treats any failure of that check as "not
                // extended".
                if( Enum.IsDefined( typeof( H8ExtendedCharSet ), Convert.ToInt32( value ) ) == true )
                {
                    ret = true;
                }

            }
            catch
            {
                ret = false;
            }
            // The out value is always assigned, even when ret is false, because C# requires it. In
            // that case it is just the raw char cast to the enum, and is only meaningful when the
            // method returns true.
            extChar = (H8ExtendedCharSet)value;

            return ret;
        }
    }

    /// <summary>
    /// Class for handling IP Address Configuration Event Data
    /// </summary>
    public class FeedbackEventIPAddressConfig : EventArgs
    {
        /// <summary>
        /// Both addresses are set only through the constructors, so the object cannot be changed
        /// after it is built.
        /// </summary>
        System.Net.IPAddress _systemAddress;
        System.Net.IPAddress _passThruAddress;

        /// <summary>
        /// Overridable: Empty value specifically and only used by the MessageReceived event for the 3G Global Connection for
        /// communication to the Service that a default value should be sent.
        /// </summary>
        public static readonly FeedbackEventIPAddressConfig Empty = new FeedbackEventIPAddressConfig( System.Net.IPAddress.None, System.Net.IPAddress.None );

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventIPAddressConfig( System.Net.IPAddress systemAddress, System.Net.IPAddress passThruAddress ) { PassThruAddress = passThruAddress; SystemAddress = systemAddress; }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventIPAddressConfig( string systemAddress, string passThruAddress ) { PassThruAddress = System.Net.IPAddress.Parse( passThruAddress ); SystemAddress = System.Net.IPAddress.Parse( systemAddress ); }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventIPAddressConfig( byte[] systemAddress, byte[] passThruAddress ) { PassThruAddress = new System.Net.IPAddress( passThruAddress ); SystemAddress = new System.Net.IPAddress( systemAddress ); }

        /// <summary>
        /// Gets the System address
        /// </summary>
        public System.Net.IPAddress SystemAddress { get { return _systemAddress; } private set { _systemAddress = value; } }

        /// <summary>
        /// Gets the PassThru address
        /// </summary>
        public System.Net.IPAddress PassThruAddress { get { return _passThruAddress; } private set { _passThruAddress = value; } }
    }

    /// <summary>
    /// Class for handling Language configuration Event Data
    /// </summary>
    public class FeedbackEventLanguageConfig : EventArgs
    {
        /// <summary>
        /// The VCI support flag defaults to true, including through the one-argument constructor.
        /// </summary>
        string _language = String.Empty;
        bool _languageSupportedByVCI = true;

        /// <summary>
        /// Overridable: Empty value specifically and only used by the MessageReceived event for the 3G Global Connection for
        /// communication to the Service.
        /// </summary>
        public static readonly FeedbackEventLanguageConfig Empty = new FeedbackEventLanguageConfig();

        /// <summary>
        /// Constructor:  default initalise values
        /// </summary>
        public FeedbackEventLanguageConfig() { _language = String.Empty; _languageSupportedByVCI = true; }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventLanguageConfig( string language ) { Language = language; }

        /// <summary>
        /// Constructor: Construct with specific values
        /// </summary>
        public FeedbackEventLanguageConfig( string language, bool vciSupport ) { Language = language; LanguageSupportedByVCI = vciSupport; }

        /// <summary>
        /// Property: Gets or sets the Language.
        /// </summary>
        public string Language { get { return _language; } set { _language = value; } }

        /// <summary>
        /// Property: Gets or sets a value indicating whether the current language is supported on the VCI.
        /// </summary>
        public bool LanguageSupportedByVCI { get { return _languageSupportedByVCI; } set { _languageSupportedByVCI = value; } }
    }

    /// <summary>
    /// Defines a message response
    /// </summary>
    public class FeedbackEventResponse
    {
        /// <summary>
        /// The caption is an empty string when none is given, never null from the one-argument
        /// constructor.
        /// </summary>
        FeedbackEventResponseType _responseType;
        string _caption;

        /// <summary>
        /// Property: Gets the response type
        /// </summary>
        public FeedbackEventResponseType ResponseType { get { return _responseType; } }

        /// <summary>
        /// Property: Gets the response caption
        /// </summary>
        public string Caption { get { return _caption; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventResponse( FeedbackEventResponseType responseType, string caption ) { _responseType = responseType; _caption = caption; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FeedbackEventResponse( FeedbackEventResponseType responseType ) { _responseType = responseType; _caption = String.Empty; }
    }
}
