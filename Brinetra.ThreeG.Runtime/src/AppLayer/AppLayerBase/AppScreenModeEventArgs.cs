/*
 * Carries an ApplicationScreenMode value to event handlers; the constructor fixes the value, and a
 * read-only property exposes it.
 */
using System;

using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase
{
    public class AppScreenModeEventArgs : EventArgs
    {
        private ApplicationScreenMode _screenMode;

        public ApplicationScreenMode ScreenMode
        {
            get { return _screenMode; }
        }

        public AppScreenModeEventArgs(ApplicationScreenMode screenMode)
        {
            _screenMode = screenMode;
        }
    }
}
