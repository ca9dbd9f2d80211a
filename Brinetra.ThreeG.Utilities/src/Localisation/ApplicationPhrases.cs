/*
 * Maps user-interface keys to text in one culture, read from an AppPhrases.xml file in the
 * directory that FolderPath.GetCurrentDirectory returns. The static constructor runs
 * LanguageUpdated once. It deserialises the file into a Phrases object and flattens it into the
 * _phrases dictionary, keeping for each mnemonic the first translation whose Culture equals
 * _culture. Callers look text up with Text, by a Mnemonic value or by a raw key string, and get
 * the key itself back when no translation is held. SetLanguage derives a culture from a
 * CultureInfo name and rebuilds the dictionary; setting AppCulture alone does not rebuild it, so
 * LanguageUpdated must follow.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Utilities.Localisation
{
    /// <summary>
    /// This is a list of all the mnemonics in the application.
    /// </summary>
    public static class ApplicationPhrases
    {
        /// <summary>
        /// Each member's name, as produced by ToString, is the key matched against the Mnemonic
        /// attribute of the XML entries. Renaming a member changes which entry it finds, while
        /// reordering or inserting members has no effect on lookup. Matching is case-sensitive
        /// because the dictionary uses the default string comparer, so systemName looks up the key
        /// "systemName" and would not find an entry written as "SYSTEMNAME".
        /// </summary>
        public enum Mnemonic
        {
            HOME_PAGE_TITLE,
            SPECIAL_FUNCTIONS_TITLE,
            JOBSHEET_PAGE_TITLE,
            OSCILLOSCOPE_PAGE_TITLE,
            TECHNICAL_DATA_TITLE,
            HELP_PAGE_TITLE,
            WEB_PORTAL_TITLE,
            BATTERY_CHARGE_PAGE_TITLE,
            FUNCTIONAL_TEST_PAGE_TITLE,
            EOL_TEST_PAGE_TITLE,
            FAULT_MANAGEMENT_PAGE_TITLE,
            RECTIFICATION_AREA_PAGE_TITLE,
            VEHICLE_CONFIGURATION_PAGE_TITLE,
            FAULT_PAGE_TITLE,
            LIVEDATA_PAGE_TITLE,
            ACTUATOR_PAGE_TITLE,
            TUNE_PAGE_TITLE,
            SETTINGS_PAGE_TITLE,
            VEHICLEINFO_PAGE_TITLE,
            PERFORMANCEINFO_PAGE_TITLE,
            GUIDEDROUTINE_PAGE_TITLE,
            SYSTEMTEST_PAGE_TITLE,
            SELFTEST_PAGE_TITLE,
            TECH_INFO_PAGE_TITLE,
            DIAGNOSTICS_PAGE_TITLE,
            PICO_SCOPE_PAGE_TITLE,
            E_GUIDED_PAGE_TITLE,
            RDS_PAGE_TITLE,
            VEHICLE_CONFIG_TITLE,
            MEMORY_READ_PAGE_TITLE,
            WEB_BROWSER_PAGE_TITLE,
            VEHICLE_STATUS_PAGE_TITLE,
            FINAL_INSPECTION_PAGE_TITLE,
            PRE_DELIVERY_INSPECTION_PAGE_TITLE,
            TRANSPONDER_LEARN_PAGE_TITLE,
            WHEEL_ALIGNMENT_PAGE_TITLE,
            PARTSCATALOGUE_PAGE_TITLE,
            SRS_CONFIG_PAGE_TITLE,
            SHUTDOWN_PAGE_TITLE,
            VEHICLECONF_PAGE_TITLE,
            VEHICLE_SELECTION_PAGE_TITLE,
            ISMART_PAGE_TITLE,
            EGUIDED_PAGE_TITLE,
            SPECIAL_FUNCTIONS_PAGE_TITLE,
            FLASH_PROGRAMMING_PAGE_TITLE,
            MTIS_PAGE_TITLE,
            SETTINGS_LOADED_ASSEMBLIES_TITLE,
            SETTINGS_VERSION_TITLE,
            SETTINGS_CODEBASE_TITLE,
            SETTINGS_VCI_VERSION_TITLE,
            SETTINGS_VCI_SERIAL_TITLE,
            TECHCENTRE_TITLE,
            APPLICATION_VERSION,
            APPLICATION_RELEASE_DATE,
            SETTINGS_QUESTION_CONFIGURE_VCI,
            GENERIC_READY,
            GENERIC_DONE,
            GENERIC_DESCRIPTION,
            GENERIC_DATA,
            GENERIC_UNIT,
            GENERIC_STATUS,
            GENERIC_EVENT,
            GENERIC_GROUP,
            GENERIC_CATEGORY,
            GENERIC_TYPE,
            GENERIC_PROCESSING_REQUEST,
            GENERIC_OK,
            GENERIC_REMOVE,
            GENERIC_CANCEL,
            GENERIC_PAGE,
            GENERIC_OF,
            GENERIC_SELECTED_ITEMS,
            GENERIC_AVAILABLE_ITEMS,
            GENERIC_VIEW_ITEMS,
            GENERIC_ADD_SELECTED_ITEMS,
            GENERIC_REMOVE_SELECTED_ITEMS,
            GENERIC_AVAILABLE_GROUPS,
            GENERIC_SHOW_PREVIOUS_PAGE,
            GENERIC_SHOW_NEXT_PAGE,
            GENERIC_PROCESSING_WAIT,
            GENERIC_ERROR_CODE,
            GENERIC_WELCOME_TO_TECHCNETRE,
            GENERIC_VIN,
            GENERIC_VIN_AS_READ,
            GENERIC_VIN_AS_ENTERED,
            GENERIC_MANUFACTURER,
            GENERIC_SYSTEM,
            GENERIC_ECUNAME,
            GENERIC_MODEL,
            GENERIC_MARKET,
            GENERIC_MODEL_YEAR,
            GENERIC_HARDWARE_NUMBER,
            GENERIC_CALIBRATION_NUMBER,
            GENERIC_SERIAL_NUMBER,
            GENERIC_WARNING,
            GENERIC_APP_EXIT_QUESTION,
            GENERIC_CONFIRM_EXIT,
            GENERIC_INSTANCE_RUNNING,
            GENERIC_ERROR_CLOSE,
            GENERIC_ERROR,
            GENERIC_UNABLE_TO_LOAD_PLUGIN,
            GENERIC_INVALID_PLUGIN,
            GENERIC_NO_CONFIG_FILE,
            GENERIC_NO_CONFIG_FILE_SECTION,
            GENERIC_MILEAGE,
            GENERIC_YES,
            GENERIC_NO,
            GENERIC_ABORT,
            GENERIC_RETRY,
            GENERIC_IGNORE,
            GENERIC_ACCEPT,
            GENERIC_BACK,
            GENERIC_FORWARD,
            GENERIC_DOWN,
            GENERIC_OFF,
            GENERIC_ON,
            GENERIC_UP,
            GENERIC_RESULT,
            GENERIC_NO_MATCHING_RECORDS,
            GENERIC_INVALID_DATA_ENTRY,
            GENERIC_NAME,
            GENERIC_DEALER_NAME,
            GENERIC_ADDRESS1,
            GENERIC_ADDRESS2,
            GENERIC_PHONE_NO,
            GENERIC_OPTIONS,
            GENERIC_RECORD,
            GENERIC_ALERT,
            GENERIC_START,
            GENERIC_STOP,
            GENERIC_GREATER_THAN,
            GENERIC_LESS_THAN,
            GENERIC_INFORMATION,
            GENERIC_HOME,
            GENERIC_UPDATE,
            GENERIC_INTERROGATING_ECU,
            GENERIC_CODING_FAIL,
            GENERIC_MONTH_APR,
            GENERIC_MONTH_AUG,
            GENERIC_MONTH_DEC,
            GENERIC_MONTH_FEB,
            GENERIC_MONTH_JAN,
            GENERIC_MONTH_JUL,
            GENERIC_MONTH_JUN,
            GENERIC_MONTH_MAR,
            GENERIC_MONTH_MAY,
            GENERIC_MONTH_NOV,
            GENERIC_MONTH_OCT,
            GENERIC_MONTH_SEP,
            VS_VEHICLE_SELECTION,
            VS_VEHICLE_DETAILS,
            VS_VEHICLE_REGISTRATION,
            VS_VEHICLE_FROM_DECODED_VIN,
            VS_DECODED_VEHICLE_OK1,
            VS_DECODED_VEHICLE_OK2,
            VS_DECODED_VEHICLE_OK3,
            VS_DECODED_VEHICLE_FAIL1,
            VS_DECODED_VEHICLE_FAIL2,
            VS_DECODED_VEHICLE_FAIL3,
            VS_VALIDATED_VEHICLE_FAIL1,
            VS_ENTER_VIN,
            VS_SELECT_SYSTEM,
            VS_NO_VIN_ENTERED,
            VS_LOOKUP_VEHICLE_DETAILS,
            VS_LOOKUP_VIN_DETAILS,
            VS_SELECT_MODEL,
            VS_SELECT_TYPE,
            VS_SELECT_MARKET,
            VS_SELECT_MODELYEAR,
            VS_CUSTOMER_DETAILS,
            VS_FIRST_NAME,
            VS_SURNAME,
            VS_TELEPHONE,
            VS_MOBILE,
            VS_ADDRESS,
            VS_CITY,
            VS_COUNTY,
            VS_POSTCODE,
            VS_UNABLE_TO_READ_VIN,
            VS_VEHICLE_SELECTION_OPTIONS,
            VS_MANUAL_VEHICLE_SELECTION,
            VS_AUTOMATIC_VEHICLE_SELECTION,
            VS_SELECTION_REQUIRED,
            VS_UNABLE_TO_READ_SERIAL_NO,
            VS_STARTCOMMS_FAILURE,
            MTP_VS_BACK,
            LD_LIVE_DATA,
            LD_SAVE_DATA,
            LD_RECORD_DATA,
            LD_SAVED_DATA,
            LD_STOP_LIVE_DATA_READING,
            LD_START_LIVE_DATA_READING,
            LD_PAUSE_LIVE_DATA_READING,
            LD_LIVE_DATA_EXPLORER,
            LD_VIEW_GRAPH_LAYOUT,
            LD_VIEW_LIST_LAYOUT,
            LD_SAVE_PROMPT,
            LD_FILE_SAVE_OK,
            LD_FILE_SAVE_NOK,
            LD_FILE_OPEN_FAILED,
            LD_CONFIRM_DELETE,
            LD_ENTER_FILENAME,
            LD_CLOSE_FILE,
            LD_DELETE_FILE,
            LD_FAST_FORWARD,
            LD_OPEN_FILE,
            LD_PAUSE_REPLAY,
            LD_START_REPLAY,
            LD_STOP_REPLAY,
            LD_SAVED_DATA_INSTRUCTION,
            LD_TRIGGERS,
            LD_SOUND_SYSTEM_BEEP,
            LD_ACTION,
            LD_EVALUATION,
            LD_ON_VALUE,
            LD_OFF_VALUE,
            LD_TRIGGERTYPE,
            LD_TRIGGERVALUE,
            LD_AUDIBLE,
            LD_GRAPH_CHANGE,
            LD_GRAPH_CLOSE,
            LD_GRAPH_CONTRACTAXIS,
            LD_GRAPH_ENABLECROSSHAIR,
            LD_GRAPH_EXPANDAXIS,
            LD_GRAPH_SCROLLLEFT,
            LD_GRAPH_SCROLLRIGHT,
            LD_GRAPH_VIEWENTIREGRAPH,
            LD_GRAPH_ALARMSTRIGGERS,
            LD_GRAPH_ZOOM,
            GR_GUIDED_ROUTINES,
            GR_WELCOME_TO_GUIDED_ROUTINE,
            GR_SELECT_ROUTINE,
            GR_ARE_YOU_SURE_YOU_WISH_TO_EXIT,
            GR_COMPLETED_SUCCESSFULLY,
            GR_COMPLETED_UNSUCCESSFULLY,
            GR_PLEASE_WAIT,
            GR_SUMMARY_STRING,
            GR_NEW_GUIDED_ROUTINE,
            GR_SIA_RESET,
            GR_STEERING_ZERO_CALIBRATION,
            GR_DEFLATE_ROUTINE,
            GR_READ_SET_ECU_MODE,
            GR_READ_SET_TOLERANCE_MODE,
            GR_PB_MOUNTING_POSN,
            GR_PB_UNJAM_POSN,
            GR_PB_LATCH_POSN,
            GR_EXIT_DEFLATION_MODE,
            GR_LONG_ACC_CALIB,
            GR_FUEL_PRIME_ROUTINE,
            PS_WELCOME_TO_PRODUCTION_SYSTEM,
            PS_SELECT_PRODUCTION_STATION,
            FC_FAULT_CODE,
            FC_FAULTS_CLEARED,
            FC_UNABLE_TO_CLEAR_FAULTS,
            FC_ARE_YOU_SURE,
            FC_UNABLE_TO_READ,
            FC_FREEZE_FRAME,
            FC_NO_FREEZE_FRAME,
            FC_FAULT_CAUSING_FREEZE_FRAME,
            FC_UNABLE_TO_READ_FREEZE_FRAME,
            FC_NUM_FAULTS_READ,
            FC_FIXED_FAULT_CODE,
            FC_NOT_ALL_FAULTS_CLEARED,
            FC_ALL_FAULT_CODES,
            FC_READ_FAULT_CODES,
            FC_NO_FAULT_CODES,
            FC_REPLACE_MOD_CRASH_EVENTS_STORED,
            FC_FAULT_MANAGER,
            FC_SEARCH_RESULTS,
            FC_FULL_FAULT_LIST,
            FC_FULL_SYSTEM_DTC_LIST,
            FC_DESCRIPTION,
            FC_FAULT_DIAGNOSIS,
            FC_FREEZE_FRAME_RESULTS,
            FC_FAULT_CODE_EXPLORER,
            FC_CLEAR_FAULT_CODES,
            FC_READ_FREEZE_FRAME,
            FC_STOP_FAULTS_READ,
            FC_PENDING_FAULTS,
            FC_FREEZE_FAULTS,
            MTP_FC_UNKNOWN_FAULT_CODE,
            ST_OBD_TEST_RESULTS,
            ST_TEST_RESULTS,
            ST_AVAILABLE_TESTS,
            ST_SYSTEM_TESTS,
            ST_O2_SENSOR_TESTS,
            ST_O2_SENSORS,
            ST_AVAILABLE_TESTS_FOR,
            ST_NO_O2_TESTS_AVAILABLE,
            ST_NO_O2_SENSORS_AVAILABLE,
            ST_TEST_NOT_SUPPORTED,
            ODST_ODST_RESULTS,
            ODST_SELF_TESTS,
            PI_PERFORMANCE_INFORMATION,
            PI_PERFORMANCE_INFORMATION_RESULTS,
            PI_READ_PERFORMANCE_INFORMATION,
            PI_PERFORMANCE_DATA_READ_OK,
            PI_PERFORMANCE_DATA_READ_FAIL,
            PI_PATH_INSTRUCTION,
            PI_SAVED_INSTRUCION,
            PI_PRINT_PERFORMANCE_DATA,
            PI_BEFORE_PROG_PRINT_OFF_PERF_HIST,
            PI_CLICK_OK_TO_PRINT_PI,
            VI_VEHICLE_INFORMATION,
            VI_VEHICLE_INFORMATION_RESULTS,
            VI_VEHICLE_INFORMATION_READ_OK,
            VI_VEHICLE_INFORMATION_READ_FAIL,
            VI_READ_VEHICLE_INFORMATION,
            VI_READING_VEHICLE_INFORMATION,
            VI_VCI_LANGUAGE_MISMATCH,
            VC_ONLY_DEFAULT_VALUE,
            VC_IS_PERMITTED_FOR_OPTION,
            VC_ANALOGUE_VALUES_BETWEEN_0_255,
            VC_UNABLE_TO_READ_VC,
            VC_WRITE_CONFIG_TO_VEHICLE,
            VC_COMPLETED_SUCCESSFULLY,
            VC_CONFIG_FAILED,
            FO_FORCE_OUTPUT,
            FO_UNABLE_TO_ADD_OVER_LIMIT,
            FO_ACTUATOR_TEST_MANAGER,
            FO_START_FORCE_DATA,
            FO_STOP_FORCE_DATA,
            FO_ENSURE_ENGINE_NOT_RUNNING,
            FO_ENSURE_ENGINE_NOT_RUNNING_EXTRA,
            FO_UNABLE_TO_ADD_EXCLUSIVE,
            FO_UNABLE_START_OUTPUT_SESSION,
            FO_ACTUATOR_ERROR_START,
            FO_ACTUATOR_ERROR_STOP,
            FO_ACTUATOR_STATE_TITLE,
            FO_ACTUATOR_STATE_NONE,
            FO_ACTUATOR_WARNING,
            TI_NO_SEARCH_RESULTS,
            TI_TECHNICAL_INFORMATION,
            TI_DOCUMENTS,
            TI_BROWSE_FILES,
            TI_DOCUMENT_LIST,
            TI_FOLDERS,
            TI_SEARCH,
            TI_SEARCH_CRITERIA,
            TI_CONTAINING_TEXT,
            TI_LOOK_IN,
            TI_SEARCH_FOR_FILES_NAMED,
            TI_SEARCH_RESULTS,
            TI_RECENT_FILES,
            TI_RECENT_VIEWED_FILES,
            TI_VIEW_FILES,
            TI_ALL_SECTIONS,
            TD_ECU_PROGRAMMING,
            TD_START_DOWNLOAD,
            TD_CURRENTLY_PROGRAMMING,
            TD_REPROGRAMMING_STATUS,
            TD_PRESS_DOWNLOAD_BUTTON_TO_BEGIN,
            TD_FOLLOW_INSTRUCTIONS_CAREFULLY,
            TD_DONT_SWITCH_IGN_TILL_INSTRUCTED,
            TD_ENSURE_LAPTOP_POWER_CONNECTED,
            TD_ENSURE_VEHICLE_POWER_CONNECTED,
            TD_ECU_PROGRAMMING_INSTRUCTIONS,
            TD_NO_PROGRAM_SELECTED,
            TD_WAITING_TO_START,
            TD_CHECKING_FOR_UPDATES,
            TD_REPROGRAMMING_ECU,
            TD_REPROGRAMMING_COMPLETE,
            TD_REPROGRAMMING_FAILED,
            TD_VEHICLE_UPTO_DATE,
            TD_WOULD_YOU_LIKE_TO_PROGRAM_IT_NOW,
            TD_A_NEW_PROGRAM_IS_AVAILABLE,
            TD_A_PROGRAM_IS_AVAILABLE,
            TD_NO_PROGRAMS_FOUND,
            TD_NO_VIN_ENTERED,
            TD_NO_VIN_READ,
            TD_ENTER_VIN_ON_HOME_SCREEN,
            TD_SWITCH_OFF_IGNITION,
            TD_WAITING_FOR_EMS_TO_POWER_DOWN,
            TD_FAILED_TO_INITIALISE_LIBRARY,
            TD_PROGRAM_FILE_NOT_AVAILABLE,
            TD_WOULD_YOU_LIKE_TO_MANUALLY_SELECT_PROGRAM,
            TD_MANUAL_PROGRAM_SELECTION,
            TD_PROGRAMS,
            TD_TUNE_FILES_NOT_FOUND,
            TD_PRESS_STOP_BUTTON_TO_ABORT,
            TD_STOP_DOWNLOAD,
            TD_ARE_YOU_SURE_YOU_WOULD_LIKE_TO_STOP_PROGRAM,
            TD_DONT_SWTICH_IGN_TILL_INSTRUCTED,
            TD_IF_UPGRADE_DO_NOT_PROGRAM,
            TD_CHECKING_T6_ECU_AWAKE,
            TD_POST_PROG_MESSAGE,
            TD_POST_PROG_FAULT_CLEAR_MESSAGE,
            MA_MEMORY_ACCESS,
            MA_READ_MEMORY,
            MA_START_ADDRESS,
            MA_END_ADDRESS,
            MA_LENGTH,
            MA_READ,
            MA_VALID,
            MA_INVALID_ADDRESS,
            MA_INVALID_LENGTH,
            MA_INVALID_DATA,
            JS_JOBSHEET_DATE,
            JS_REGISTRATION_NUMBER,
            JS_VIN_NUMBER,
            JS_VEHICLE_MAKE,
            JS_VEHICLE_MODEL,
            JS_TECHNICIAN,
            JS_ADDRESS_TITLE,
            JS_TELEPHONE_TITLE,
            JS_ACTIVITYDESCRIPTION,
            JS_CUSTOMER_TITLE,
            JS_SURNAME_TITLE,
            JS_COMPANY_NAME_TITLE,
            JS_MANUFACTURER_TITLE,
            JS_MILEAGE_TITLE,
            JS_MODEL_TITLE,
            JS_REGISTRATION_TITLE,
            JS_ACTIVITYRESULT,
            JS_DATE,
            JS_REGISTRATION_YEAR_TITLE,
            JS_COMMENTS_TITLE,
            JS_OPEN_JOB,
            JS_ACTIVITY_DELETE,
            JS_INVALID_DATA_ENTRY,
            JS_FAILED_TO_SAVE,
            JS_SAVED,
            JS_ACTIVITY_CANNOTAPPEND,
            JS_ACTIVITY_NOOPENJOBSHEET,
            JS_ACTIVITY_APPENDTOCURRENTJOB,
            JS_ACTIVITYAPPENDED,
            SET_SYSTEM_SETTINGS,
            SET_SETTINGS,
            SET_SUPPORT,
            SET_ABOUT,
            SET_RELEASE_NOTES,
            SET_SELECT_LANGUAGE,
            SET_SELECT_DEBUG,
            SET_CONFIRM,
            SET_NONE,
            SET_ALL,
            SET_ENGLISH,
            SET_TEST_LANGUAGE,
            SET_LANGUAGE,
            SET_LOGGING_SETTINGS,
            SET_LOG_PATH,
            SET_LOGGING_MODE,
            SET_MAX_FILE_SIZE,
            SET_NUMBER_BACKUPS,
            SET_COMMS_MESSAGES,
            SET_USER_INTERFACE,
            SET_USERGUIDE,
            SET_VCI_SETTINGS,
            SET_USB,
            SET_WIRELESS,
            SET_IP_ADDRESS,
            SET_CONFIG_DATA_SAVED,
            VCD_UPDATE_AVALOBLE_FOR_VCD_CURRRENT_AVAILABLE,
            VCD_ENSURE_POWER_NOT_REMOVED_FROM_VCD,
            VCD_CONNECTION_WARNING,
            VCD_UPDATE_AVALEBLE,
            VCD_UPDATE_SUCCESS,
            VCD_UPDATE_COMPLEATE,
            VCD_UPDATE_FAILED,
            VCD_READING_INTERFACE_VERSION,
            VCD_READING_INTERFACE_SERIAL,
            VCD_CHANGES_TO_LANGUAGE_SETTINGS,
            AUTODETECT_FAILURE,
            AUTODETECT_SUCCESS,
            AUTODETECT_WAKEUP_STEP,
            TNK_BC_INSTRUCTION1,
            TNK_BC_INSTRUCTION2,
            TNK_BC_INSTRUCTION3,
            TNK_BC_INSTRUCTION4,
            TNK_BC_SCANNED_VIN,
            TNK_BC_READ_SW_VERSION,
            TNK_BC_RESET_FORM,
            TNK_BC_RECORD_DATA,
            TNK_BC_INSTRUCTIONS_HEADER,
            TNK_BC_TAB_TITLE,
            TNK_FT_TEMP,
            TNK_EOL_TEMP,
            EMAIL_EMAIL,
            EMAIL_SMTP_HOST,
            EMAIL_SMTP_USERNAME,
            EMAIL_SMTP_PASSWORD,
            EMAIL_TO_ADDRESS,
            EMAIL_FROM_ADDRESS,
            BUG_DESCRIPTION,
            BUG_STEPS,
            BUG_ENTER_EMAIL,
            BUG_ENTER_NAME,
            BUG_UNABLE_TO_SEND,
            BUG_USE_THIS_FORM,
            BUG_CONTACT_DETAILS,
            BUG_CONTACT_NAME,
            BUG_CONTACT_EMAIL,
            BUG_BUG_TYPE,
            BUG_BUG_DESCRIPTION,
            BUG_STEPS_CARRIED,
            BUG_FEEDBACK_DETAILS,
            BUG_SELECT_BUG_TYPE,
            ECU_IDENT_PAGE_TITLE,
            WIZARD_ADMIN_WARNING_TEXT,
            WEB_BROWSER,
            systemName,
        }

        /// <summary>
        /// Holds the translated text for the current culture, keyed by mnemonic string. Each
        /// rebuild that gets past loading replaces it with a fresh dictionary. If the very first
        /// load throws before the assignment it stays null, which Text tolerates by returning the
        /// key. It is public and writable, so code outside this class can also replace or edit it.
        /// </summary>
        public static Dictionary<string, string> _phrases;
        /// <summary>
        /// Holds the last file content that was read successfully. It is only overwritten when the
        /// file exists and deserialises, so a rebuild after the file has disappeared reuses the
        /// previous content instead of clearing it.
        /// </summary>
        private static Phrases _appPhrases;
        /// <summary>
        /// Holds the culture that the dictionary is filtered by, compared with each translation's
        /// Culture using ==.
        /// </summary>
        private static Culture _culture;

        /// <summary>
        /// Builds the dictionary on first use of the class, before anything can have set _culture,
        /// so this first pass filters by the default value of Culture.
        /// </summary>
        static ApplicationPhrases()
        {
            LanguageUpdated();
        }

        /// <summary>
        /// The setter only stores the value. Text keeps returning the old culture's text until
        /// LanguageUpdated is called, which SetLanguage does itself.
        /// </summary>
        public static Culture AppCulture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        /// <summary>
        /// A missing file is not an error here and leaves _appPhrases as it was. A malformed file
        /// makes Deserialize throw, and that exception reaches the catch in LanguageUpdated.
        /// </summary>
        private static void DeserialisePhrases()
        {
            if (File.Exists(Path.Combine(FolderPath.GetCurrentDirectory(), "AppPhrases.xml")))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(Phrases));
                // The using block closes the reader even when Deserialize throws, so a failed load
                // does not keep the file open.
                using (var reader = new StreamReader(Path.Combine(FolderPath.GetCurrentDirectory(), "AppPhrases.xml")))
                {
                    _appPhrases = (Phrases)deserializer.Deserialize(reader);
                }
            }
        }

        /// <summary>
        /// Rereads the file and rebuilds _phrases for the current _culture. The whole body sits
        /// inside a catch-all, so the method never throws, and what is left in _phrases depends on
        /// where a failure happened.
        /// </summary>
        public static void LanguageUpdated()
        {
            try
            {
                // Loading runs before the new dictionary is assigned. If reading fails, the
                // previous _phrases, or null on the first run, stays in use.
                DeserialisePhrases();
                // From here a fresh, empty dictionary replaces the old one. If no file has ever
                // been loaded it stays empty, and Text returns every key unchanged.
                _phrases = new Dictionary<string, string>();
                if (_appPhrases != null)
                {
                    foreach (var phrase in _appPhrases.Phrase)
                    {
                        // An entry whose Translations is null makes this foreach throw. The catch
                        // then leaves the dictionary holding only the entries added before that
                        // entry.
                        foreach (var translation in phrase.Translations)
                        {
                            // Only translations in the current culture are kept. A mnemonic with
                            // no translation in this culture is therefore absent from the
                            // dictionary and falls back to its key in Text.
                            if (translation.Culture == _culture)
                            {
                                // When a mnemonic has two matching translations, or appears in two
                                // entries, the first one in file order wins. For example, two
                                // GENERIC_OK translations for the current culture with texts "OK"
                                // then "Okay" leave "OK". A null Mnemonic makes ContainsKey throw,
                                // which ends the rebuild at that point.
                                if (!_phrases.ContainsKey(phrase.Mnemonic))
                                {
                                    _phrases.Add(phrase.Mnemonic, translation.Text);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Ignore error - just so it can be made even when the AppPhrases.xml file
                // is not avaulable... as for Test harness.
            }
        }

        /// <summary>
        /// Looks the value up by its member name. For example, Mnemonic.GENERIC_OK is looked up as
        /// "GENERIC_OK", and when no translation is loaded the result is the string "GENERIC_OK"
        /// itself.
        /// </summary>
        public static string Text(Mnemonic value)
        {
            return Text(value.ToString());
        }

        /// <summary>
        /// Returns the translation for value, or value itself when the dictionary is null or lacks
        /// the key, so a missing phrase shows as its key instead of failing. A null value only
        /// passes through while _phrases is null; once the dictionary exists, ContainsKey throws
        /// ArgumentNullException for it.
        /// </summary>
        public static string Text(string value)
        {
            string s;
            if (_phrases != null && _phrases.ContainsKey(value))
            {
                s = _phrases[value];
            }
            else
            {
                s = value;
            }
            return s;
        }

        /// <summary>
        /// Turns a culture name into the text passed to EnumUtil.TryParse by joining its first two
        /// hyphen-separated parts, then rebuilds the dictionary. For example, "en-GB" splits into
        /// "en" and "GB" and becomes "enGB", and "fr" stays "fr". "zh-Hans-CN" becomes "zhHans",
        /// because parts after the second are dropped. An empty name yields an empty string.
        /// </summary>
        public static void SetLanguage(System.Globalization.CultureInfo info)
        {
            var split = info.Name.Split('-');
            Culture culture;
            // The success flag from TryParse is not checked. _culture therefore takes whatever
            // value the out parameter holds afterwards, even when the name matched nothing.
            EnumUtil.TryParse(split[0] + (split.Length > 1 ? split[1] : string.Empty), out culture);
            _culture = culture;
            // Rebuilding rereads the file from disk on every language change, so edits to the file
            // made while the application runs are picked up here.
            LanguageUpdated();
        }
    }
}
