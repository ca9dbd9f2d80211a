namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    using System.Configuration;

    //------------------------------------------------------------------------------
    /// <summary>
    /// Base class used to provide custom configuration sections for the application.
    /// </summary>
    //------------------------------------------------------------------------------
    public abstract class CustomConfigurationBase<TConfigurationSection> where TConfigurationSection : ConfigurationSection
    {
        //--------------------------------------------------------------------------
        #region Protected members
        //--------------------------------------------------------------------------

        /// <summary>
        /// Used to allow a custom configration to be loaded.
        /// </summary>
        /// <param name="section">Custom section to load</param>
        protected abstract void PopulateConfiguration(TConfigurationSection section);


        /// <summary>
        /// Used to allow a custom configration to be saved.
        /// </summary>
        /// <param name="section">Custom section to save</param>
        protected abstract void PopulateSection(TConfigurationSection section);


        /// <summary>
        /// Must be overridden to allow the custom configuration section to be built.
        /// </summary>
        /// <returns>A custom configuration section</returns>
        protected abstract TConfigurationSection BuildConfigurationSection();



        //--------------------------------------------------------------------------
        #endregion Protected members
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        #region private members
        //--------------------------------------------------------------------------
        /// <summary>
        /// Has this section be changed.
        /// </summary>
        protected bool _changed = false;

        /// <summary>
        /// The name of the configuration section.
        /// </summary>
        private static string _sectionName;

        //--------------------------------------------------------------------------
        #endregion private members
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        #region Public properties
        //--------------------------------------------------------------------------

        /// <summary>
        /// The name of the configuration section.
        /// </summary>
        public static string SectionName
        {
            // The static field is separate for each closed generic type, so derived classes that
            // share a section type also share this name.
            get
            {
                return _sectionName;
            }
            protected set
            {
                _sectionName = value;
            }

        }
        //--------------------------------------------------------------------------
        #endregion Public properties
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        #region Construction
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        /// <summary>
        /// Default constructor.
        /// </summary>
        //--------------------------------------------------------------------------
        static CustomConfigurationBase() { _sectionName = string.Empty; }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Default constructor.
        /// </summary>
        //--------------------------------------------------------------------------
        protected CustomConfigurationBase()
        {
            // Load calls the abstract PopulateConfiguration from here. The derived override
            // therefore runs before the derived constructor body, and any value that body assigns
            // overwrites the loaded one.
            Load();
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Destructor for class.
        /// </summary>
        //--------------------------------------------------------------------------
        ~CustomConfigurationBase()
        {
            // Finalizer: pending changes are saved whenever the object is collected or at process
            // exit, on the finalizer thread. This is not a predictable point in time.
            Save();
        }
        //--------------------------------------------------------------------------
        #endregion Construction
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        /// <summary>
        /// Loads the configuration section.
        /// </summary>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">
        /// Thrown if the section cannot be created.
        /// </exception>
        //--------------------------------------------------------------------------
        protected void Load()
        {
            Configuration config;
            TConfigurationSection section;
            GetSection(out config, out section);

            PopulateConfiguration(section);
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Save the configuration section.
        /// </summary>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">
        /// Thrown if the configuration file cannot be saved.
        /// </exception>
        //--------------------------------------------------------------------------
        protected void Save()
        {
            // Nothing is written unless _changed is set. The flag is cleared either way.
            if (_changed)
            {
                Configuration config;
                TConfigurationSection section;
                GetSection(out config, out section);

                PopulateSection(section);

                // ForceSave writes the section even when its values equal the defaults. Full mode
                // writes every property, not only the changed ones.
                section.SectionInformation.ForceSave = true;
                config.Save(ConfigurationSaveMode.Full);
            }
            _changed = false;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Gets the configuration section.
        /// </summary>
        /// <param name="config">The configuration file.</param>
        /// <param name="section">The section.</param>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">
        /// Thrown if the configuration file cannot be opened.
        /// </exception>
        //--------------------------------------------------------------------------
        private void GetSection(out Configuration config, out TConfigurationSection section)
        {
            // Opens the executable's own config file, not a per-user file.
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            section = config.Sections.Get(_sectionName) as TConfigurationSection;

            // On first use the section does not exist yet. It is built with default values, added
            // and saved at once, and _changed is set so the next Save writes it again in full.
            if (section == null)
            {  // first use.

                section = BuildConfigurationSection();

                // Add to configuration
                config.Sections.Add(_sectionName, section);
                config.Save();

                _changed = true;
            }

        }
    }
}
