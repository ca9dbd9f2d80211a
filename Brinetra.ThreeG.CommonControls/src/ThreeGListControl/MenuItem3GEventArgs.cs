#region Using Directives

using System;
using Brinetra.ThreeG.DataTypes;

#endregion
namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    /// <summary>
    /// Encapsulates a Menu Class 3G Item as part of an Event Args property
    /// </summary>
    public class MenuItem3GEventArgs : EventArgs
    {
        #region Private Members

        /// <summary>
        /// Event data that carries one MenuItem3G. It is set by the constructor and can be replaced
        /// later through the property.
        /// </summary>
        private MenuItem3G _menuItem3G;

        #endregion

        #region Exposed Properties

        public MenuItem3G MenuItem3GContainer
        {
            get
            {
                return _menuItem3G;
            }
            set
            {
                _menuItem3G = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Class Constructor
        /// </summary>
        public MenuItem3GEventArgs( MenuItem3G menuItem )
        {
            _menuItem3G = menuItem;
        }

        #endregion
    }
}
