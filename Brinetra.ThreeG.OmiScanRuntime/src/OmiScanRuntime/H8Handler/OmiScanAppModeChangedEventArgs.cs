/*
 * Carries the new application mode to handlers of a mode-change event; the mode is fixed at
 * construction and exposed read-only.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
	public class OmiScanAppModeChangedEventArgs : EventArgs
	{
		private OmiScanApplicationMode _appMode;

		public OmiScanApplicationMode AppMode
		{
			get
			{
				return _appMode;
			}
		}


		public OmiScanAppModeChangedEventArgs(OmiScanApplicationMode appMode)
		{
			_appMode = appMode;
		}
	}
}
