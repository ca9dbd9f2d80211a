#region USING DIRECTIVES
using System.Collections.Generic;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime.Legacy
{
    /// <summary>
    /// A bounded queue of sample frames awaiting transfer into the model's buffers
    /// </summary>
    internal class SavedDataCache
    {
        #region VARIABLES
        private Queue<List<LiveDataReading>> _saveQueue = new Queue<List<LiveDataReading>>();
        /// <summary>
        /// Default capacity of 2400 frames; past this the oldest frames are dropped, not refused.
        /// </summary>
        private int _bufferSize = 2400;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the maximum number of frames held in the cache
        /// </summary>
        public int BufferSize
        {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }

        /// <summary>
        /// Gets the number of frames currently held in the cache
        /// </summary>
        public int Count
        {
            get { return _saveQueue.Count; }
        }
        #endregion

        #region CONSTRUCTORS
        public SavedDataCache()
        {
        }
        #endregion

        #region METHODS

        public void Clear()
        {
            this._saveQueue.Clear();
        }

        /// <summary>
        /// Adds a frame to the cache, dropping the oldest frames once the buffer size is exceeded
        /// </summary>
        /// <param name="readings"></param>
        public void Enqueue(List<LiveDataReading> readings)
        {
            this._saveQueue.Enqueue(readings);
            // Setting BufferSize lower takes effect on the next Enqueue, which then trims down to
            // the new size.
            while (this._saveQueue.Count > this._bufferSize)
            {
                this._saveQueue.Dequeue();
            }
        }

        public List<LiveDataReading> Dequeue()
        {
            // Throws when the cache is empty, so callers check Count first.
            return this._saveQueue.Dequeue();
        }
        #endregion
    }
}
