using System.Collections.Generic;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ScreenPosition
    {
        private const int _size = 4;

        private const int _charIdx = 2;
        private const int _lineIdx = 3;

        private int _charPosition;

        public int CharPosition
        {
            get { return _charPosition; }
        }

        private int _lineNumber;

        public int LineNumber
        {
            get { return _lineNumber; }
        }


        public ScreenPosition(List<byte> messageBytes)
        {
            // A message of any length other than four leaves both values at zero.
            if (messageBytes.Count == _size)
            {
                // The tool counts from 1 and this class from 0, so a byte of 0 gives -1.
                _charPosition = messageBytes[_charIdx] - 1; // the STC starts at 1 - but set to 0 for uPdaProgressBar
                _lineNumber = messageBytes[_lineIdx]  - 1; // the STC starts at 1 - but set to 0 for uPda

            }
        }
    }
}
