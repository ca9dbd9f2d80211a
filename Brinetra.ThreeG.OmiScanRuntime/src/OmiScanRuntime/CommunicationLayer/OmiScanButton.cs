/*
 * Holds one button's data: the key it sends (Value), a caption or caption lookup id, a Persistence
 * flag and a read-only ButtonType. Most public constructors chain into the private four-argument
 * constructor. The key-only constructor instead derives the type from the key. The lookup-id
 * constructor sets no type at all. Caption, CaptionId, Value and Persistence can change after
 * construction, but Type is fixed once the object is built.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class OmiScanButton
    {
        /// <summary>
        /// The default button is H8Defined, has an empty caption, sends NO_KEY and is not
        /// persistent.
        /// </summary>
        public OmiScanButton() : this(ButtonType.H8Defined, string.Empty, ScanToolKeys.NO_KEY, false)
        { }

        public OmiScanButton(ScanToolKeys value)
        {
            CaptionId = 0;
            Caption = string.Empty;
            Value = value;
            Persistence = false;
            // Keys outside the six mapped in ConvertToOmiScanButton raise ArgumentException there.
            // The catch turns that into H8Defined, so this constructor does not throw for an
            // unmapped key.
            try
            {
                _type = ConvertToOmiScanButton(value);
            }
            catch
            {
                _type = ButtonType.H8Defined;
            }
        }

        public OmiScanButton(string caption, ScanToolKeys value)
            : this(ButtonType.H8Defined, caption, value, false)
        { }

        public OmiScanButton(ButtonType type, ScanToolKeys value)
            : this(type, string.Empty, value, false)
        {
            // This check runs only after the chained constructor has finished, so an H8Defined
            // request throws from an already built object. In the shown constructors, the
            // H8Defined buttons come from the default constructor, the caption constructors and
            // the key fallback.
            if (type == ButtonType.H8Defined)
            {
                throw new Exception("Invalid button type requested");
            }
        }

        public OmiScanButton(string caption, ScanToolKeys value, bool persistence)
            : this(ButtonType.H8Defined, caption, value, persistence)
        { }

        public OmiScanButton(ButtonType type, ScanToolKeys value, bool persistence)
            : this(type, string.Empty, value, persistence)
        {
            if (type == ButtonType.H8Defined)
            {
                throw new Exception("Invalid button type requested");
            }
        }

        /// <summary>
        /// Creates an new Button based on the properties passed in.
        /// </summary>
        /// <param name="Key">The scan tool key that will be pressed, when button is clicked on OA's end</param>
        /// <param name="LookUpId">The Lookup id is used to get the ascii caption from the Lookup table</param>
        /// <param name="ASCIIText">The ascii text is the temporary text displayed by the button until the 
        /// Lookup table has been read</param>
        /// <param name="persistence"></param>
        public OmiScanButton(ScanToolKeys Key, int LookUpId, string ASCIIText, bool persistence)
        {
            // _type is not assigned here, so Type returns the ButtonType value backed by zero.
            Value = Key;
            Caption = ASCIIText;
            CaptionId = LookUpId;
            Persistence = persistence;
        }


        private OmiScanButton(ButtonType type, string caption, ScanToolKeys value, bool persistence)
        {
            // CaptionId stays 0 on every chained path; only the lookup constructor or the setter
            // makes it non-zero.
            CaptionId = 0;
            _type = type;
            Caption = caption;
            Value = value;
            Persistence = persistence;
        }

        private readonly ButtonType _type;

        public ButtonType Type
        {
            get
            {
                return _type;
            }
        }

        public string Caption
        {
            get;
            set;
        }

        public int CaptionId
        {
            get;
            set;
        }

        public ScanToolKeys Value
        {
            get;
            set;
        }

        public bool Persistence
        {
            get;
            set;
        }

        private static ButtonType ConvertToOmiScanButton(ScanToolKeys key)
        {
            // The map is rebuilt on every call. For example, GOBACK yields Back, while NO_KEY is
            // absent and throws ArgumentException.
            var dicionary = new Dictionary<ScanToolKeys, ButtonType>()
            {
                { ScanToolKeys.ACCEPT, ButtonType.Accept },
                { ScanToolKeys.DOWN, ButtonType.Down },
                { ScanToolKeys.EXCLEMATION, ButtonType.Exclemation },
                { ScanToolKeys.GOBACK, ButtonType.Back },
                { ScanToolKeys.LEFT_RIGHT, ButtonType.LeftRight },
                { ScanToolKeys.UP, ButtonType.Up }
            };

            ButtonType foundOmiScanButton;
            if (!dicionary.TryGetValue(key, out foundOmiScanButton))
            {
                throw new ArgumentException("Invalid ScanToolKeys specified");
            }
            return foundOmiScanButton;
        }
    }
}
