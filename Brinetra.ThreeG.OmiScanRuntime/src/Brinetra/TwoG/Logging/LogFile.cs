/*
 * Describes one saved log file on disk, taking its details from the file name alone. The
 * constructor reads the save time from fixed character positions, and reads VIN and ECU from the
 * text that follows the "-VIN" and "-ECU" markers. ToString then builds a list label according to
 * DisplayType. The XML, HTML and PDF subclasses add no behaviour of their own; LogFileFactory uses
 * them to tag which kind of file was found.
 */
using System;
using System.IO;

namespace Brinetra.TwoG.Logging
{
    public abstract class LogFile
    {
        public enum enuDisplayType
        {
            eDT_Date_Time = 0,
            eDT_VIN_Time = 1,
            eDT_Time_VIN = 2,
            eDT_Time_VIN_ECU = 3,
            eDT_Date_Time_ECU = 4
        };
        public enuDisplayType DisplayType { set; get; }
        public int No { set; get; }
        public string FullName { set; get; }
        public string ECU { set; get; }
        public DateTime DateSaved { set; get; }
        public string VIN { set; get; }
        public string DisplayString { set; get; }

        public LogFile()
        {
        }
        public LogFile(FileInfo file)
        {
            FullName = file.FullName;

            string name = file.Name;

            // The name must start with the layout yyyy-MM-dd-THH.mm.ss: year at index 0, month at
            // 5, day at 8, hour at 12 (after "-T"), minute at 15 and second at 18. Any other
            // layout makes Parse or Substring throw.
            DateSaved = new DateTime(
                int.Parse(name.Substring(0, 4)),
                int.Parse(name.Substring(5, 2)),
                int.Parse(name.Substring(8, 2)),
                int.Parse(name.Substring(12, 2)),
                int.Parse(name.Substring(15, 2)),
                int.Parse(name.Substring(18, 2)));


            int i = name.IndexOf("-VIN", StringComparison.Ordinal);
            int j = name.IndexOf("-ECU", StringComparison.Ordinal);
            // For "...-VINABC-ECU7.xml", the VIN is "ABC" and the ECU is "7", with the last four
            // characters dropped as the extension. An "-ECU" marker with no "-VIN" marker leaves
            // both values null.
            if (i > 0)
            {
                
                i = i + 4; // add length of -VIN to get the start of the VIN
                if (j > 0)
                {
                    VIN = name.Substring(i, j - i);
                    j = j + 4; // add length of -ECU to get the start of the ECU
                    ECU = name.Substring(j, name.Length-j-4);
                }
                else
                {
                    VIN = name.Substring(i, name.Length - i - 4); // remove 4 for .xml
                }
            }
        }


        public override string ToString()
        {
            string sFull = string.Empty;
            switch (DisplayType)
            {
                case enuDisplayType.eDT_Date_Time:
                case enuDisplayType.eDT_Date_Time_ECU:
                    // Month and day are joined as plain integers, so month 3 appears as "3", not
                    // "03".
                    sFull = DateSaved.Year + "-" + DateSaved.Month + "-" + DateSaved.Day + " " + TimeWithoutmS();
                    if (DisplayType == enuDisplayType.eDT_Date_Time_ECU)
                    { sFull = sFull + " " + ECU; }
                    break;
                case enuDisplayType.eDT_VIN_Time:
                    // A null VIN joins as an empty string here, whereas the two Time_VIN modes
                    // show "?" in its place.
                    sFull = VIN + " " + TimeWithoutmS();
                    break;
                case enuDisplayType.eDT_Time_VIN:
                    sFull = TimeWithoutmS() + " : " + (VIN ?? "?");
                    break;
                case enuDisplayType.eDT_Time_VIN_ECU:
                    sFull = TimeWithoutmS() + " : " + (VIN ?? "?") + " : " + ECU;
                    break;
            }
            return sFull;
        }

        protected string TimeWithoutmS()
        {
            // Seconds are separated by a dot, so 14:05:09 is shown as "14:05.09".
            return string.Format("{0:HH}", DateSaved) + ":" + string.Format("{0:mm}", DateSaved) + "." + string.Format("{0:ss}", DateSaved);
        }

        public DateTime DateOnly
        {
            // Returns DateSaved with its time of day set to midnight.
            get { return new DateTime(DateSaved.Year, DateSaved.Month, DateSaved.Day); }
        }
        public string DateAsString
        {
            // "d" is the short date pattern of the current culture.
            get { return string.Format("{0:d}", DateSaved); }
        }
    }

    public class LogFileXML : LogFile
    {
        public LogFileXML(FileInfo file) : base(file)
        {
        }
        
        public override string ToString()
        {
            return base.ToString();
        }
    }

    public class LogFileHTML : LogFile
    {
        public LogFileHTML(FileInfo file) : base(file)
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }

    public class LogFilePDF : LogFile
    {
        public LogFilePDF(FileInfo file) : base(file)
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
