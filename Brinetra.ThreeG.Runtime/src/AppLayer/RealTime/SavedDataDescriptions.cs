using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// One recorded live item: its text, units and whether it is a text item (DescriptionValues
    /// holds these three in that order), and its values keyed by sample index.
    /// </summary>
    public class SavedDataDescriptions
    {
        private string[] _descriptionValues = { string.Empty, string.Empty, false.ToString() };
        private readonly Dictionary<int, double> _samples = new Dictionary<int, double>();
        private readonly Dictionary<int, string> _stringSamples = new Dictionary<int, string>();

        public string[] DescriptionValues
        {
            get { return _descriptionValues; }
            set { _descriptionValues = value; }
        }

        public string ItemText
        {
            get { return _descriptionValues[0]; }
        }

        public string UnitText
        {
            get { return _descriptionValues[1]; }
        }

        public bool IsString
        {
            get { return _descriptionValues[2] == true.ToString(); }
        }

        public Dictionary<int, double> Samples
        {
            get { return _samples; }
        }

        public Dictionary<int, string> StringSamples
        {
            get { return _stringSamples; }
        }
    }
}
