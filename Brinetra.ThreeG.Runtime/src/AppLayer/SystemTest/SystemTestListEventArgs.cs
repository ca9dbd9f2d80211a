/*
 * Event payload for system-test lists. Its four settable properties hold tests by key, all test
 * items, O2 sensor names and nested test maps, and each stays null until a sender assigns it.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemTest
{
	public class SystemTestListEventArgs : EventArgs
    {
        public SystemTestListEventArgs()
        { 
        }

		public Dictionary<int, TestItem> AvailableTests { get; set; }
        public List<TestItem> AllTestItems { get; set; }
        public Dictionary<int, string> AvailableO2Sensors { get; set; }
        public Dictionary<int, Dictionary<int, TestItem>> AllAvailableTests { get; set; }
	}
}
