/*
 * Holds one identification entry as mnemonic, description and value, with each string normalised
 * as it is assigned.
 */
using System;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    public class InfoItemData
    {
        /// <summary>
        /// Starting from empty strings means the getters never return null before a setter runs;
        /// each setter calls Trim, so assigning null throws NullReferenceException.
        /// </summary>
        public InfoItemData()
        {
            _itemMnemonic = string.Empty;
            _description = string.Empty;
            _value = string.Empty;
        }

       #region Public and Protected Members

        public string ItemMnemonic
        {
            get
            {
                return _itemMnemonic;
            }
            set
            {
                _itemMnemonic = value.Trim();
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value.Trim();
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Trimming runs before NUL removal, and NUL is not whitespace. So "ABC\0 " becomes
                // "ABC", while "ABC \0" becomes "ABC " with the inner space kept.
                _value = value.Trim().Replace("\0", string.Empty);
            }
        }

        #endregion

        #region Private Members

        private string _itemMnemonic;
        private string _description;
        private string _value;
        

        #endregion
    }
}
