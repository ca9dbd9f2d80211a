/*
 * Decodes the scan tool's language-support reply into the active language and a list of supported
 * languages, and maps each language to and from a culture code string. The reply must be exactly
 * nine bytes: byte 2 is the active language and bytes 3 to 8 hold up to six supported languages,
 * with 0xFF marking an unused slot. The two static methods are inverses for every language they
 * list, because FromCutureCode compares upper-cased text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class LanguageSupport
    {
        /// <summary>
        /// Any other length makes the constructor throw ArgumentException rather than return a
        /// partly filled object.
        /// </summary>
        private const int _size = 9;

        private const int _activeLanguageIdx = 2;
        private const int _supportedLanguagesIdx = 3;

        private const int _noSupportDefined = 0xFF;

        /// <summary>
        /// Initialised here so ActiveLanguage and SupportedLanguages are never null. The list is
        /// returned as the live instance, so callers that add to it change this object.
        /// </summary>
        private ScanToolLanguage _activeLanguage = new ScanToolLanguage();
        public ScanToolLanguage ActiveLanguage
        {
            get { return _activeLanguage; }
        }

        private List<ScanToolLanguage> _supportedLanguages = new List<ScanToolLanguage>();
        public List<ScanToolLanguage> SupportedLanguages
        {
            get { return _supportedLanguages; }
        }
        public LanguageSupport(List<byte> messageBytes)
        {

            if (messageBytes.Count == _size)
            {
                // The byte is cast straight to the enum without a range check, so an undefined
                // byte gives an undefined ScanToolLanguage value.
                _activeLanguage = (ScanToolLanguage)messageBytes[_activeLanguageIdx];

                // Copies the six bytes from index 3 to the end. GetRange returns a new list, so
                // removing placeholders below leaves messageBytes untouched.
                List<byte> supported = messageBytes.GetRange(_supportedLanguagesIdx,
                                                              messageBytes.Count - _supportedLanguagesIdx);
                // Remove drops only the first match, hence the loop. For example, slots 01 02 FF
                // FF FF FF leave two languages in their original order.
                while (supported.Contains(_noSupportDefined))
                {
                    supported.Remove(_noSupportDefined);
                }

                foreach (byte langByte in supported)
                {
                    _supportedLanguages.Add((ScanToolLanguage)langByte);

                }
            }
            else
            {
                throw new ArgumentException("STCLanguageSupport response invalid message size");
            }
        }

        ///<summary>
        ///Returns culture code as per HMI 2.4 standard.
        /// and the Language display names XML file
        ///</summary>
        static public string ToCutureCode(ScanToolLanguage scanToolLanguage)
        {
            // Any value without a case here falls to the default and gives an empty string.
            switch (scanToolLanguage)
            {
                case ScanToolLanguage.English:
                    return @"en-GB";
                case ScanToolLanguage.French:
                    return @"fr-FR";
                case ScanToolLanguage.German:
                    return @"de-DE";
                case ScanToolLanguage.Dutch:
                    return @"nl-NL";
                case ScanToolLanguage.Italian:
                    return @"it-IT";
                case ScanToolLanguage.Portuguese:
                    return @"pt-PT";
                case ScanToolLanguage.Spanish:
                    return @"es-ES";
                case ScanToolLanguage.Japanese:
                    return @"jp-JP";
                case ScanToolLanguage.Greek:
                    return @"el-GR";
                case ScanToolLanguage.AmericanEnglish:
                    return @"en-US";
                case ScanToolLanguage.AmericanSpanish:
                    return @"es-MX";
                // These codes are upper-case in both methods. FromCutureCode upper-cases its
                // input, so either 'TR-TR' or 'tr-tr' reads back as Turkish.
                case ScanToolLanguage.Turkish:
                    return @"TR-TR";
                case ScanToolLanguage.Polish:
                    return @"PL-PL";
                case ScanToolLanguage.Czech:
                    return @"CS-CZ";
                case ScanToolLanguage.Russian:
                    return @"RU-RU";
                case ScanToolLanguage.Romanian:
                    return @"RO-RO";
                default:
                    return string.Empty;
            }
        }

        public static ScanToolLanguage FromCutureCode(string code)
        {
            // Upper-casing with the invariant culture makes the match case-insensitive, so 'en-gb'
            // gives English. A null code throws from ToUpper, and unknown text gives
            // ScanToolLanguage.Invalid.
            switch (code.ToUpper(CultureInfo.InvariantCulture))
            {
                case @"EN-GB":
                    return ScanToolLanguage.English;
                case @"FR-FR":
                    return ScanToolLanguage.French;
                case @"DE-DE":
                    return ScanToolLanguage.German;
                case @"NL-NL":
                    return ScanToolLanguage.Dutch;
                case @"IT-IT":
                    return ScanToolLanguage.Italian;
                case @"PT-PT":
                    return ScanToolLanguage.Portuguese;
                case @"ES-ES":
                    return ScanToolLanguage.Spanish;
                case @"JP-JP":
                    return ScanToolLanguage.Japanese;
                case @"EL-GR":
                    return ScanToolLanguage.Greek;
                case @"EN-US":
                    return ScanToolLanguage.AmericanEnglish;
                case @"ES-MX":
                    return ScanToolLanguage.AmericanSpanish;
                case @"TR-TR":
                    return ScanToolLanguage.Turkish;
                case @"PL-PL":
                    return ScanToolLanguage.Polish;
                case @"CS-CZ":
                    return ScanToolLanguage.Czech;
                case @"RU-RU":
                    return ScanToolLanguage.Russian;
                case @"RO-RO":
                    return ScanToolLanguage.Romanian;
                default:
                    return ScanToolLanguage.Invalid;
            }
        }
    }
}
