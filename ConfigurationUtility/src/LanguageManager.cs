/*
 * Provides UI text in several languages from in-memory tables keyed by lowercase identifiers. The
 * first read of Instance builds one shared manager. It fills one table per language, registers
 * each table under a short code and copies a starting language code from a Language object.
 * Translator normalizes a key and looks it up in the table for the current code, then falls back
 * to the English table and finally to the key itself, so a failed lookup never throws to callers.
 * A pair of private helpers can list the English entries that a given table lacks and write them
 * to a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ConfigurationUtility
{
    /// <summary>
    /// Singleton: the constructor is private, so the only manager is the one the Instance getter
    /// creates, and all tables live on it.
    /// </summary>
    public class LanguageManager
    {
        /// <summary>
        /// Maps a language code ("de", "en", "it", "nl", "es", "fr", "si") to that language's
        /// key-to-text table; it is filled at the end of LoadAllLanguageTranslations and is the
        /// only structure Translator reads.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> languagetranslations;
        /// <summary>
        /// Per-language tables, created in the Instance getter and filled in
        /// LoadAllLanguageTranslations; once registered they are reached only through
        /// languagetranslations.
        /// </summary>
        Dictionary<string, string> de;
        Dictionary<string, string> it;
        Dictionary<string, string> nl;
        Dictionary<string, string> es;
        Dictionary<string, string> fr;
        Dictionary<string, string> si;
        /// <summary>
        /// English table, registered under "en"; it is the fallback for every missing key and the
        /// reference list GetMissingTranslations compares other tables against.
        /// </summary>
        Dictionary<string, string> defaultlanguage;
        /// <summary>
        /// Source of the starting language code; its CurrentLanguage is copied once when the
        /// singleton is built and is not read again in this class.
        /// </summary>
        Language language;

        /// <summary>
        /// Backing field for CurrentLanguage; it is null until the Instance getter assigns it, and
        /// a code with no registered table makes Translator use English.
        /// </summary>
        private string currentlanguage;

        /// <summary>
        /// Shared manager, null until the first read of Instance.
        /// </summary>
        private static LanguageManager instance = null;

        /// <summary>
        /// Private so that no other class can create a second manager; the Instance getter fills
        /// the tables instead.
        /// </summary>
        private LanguageManager()
        {
            
        }

        /// <summary>
        /// Lazily builds and returns the single manager, with every table loaded and the current
        /// language seeded.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                // Building happens only on the first read; later reads return the same object and
                // do not reload or reset the tables.
                if (instance == null)
                {
                    instance = new LanguageManager();
                    // The dictionaries must exist before LoadAllLanguageTranslations runs, because
                    // it adds entries to each one and then registers them; moving the load above
                    // these lines would throw a NullReferenceException.
                    instance.languagetranslations = new Dictionary<string, Dictionary<string, string>>();

                    instance.de = new Dictionary<string, string>();
                    instance.it = new Dictionary<string, string>();
                    instance.nl = new Dictionary<string, string>();
                    instance.es = new Dictionary<string, string>();
                    instance.fr = new Dictionary<string, string>();
                    instance.si = new Dictionary<string, string>();

                    instance.defaultlanguage = new Dictionary<string, string>();

                    // Fills every table and registers each under its code; a repeated key inside
                    // any one table would make Dictionary.Add throw here, out of the Instance
                    // getter.
                    instance.LoadAllLanguageTranslations();
                    instance.language = new Language();


                    // This reads Instance again from inside its own getter, but instance was
                    // already assigned above, so the inner read skips construction and returns
                    // this same object; the code copied is whatever the new Language object
                    // reports.
                    instance.CurrentLanguage = LanguageManager.Instance.language.CurrentLanguage;
                }
                return instance;
            }
        }



        /// <summary>
        /// Returns the text for key in the current language. The key is lowercased and trimmed
        /// first, so "  Save " and "save" reach the same entry, which is why stored keys are
        /// lowercase with no edge spaces. Any exception, including a key that English lacks too, is
        /// caught and the key is returned instead.
        /// </summary>
        public string Translator(string key)
        {
            try
            {
                // With no current language set, the English table is used directly and the key is
                // looked up exactly as passed, without lowercasing or trimming.
                if (!string.IsNullOrEmpty(CurrentLanguage))
                {
                    var lang = CurrentLanguage;
                    key = key.ToLower().Trim();
                    // Both the code and the key are checked, so an unknown code such as "xx" and a
                    // key missing from a known table both fall through to English. Example: with
                    // "es" current, "save" gives "Guardar", while "cbt", which the Spanish table
                    // lacks, gives "Brake Tester".
                    if (languagetranslations.ContainsKey(lang) && languagetranslations[lang].ContainsKey(key))
                    {
                        return languagetranslations[lang][key];
                    }
                    else
                    {
                        // Indexing throws KeyNotFoundException when English lacks the key too; the
                        // catch below turns that into the normalized key.
                        return languagetranslations["en"][key];
                    }
                }
                else
                {
                    return languagetranslations["en"][key];
                }
            }
            catch (Exception)
            {
                // If the current-language branch ran, the key has already been lowercased and
                // trimmed: Translator("  Foo ") with "de" current gives "foo". A null key with a
                // language set throws on ToLower and comes back as null.
                return key;
            }
           
        }

        /// <summary>
        /// Fills the English table and the six other tables with fixed entries, then registers all
        /// seven under their codes. Every key must be lowercase with no leading or trailing space,
        /// or Translator's normalized lookup can never reach it. Each key may appear only once per
        /// table, since Dictionary.Add throws on duplicates. Other tables need not hold every
        /// English key, because a missing key falls back to English at lookup time.
        /// </summary>
        private void LoadAllLanguageTranslations()
        {

            // English entries; a key missing both here and from the current table makes Translator
            // return the key itself, so new UI keys belong in this table first.
            defaultlanguage.Add("platform configurator", "Platform Configurator");
            defaultlanguage.Add("cbt", "Brake Tester");
            defaultlanguage.Add("hla", "Headlamp Tester");
            defaultlanguage.Add("puclink", "PUC Data Link");
            defaultlanguage.Add("save", "Save");
            defaultlanguage.Add("exit", "Exit");
            defaultlanguage.Add("cdss6", "Battery Tach");
            defaultlanguage.Add("cdss4", "Combined Tach And Oil Temp");
            defaultlanguage.Add("cdss1", "Vibration Tach");
            defaultlanguage.Add("cdss10", "Dual Mode Tachometer And Temp");
            defaultlanguage.Add("d680", "Gas Analyser");
            defaultlanguage.Add("dx260", "Smokemeter");
            defaultlanguage.Add("dx211_13", "Indicator Handset");
            defaultlanguage.Add("dx211_11", "Oil Temp");
            defaultlanguage.Add("gas297", "297 Gas Analyser");
            defaultlanguage.Add("language", "Language");
            defaultlanguage.Add("eobd12", "EOBD Module");
            defaultlanguage.Add("dmm12", "DMM Module");
            defaultlanguage.Add("connection", "Connection");
            defaultlanguage.Add("notinuseradio", "Not in use");
            defaultlanguage.Add("wiredradio", "Wired");
            defaultlanguage.Add("wirelessradio", "Wireless");
            defaultlanguage.Add("port", "Port");
            defaultlanguage.Add("bluetoothaddress", "Bluetooth Address");
            defaultlanguage.Add("cbtremote", "Brake Tester Handset");
            defaultlanguage.Add("handset", "Handset Identifier");
            defaultlanguage.Add("handsetcurrentaddress", "Current Identifier");
            defaultlanguage.Add("handsetreset", "Reset");
            defaultlanguage.Add("searchbluetooth", "Search for Bluetooth devices");
            defaultlanguage.Add("detectingbluetoothunits", "Detecting bluetooth units");
            defaultlanguage.Add("selectionrequired", "Selection Required");
            defaultlanguage.Add("search", "Search");
            defaultlanguage.Add("notfound", "Not found");
            defaultlanguage.Add("found", "Found");
            defaultlanguage.Add("pleaseconfirmthecodeiscorrect", "Please confirm the code is correct");
            defaultlanguage.Add("name", "Name");
            defaultlanguage.Add("vendor", "Vendor");
            defaultlanguage.Add("functionlibrary", "Function Library");
            defaultlanguage.Add("information", "Information");
            defaultlanguage.Add("eobdpassthru", "VCI");
            defaultlanguage.Add("configuration", "Configuration");
            defaultlanguage.Add("passthru", "Passthru");
            defaultlanguage.Add("configure", "Configure");
            defaultlanguage.Add("configured", "Configured");
            defaultlanguage.Add("enabled", "Enabled");
            defaultlanguage.Add("aproblemhasoccured", "A Problem Has Occured");
            defaultlanguage.Add("configurationfilenotfound", "Configuration file not found.");
            defaultlanguage.Add("dvsapropertiesfilenotfound", "IXLAREN Properties file not found.");
            defaultlanguage.Add("ixlaren", "IXLAREN");
            defaultlanguage.Add("notconfigured", "Not Configured");
            defaultlanguage.Add("requiresadministrator", "Please note, administrator privileges are required when using any of the features listed above. For Windows Windows 7 / 10 operating systems, please also ensure the ‘Run as administrator’ option is chosen when the application is started.");
            defaultlanguage.Add("device", "Device");
            defaultlanguage.Add("devicedetails", "Device Details");
            defaultlanguage.Add("saving please wait", "Saving, please wait...");
            

            // German entries; keys such as "hla", "puclink" and "dx211_13" are absent here, so
            // those resolve to the English text.
            de.Add("platform configurator", "System Konfigurator");
            de.Add("cbt", "Bremsenprüfstand");
            de.Add("save", "Speichern");
            de.Add("exit", "Beenden");
            de.Add("cdss6", "Drehzahlmesser/Batterie");
            de.Add("cdss4", "kombiniert Drehzahlmesser und Öltemperatursonde");
            de.Add("connection", "Anschluss");
            de.Add("notinuseradio", "nicht in Gebrauch");
            de.Add("wiredradio", "Verkabelt");
            de.Add("wirelessradio", "Funk");
            de.Add("port", "Anschluss");
            de.Add("dx260", "Rauchgasmessgerät");
            de.Add("dx211_11", "Öltemperatursonde");
            de.Add("d680", "Gas Analysemodul");
            de.Add("eobd12", "EOBD scanner");
            de.Add("dmm12", "DMM");
            de.Add("bluetoothaddress", "Adresse");
            de.Add("cdss1", "Drehzahlmesser Körperschall/Vibration");
            de.Add("language", "Sprache");
            de.Add("gas297", "Gas 297");
            de.Add("searchbluetooth", "Suche nach Bluetooth-Geräten");
            de.Add("detectingbluetoothunits", "Erkenne bluetooth-geräte");
            de.Add("selectionrequired", "Auswahl erforderlich");
            de.Add("search", "Suche");
            de.Add("notfound", "Nicht gefunden");
            de.Add("found", "Gefunden");
            de.Add("pleaseconfirmthecodeiscorrect", "Vergewissern Sie sich, ob der Code stimmt");
            de.Add("name", "Name");
            de.Add("vendor", "Händler");
            de.Add("configuration", "Konfiguration");
            de.Add("configure", "Konfigurieren");
            de.Add("configured", "Konfiguriert");
            de.Add("enabled", "Aktiviert");
            de.Add("information", "Informationen");
            de.Add("aproblemhasoccured", "Ein Problem ist aufgetreten...");
            de.Add("configurationfilenotfound", "Konfigurationsdatei nicht vorhanden.");
            de.Add("eobdpassthru", "VCI");
            de.Add("passthru", "Passthru");
            de.Add("requiresadministrator", "Hinweis: Für die Benutzung der oben aufgeführten Funktionen ist die Administratorberechtigung erforderlich. Für die Betriebssysteme Windows 10 / Windows 7 ist auch sicherzustellen, dass vor dem Start der Anwendung die Option ‘Als Administrator starten’ ausgewählt wurde.");
            de.Add("device", "Gerät");
            de.Add("devicedetails", "Gerätedetails");
            de.Add("saving please wait", "Sparen, bitte warten...");




            // Italian entries; the order of the Add calls does not matter, only that each key is
            // unique within this table.
            it.Add("cbt", "Banco Provafreni");
            it.Add("platform configurator", "Configuratore della piattaforma");
            it.Add("save", "Salva");
            it.Add("exit", "Esci");
            it.Add("cdss6", "Tachimetro");
            it.Add("connection", "Collegamento");
            it.Add("notinuseradio", "Non in uso");
            it.Add("wiredradio", "A Cavo");
            it.Add("wirelessradio", "Senza fili");
            it.Add("port", "Porto");
            it.Add("dx260", "Analizzatore Fumo ");
            it.Add("dx211_11", "Tempertura olio");
            it.Add("d680", "Analizzatore di Gas");
            it.Add("eobd12", "Modulo EOBD");
            it.Add("dmm12", "Modulo DMM");
            it.Add("bluetoothaddress", "Indirizzo Bluetooth");
            it.Add("cdss1", "Tachimetro a vibrazzione");
            it.Add("language", "Lingua");
            it.Add("gas297", "Gas 297");
            it.Add("cdss4", "Combinato Tachimetro e temperature d’olio");
            it.Add("dx211_13", "Apparecchio indicatore accelerazzione");
            it.Add("searchbluetooth", "Ricerca dispositivi Bluetooth");
            it.Add("detectingbluetoothunits", "Rilevataing bluetooth units");
            it.Add("selectionrequired", "Selezione richiesta");
            it.Add("search", "Ricerca");
            it.Add("notfound", "Non trovato");
            it.Add("found", "Trovato");
            it.Add("pleaseconfirmthecodeiscorrect", "Verificare che il codice sia corretto");
            it.Add("name", "Nome");
            it.Add("vendor", "Fornitore");
            it.Add("configuration", "Configuarzione");
            it.Add("configure", "Configurazione");
            it.Add("configured", "Configurato");
            it.Add("enabled", "Attivato");
            it.Add("information", "Informazione");
            it.Add("aproblemhasoccured", "Si è verificato un errore...");
            it.Add("configurationfilenotfound", "File di configurazione non trovato.");
            it.Add("eobdpassthru", "VCI");
            it.Add("passthru", "Passthru");
            it.Add("requiresadministrator", "Nota: sono richieste le credenziali di amministratore quando si usa una delle funzioni indicate di seguito. Per i sistemi operativi Windows 10 / Windows 7, assicurarsi di selezionare l’opzione ‘Run as administrator’ quando l’applicazione è avviata.");
            it.Add("device", "Dispositivo");
            it.Add("devicedetails", "Dettagli del dispositivo");
            it.Add("saving please wait", "Salvataggio in corso, attendere...");

            // Spanish entries; "cbt" and "dmm12" are absent here and fall back to English at
            // lookup time.
            es.Add("platform configurator", "configurador de plataforma");
            es.Add("exit", "Salir");
            es.Add("d680", "analizador de gases");
            es.Add("gas297", "297 analizador de gases");
            es.Add("dx260", "Cabezal de humos");
            es.Add("dx211_11", "Temperatura del aceite");
            es.Add("language", "idioma");
            es.Add("eobd12", "EOBD Passthru");
            es.Add("eobdpassthru", "VCI");
            es.Add("passthru", "Passthru");
            es.Add("information", "Información");
            es.Add("name", "Nombre");
            es.Add("vendor", "proveedor");
            es.Add("found", "fundar");
            es.Add("notfound", "no detectado");
            es.Add("searchbluetooth", "Buscar dispositivos Bluetooth");
            es.Add("detectingbluetoothunits", "detección de dispositivo bluetooth");
            es.Add("selectionrequired", "selección requerida");
            es.Add("search", "buscar");
            es.Add("aproblemhasoccured", "ha ocurrido un problema");
            es.Add("configuration", "configuración");
            es.Add("configure", "configurar");
            es.Add("configured", "configurado");
            es.Add("port", "Puerto");
            es.Add("connection", "conexión");
            es.Add("notinuseradio", "no esta en uso");
            es.Add("wiredradio", "cableado");
            es.Add("wirelessradio", "inalámbrico");
            es.Add("save", "Guardar");
            es.Add("bluetoothaddress", "código bluetooth");
            es.Add("handsetreset", "Reiniciar");
            es.Add("pleaseconfirmthecodeiscorrect", "confirma que el código es correcto");
            es.Add("enabled", "habilitado");
            es.Add("notconfigured", "no configurado");   
            es.Add("cdss4", "temperatura combinada de tacómetro y aceite");
            es.Add("cdss6", "Tacómetro de batería");
            es.Add("cdss1", "tacómetro de vibración");
            es.Add("requiresadministrator", "Tenga en cuenta que es necesario tener derechos de administrador para realizar las tareas antes mencionadas. Para los sistemas operativos Windows 10 / Windows 7, asegúrese de seleccionar la opción “Iniciar sesión como administrador” al iniciar la aplic");
            es.Add("device", "Dispositivo");
            es.Add("devicedetails", "Detalles del dispositivo");
            es.Add("saving please wait", "Almacenando, por favor espere...");

            // Dutch entries; keys absent from this table, such as "hla", "puclink" and
            // "cbtremote", resolve to English.
            nl.Add("platform configurator", "Platform Configurator");
            nl.Add("cbt", "Remmentestbank");
            nl.Add("save", "Opslaan");
            nl.Add("exit", "Uitgang");
            nl.Add("cdss6", "Accu Tachometer");
            nl.Add("connection", "verbinding");
            nl.Add("notinuseradio", "Niet in gebruik ");
            nl.Add("wiredradio", "Vast");
            nl.Add("wirelessradio", "Draadloos");
            nl.Add("port", "Poort");
            nl.Add("dx260", "Smokehead");
            nl.Add("dx211_11", "Olie Temp");
            nl.Add("d680", "Gas Analyser ");
            nl.Add("eobd12", "EOBD-Module");
            nl.Add("dmm12", "DMM-module ");
            nl.Add("bluetoothaddress", "Bluetooth-adres ");
            nl.Add("cdss1", "Vibratie Tachometer");
            nl.Add("language", "Taal");
            nl.Add("gas297", "Gas 297");
            nl.Add("cdss4", "Gecombineerde toerenteller en olie temperatuur sonde");
            nl.Add("dx211_13", "handset Indicator ");
            nl.Add("searchbluetooth", "Zoeken naar Bluetooth-apparaten");
            nl.Add("detectingbluetoothunits", "Detectie bluetooth-units");
            nl.Add("selectionrequired", "selectie nodig");
            nl.Add("search", "Zoeken");
            nl.Add("notfound", "Niet gevonden");
            nl.Add("found", "Gevonden");
            nl.Add("pleaseconfirmthecodeiscorrect", "Bevestig dat de code juist is");
            nl.Add("name", "Benoemen");
            nl.Add("vendor", "Leverancier");
            nl.Add("configuration", "Configuratie");
            nl.Add("configure", "Configureren");
            nl.Add("configured", "Geconfigureerd");
            nl.Add("enabled", "Geactiveerd");
            nl.Add("information", "Informatie");
            nl.Add("aproblemhasoccured", "Er is een probleem opgetreden...");
            nl.Add("configurationfilenotfound", "Configuratiebestand niet gevonden.");
            nl.Add("eobdpassthru", "VCI");
            nl.Add("passthru", "Passthru");
            nl.Add("requiresadministrator", "Hou er rekening mee dat u rechten als beheerder moet hebben bij het gebruik van de bovengenoemde functies. Voor Windows 10/Windows 7 moet u er ook voor zorgen dat de optie 'Als beheerder uitvoeren' werd gekozen bij het starten van de toepassing.");
            nl.Add("device", "hulpmiddelen");
            nl.Add("devicedetails", "Apparaatgegevens");
            nl.Add("saving please wait", "Opslaan, even geduld a.u.b.");

            // Entries registered under the code "si"; "cbt", "cdss1", "cdss4" and "dmm12" are not
            // here, so they show in English.
            si.Add("platform configurator", "Platform Configurator");
            si.Add("save", "Shrani");
            si.Add("exit", "Izhod");
            si.Add("cdss6", "Merilnik baterije");
            si.Add("connection", "povezavo");
            si.Add("notinuseradio", "se ne uporablja");
            si.Add("wiredradio", "kablom");
            si.Add("wirelessradio", "brezžicno");
            si.Add("port", "računalniška vrata");
            si.Add("dx260", "Dimna glava");
            si.Add("dx211_11", "Temperatura olja");
            si.Add("d680", "analizator plina ");
            si.Add("eobd12", "VCI");
            si.Add("bluetoothaddress", "naslov Bluetooth");
            si.Add("language", "jezik");
            si.Add("searchbluetooth", "najti");
            si.Add("detectingbluetoothunits", "zaznavanje");
            si.Add("selectionrequired", "izbira je obvezna");
            si.Add("search", "najti");
            si.Add("notfound", "ni najdeno");
            si.Add("found", "najdeno");
            si.Add("pleaseconfirmthecodeiscorrect", "potrdite, da je koda pravilna");
            si.Add("name", "Ime");
            si.Add("vendor", "prodajalec");
            si.Add("configuration", "Konfiguracijska");
            si.Add("configure", "Konfigurirajte");
            si.Add("configured", "Konfigurirano");
            si.Add("enabled", "omogočeno");
            si.Add("information", "Informacije");
            si.Add("eobdpassthru", "VCI");
            si.Add("passthru", "Passthru");
            si.Add("requiresadministrator" ,"Upoštevajte, da so za uporabo katere koli zgoraj navedene funkcije potrebne skrbniške pravice. V operacijskem sistemu Windows Windows 7/10 tudi med zagonom programa izberite »Zaženi kot skrbnik«.");
            si.Add("device", "naprave");
            si.Add("devicedetails", "podrobnosti o napravi");
            si.Add("saving please wait", "Shranjevanje, počakajte ...");

            // French entries; keys missing here, such as "hla" and "dx211_13", resolve to English.
            fr.Add("platform configurator", "Configurateur de plateforme");
            fr.Add("cbt", "Testeur de frein");
            fr.Add("save", "Enregistrer");
            fr.Add("exit", "Quitter");
            fr.Add("cdss6", "Tachymètre de batterie");
            fr.Add("cdss4", "Tachymètre et température d'huile combinés");
            fr.Add("connection", "Raccordement");
            fr.Add("notinuseradio", "Non utilisé");
            fr.Add("wiredradio", "Filaire");
            fr.Add("wirelessradio", "sans fil");
            fr.Add("port", "Port");
            fr.Add("dx260", "Compteur de fuméeoil temperature");
            fr.Add("dx211_11", "Température d'huile");
            fr.Add("d680", "Analyseur de gaz");
            fr.Add("eobd12", "EOBD");
            fr.Add("dmm12", "DMM");
            fr.Add("bluetoothaddress", "Adresse Bluetooth");
            fr.Add("cdss1", "Tachymètre de vibration");
            fr.Add("language", "Langue");
            fr.Add("gas297", "297 analyseur de gaz");
            fr.Add("searchbluetooth", "Rechercher des appareils Bluetooth");
            fr.Add("detectingbluetoothunits", "Détection de périphériques Bluetooth");
            fr.Add("selectionrequired", "Sélection requise");
            fr.Add("search", "Chercher");
            fr.Add("notfound", "pas trouvé");
            fr.Add("found", "a trouvé");
            fr.Add("pleaseconfirmthecodeiscorrect", "veuillez confirmer que le code est correct");
            fr.Add("name", "Nom");
            fr.Add("vendor", "Vendeur");
            fr.Add("configuration", "Configuration");
            fr.Add("configure", "Configurer");
            fr.Add("configured", "Configuré");
            fr.Add("enabled", "Activé");
            fr.Add("information", "Information");
            fr.Add("aproblemhasoccured", "un problème est survenu");
            fr.Add("configurationfilenotfound", "fichier de configuration introuvable");
            fr.Add("eobdpassthru", "VCI");
            fr.Add("passthru", "Passthru");
            fr.Add("requiresadministrator", "Remarque : Vous devez avoir les autorisations d’administrateur pour utiliser les fonctions indiquées ci-dessus. Pour les systèmes d’exploitation Windows10 / Windows 7, veuillez vérifier que l’option «\u00A0Exécution comme administrateur\u00A0» est sélectionnée en démarrant l’application.");
            fr.Add("device", "Appareil");
            fr.Add("devicedetails", "Détails de l'appareil");
            fr.Add("saving please wait", "Sauvegarde, veuillez patienter...");

            // These codes are the values CurrentLanguage must hold to select a table. The English
            // table goes in under "en", the code Translator falls back to, so renaming or removing
            // that entry would make every fallback throw and return the bare key.
            languagetranslations.Add("de", de);
            languagetranslations.Add("en", defaultlanguage);
            languagetranslations.Add("it", it);
            languagetranslations.Add("nl", nl);
            languagetranslations.Add("es", es);
            languagetranslations.Add("fr", fr);
            languagetranslations.Add("si", si);

        }

        /// <summary>
        /// Code of the language Translator uses; it can be set to any string with no check against
        /// the registered codes, and an unknown code gives English.
        /// </summary>
        public string CurrentLanguage
        {
            get { return currentlanguage; }
            set { currentlanguage = value; }
        }

        /// <summary>
        /// This method will find the keys which exist in the default
        /// language but do not have a corresponding
        /// entry in the language dictionary specified. The missing
        /// translations will be written to a text file to assist with
        /// updating the translations.
        /// </summary>
        private void GetMissingTranslations(Dictionary<string, string> languageDictionary, string languageCode)
        {
            // The output folder is the fixed development folder when it exists, otherwise the
            // folder of the running executable as reported by Windows Forms.
            var missingTranslationPath = string.Empty;

            if (Directory.Exists(@"C:\Development\PlatformConfigurationUtility"))
            {
                missingTranslationPath = @"C:\Development\PlatformConfigurationUtility";
            }
            else
            {
                missingTranslationPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            }

            var outstandingTranslations = new List<string>();

            // Collects the English text, not the key, for each English entry the given table
            // lacks; for example, checking the Spanish table adds "Brake Tester" for the key
            // "cbt".
            foreach (var key in defaultlanguage.Keys)
            {
                if (!languageDictionary.ContainsKey(key))
                {
                    outstandingTranslations.Add(defaultlanguage[key]);
                }
            }

            // No file is written when the table has every English key, so an older file for that
            // code is left as it is.
            if (outstandingTranslations.Count > 0)
            {
                WriteOutstandingTranslations(outstandingTranslations, missingTranslationPath,
                    languageCode + "_OustandingTranslations.txt");
            }

        }

        /// <summary>
        /// Writes one item per line to the file named by path and fileName; the StreamWriter
        /// constructor creates the file or overwrites an existing one, and the using block flushes
        /// and closes it even if a write throws.
        /// </summary>
        private void WriteOutstandingTranslations(List<string> outstandingItems, string path, string fileName)
        {
            using (StreamWriter file = new StreamWriter(Path.Combine(path, fileName)))
            {
                foreach (var outstanding in outstandingItems)
                {

                    file.WriteLine(outstanding);

                }
            }
        }
    }
}
