/*
 * Turns a model-year range string such as "1995-2003" into start and end years, and offers them as
 * a year list with index lookups. Range and RangeDawn are write-only, and setting either one
 * recomputes both end points, so they can be set in any order. Until one of them is set, both
 * years stay 0.
 */
using System;
using System.Linq;

namespace Brinetra.ThreeG.DataTypes
{
    public class ModelYearRange
    {
        public string Range
        {
            set 
            { 
                range = value;
                CalculateEndPoints();
            }
        }

        public int RangeDawn
        {
            set 
            { 
                rangeDawn = value;
                CalculateEndPoints();
            }
        }

        public int StartYear
        {
            get { return startYear; }
        }

        public int EndYear
        {
            get { return endYear; }
        }

        private string range = string.Empty;
        private int rangeDawn = 1980;
        int startYear;
        int endYear;

        public ModelYearRange()
        {
        }

        /// <summary>
        /// Assumes StartYear is not after EndYear; for 1995-2003 the list holds the nine strings
        /// "1995" to "2003".
        /// </summary>
        public string[] GetYearList()
        {
            string[] years = new string[EndYear - StartYear + 1];

            for (int i = 0; i <= EndYear - StartYear; i++)
            {
                years[i] = (StartYear + i).ToString();
            }

            return years;
        }

        /// <summary>
        /// Maps a year to its position in GetYearList, so 1997 in 1995-2003 gives 2. Years outside
        /// the range give -1.
        /// </summary>
        public int GetListIndex(int year)
        {
            if (year < StartYear || year > EndYear)
                return -1;

            return year - StartYear;
        }

        public int GetListIndex(string year)
        {
            return GetListIndex(int.Parse(year));
        }


        /// <summary>
        /// Spaces are stripped first. Empty text spans RangeDawn to the current year, and a lone
        /// year sets start equal to end. With a hyphen, either side may be left open; for example,
        /// "-2003" gives 1980 to 2003 with the default dawn. Text after a second hyphen is ignored,
        /// and a non-numeric part makes int.Parse throw.
        /// </summary>
        private void CalculateEndPoints()
        {
            string range1 = range.Replace(" ", "");

            if (range1 == string.Empty)
            {
                startYear = rangeDawn;
                endYear = DateTime.Today.Year; // no end date, so assume today
                return;
            }

            if (!range1.Contains("-"))
            {
                startYear = int.Parse(range1);  // is a single year only
                endYear = startYear;
                return;
            }

            string[] tokens = range1.Split(new char[] { '-' });

            if (tokens[0] == string.Empty)
                startYear = rangeDawn;
            else
                startYear = int.Parse(tokens[0]);

            if (tokens[1] == string.Empty)
                endYear = DateTime.Today.Year; // no end date, so assume today
            else
                endYear = int.Parse(tokens[1]);
        }
    }
}
