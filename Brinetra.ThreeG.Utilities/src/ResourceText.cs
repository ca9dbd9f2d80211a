namespace Brinetra.ThreeG.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
	using System.Resources;
	using System.Text.RegularExpressions;

	public class ResourceText
	{
		#region Members

		private System.Resources.ResourceManager _resourceManager;


		#endregion

		#region Properties
		/// <summary>
		/// Gets the resource manager.
		/// </summary>
		/// <value>The resource manager.</value>
		private ResourceManager ResourceManager
		{
			get
			{
				if (this._resourceManager == null)
				{
					this._resourceManager = this.GetResourceManager();
				}

				return this._resourceManager;
			}
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Gets the resource manager.
		/// </summary>
		private ResourceManager GetResourceManager()
		{
			Assembly thisAssembly = this.GetType().Assembly;
			string baseName = thisAssembly.FullName.Split(',')[0];
			ResourceManager resourceManager = new ResourceManager(baseName, thisAssembly);
			return resourceManager;
		}

		/// <summary>
		/// Gets the resource set.
		/// </summary>
		private ResourceSet GetResourceSet()
		{
			// With tryParents, a missing culture falls back to a parent culture's set, and only
			// that one set's entries are searched.
			return this.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
		}
		#endregion

		#region Public operations

		/// <summary>
		/// Gets the content of a resource item.
		/// </summary>
		/// <param name="Mnemonic">The name of resource.</param>
		public string GetString(string Mnemonic)
		{
			return this.ResourceManager.GetString(Mnemonic);
		}

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="Mnemonic">The mnemonic.</param>
        /// <param name="culture">The culture.</param>
        public string GetString(string Mnemonic, CultureInfo culture)
        {
            return this.ResourceManager.GetString(Mnemonic, culture);
        }
		/// <summary>
		/// Gets a resource, formatted, from the resource file.
		/// </summary>
		/// <param name="Mnemonic">The mnemonic.</param>
		/// <param name="args">The arguments.</param>
		public string GetFormatString(string Mnemonic, params object[] args)
		{
			// A missing key yields null, and string.Format then throws. Literal braces in the text
			// must be doubled.
			return string.Format(this.ResourceManager.GetString(Mnemonic), args);
		}

        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <param name="Mnemonic">The mnemonic.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="args">The arguments.</param>
        public string GetFormatString(string Mnemonic, CultureInfo culture, params object[] args)
        {
            return string.Format(this.ResourceManager.GetString(Mnemonic, culture), args);
        }

        /// <summary>
        /// Searches the current list of resources.
        /// </summary>
        /// <param name="searchText">The search text.</param>
        public IDictionary<string, string> Search(string searchText)
        {
            // The text is a regex pattern, not a literal, so an invalid pattern throws. Multiline
            // lets ^ and $ match at each line.
            Regex regex = new Regex(searchText, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return this.Search(regex);
        }

        /// <summary>
        /// Searches the current list of resources.
        /// </summary>
        /// <param name="expression">The expression.</param>
        public IDictionary<String, String> Search(Regex expression)
        {
            ResourceSet set = this.GetResourceSet();
            Dictionary<string, string> matchingResources = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in set)
            {
                string resourceKey = (string)entry.Key;
                // Any resource value that is not a string makes this cast throw.
                string resourceValue = (string)entry.Value;

                if (expression.IsMatch(resourceValue))
                    matchingResources.Add(resourceKey, resourceValue);
            }

            return matchingResources;
        }
		#endregion
	}
}
