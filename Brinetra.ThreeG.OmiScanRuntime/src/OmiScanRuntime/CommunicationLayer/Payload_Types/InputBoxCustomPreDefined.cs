/*
 * Extends the base input-box parser for pre-defined boxes. After the base constructor runs, it
 * reads the sub-type and string format, then walks the message with one running position. For the
 * Date, VIN and I3C sub-types it sets the box and form types, validation rules, prompt text and
 * default values. Other sub-types keep only what the base and the first fields set.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    #region Custom Predefined

    public class InputBoxCustomPreDefined : SELLATIXInputBoxParser
    {
        public InputBoxCustomPreDefined(SELLATIXInputBox.enuInputBoxTypes inputBoxType, List<byte> messageBytes)
            : base(inputBoxType, messageBytes)
        {
            // BYTE 2: pre-definen type
            int iCharPos = 2;
            // iCharPos starts at 2 and is pre-incremented before every read. The sub-type
            // therefore comes from byte 3, the string format from byte 4 and, only for LangId, the
            // language id from byte 5. Text starts at byte 5, or at byte 6 when a language id is
            // present.
            SELLATIXInputBox.enuPreDefinedTypes _preDefinedBoxType = (SELLATIXInputBox.enuPreDefinedTypes)messageBytes[++iCharPos];
            this.PreDefinedBoxType = _preDefinedBoxType;
            // BYTE 3: item1 - string format
            this.StringFormat = (SELLATIXInputBox.enuStringFormats)messageBytes[++iCharPos];
            if (this.StringFormat == SELLATIXInputBox.enuStringFormats.LangId)
            {
                //BYTE 4 : item1 - ++++++ only if string format is 1 (i.e. Multilanguage)
                this.LanguageId = messageBytes[++iCharPos];
            }

            switch (_preDefinedBoxType)
            {
                case SELLATIXInputBox.enuPreDefinedTypes.Date:
                    {
                        //CUSTOMPREDEFINED STD FORMATTEDDATE
                        this.InputBoxType = SELLATIXInputBox.enuInputBoxTypes.PreDefined;
                        this.FormBaseType = SELLATIXInputBox.enuFormBaseTypes.Date;

                        //BYTE 4 to n : item1 - text
                        TextMultiLang = this.ItemFromMsg(messageBytes, ++iCharPos, out iCharPos);
                    }
                    break;
                case SELLATIXInputBox.enuPreDefinedTypes.Vin:
                    {
                        this.InputBoxType = SELLATIXInputBox.enuInputBoxTypes.Custom;
                        this.FormBaseType = SELLATIXInputBox.enuFormBaseTypes.Standard;
                        // Allows only uppercase letters and digits, excluding I, O and Q; min and
                        // max are both set to the text "17".
                        this.InputRegex = @"^[A-HJ-NPR-Z0-9]*$";
                        this.InputMax = "17";
                        this.InputMin = "17";

                        //BYTE 4 to n : item1 - text
                        TextMultiLang = this.ItemFromMsg(messageBytes, ++iCharPos, out iCharPos);

                        //item[17]-default value (17 bytes)
                        this.DefaultValue = ScanMath.stringFromZeroTermBytes(messageBytes, iCharPos, out iCharPos, true);
                    }
                    break;
                case SELLATIXInputBox.enuPreDefinedTypes.I3C:
                    {
                        this.InputBoxType = SELLATIXInputBox.enuInputBoxTypes.Custom;
                        this.FormBaseType = SELLATIXInputBox.enuFormBaseTypes.Standard;
                        // Same character set as the VIN pattern but also excluding V. The min and
                        // max here are read from the message instead of being fixed.
                        this.InputRegex = @"^[A-HJ-NPR-UW-Z0-9]*$";

                        //BYTE 4 to n : item1 - text
                        TextMultiLang = this.ItemFromMsg(messageBytes, ++iCharPos, out iCharPos);

                        //item[16]-default value (16 bytes)
                        this.DefaultValue = ScanMath.stringFromZeroTermBytes(messageBytes, iCharPos, out iCharPos, true);

                        //item[4]-min(4 bytes)-min 
                        this.InputMin = ScanMath.stringFromZeroTermBytes(messageBytes, iCharPos, out iCharPos, true);

                        //item[4]-max (4 bytes)- max
                        this.InputMax = ScanMath.stringFromZeroTermBytes(messageBytes, iCharPos, out iCharPos, true);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
