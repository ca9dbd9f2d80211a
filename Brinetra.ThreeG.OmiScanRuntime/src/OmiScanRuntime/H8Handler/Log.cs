/*
 * Writes XML-style text to the shared log: WriteBlock wraps the items in opening and closing tags
 * named by sBlock, with no line break after the opening tag, while WriteItem passes the items
 * through unchanged.
 */
using System.Text;
using Brinetra.TwoG.Logging;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
	public static class Log
	{
		public static void WriteBlock(string sType, string sBlock, string sItems)
		{
			var s = new StringBuilder("<" + sBlock + ">");
			s.AppendLine(sItems);
			s.AppendLine("</" + sBlock + ">");

			LogManager.Instance.EventXML(sType, s.ToString());
		}

		public static void WriteItem(string sType, string sItems)
		{
			LogManager.Instance.EventXML(sType, sItems);
		}
	}
}
