/*
 * Carries the state of a message stream to event handlers: the loading and playback flags, whether
 * the stream starts or streaming is complete, the stream number against the maximum, whether there
 * are no streams, and the message number against the message count. Each value is set once in the
 * constructor, in the order of its parameters, and cannot be changed from outside.
 */
using System;
using System.Timers;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class MSGStreamEventArgs : EventArgs
    {
        public bool Loading { get; private set; }

        public bool PlayingBack { get; private set; }

        public bool Start { get; private set; }

        public bool StreamingComplete { get; private set; }

        public int StreamNo { get; private set; }

        public int StreamMax { get; private set; }

        public bool NoStreams { get; private set; }

        public int MsgNo { get; private set; }

        public int NoOfMsgs { get; private set; }

        public MSGStreamEventArgs(bool bLoading, bool bPlayingBack, bool bStart, bool bStreamingComplete, int iStreamNo,
                                  int iStreamMax, bool bNoStreams, int iMsgNo, int iNoOfMsgs)
        {
            Loading = bLoading;
            PlayingBack = bPlayingBack;
            Start = bStart;
            StreamingComplete = bStreamingComplete;
            StreamNo = iStreamNo;
            StreamMax = iStreamMax;
            NoStreams = bNoStreams;
            MsgNo = iMsgNo;
            NoOfMsgs = iNoOfMsgs;
        }
    }
}
