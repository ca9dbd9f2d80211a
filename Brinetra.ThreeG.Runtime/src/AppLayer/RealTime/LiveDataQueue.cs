/*
 * Keeps batches of live data items in first-in, first-out order, capped at a buffer size by
 * dropping the oldest batches.
 */
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    class LiveDataQueue
    {
        Queue<List<LiveDataItem>> _saveQueue = new Queue<List<LiveDataItem>>();

        int _bufferSize = 20;

        public int BufferSize
        {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }

        public int Count
        {
            get { return _saveQueue.Count; }
        }
        public LiveDataQueue()
        {
        }

        public void Clear()
        {
            _saveQueue.Clear();
        }

        public void Enqueue(List<LiveDataItem> items)
        {
            _saveQueue.Enqueue(items);
            // Trims only after adding, so with the default 20 a 21st batch evicts the oldest; a
            // lowered BufferSize applies at the next enqueue.
            while (_saveQueue.Count > _bufferSize)
                _saveQueue.Dequeue();
        }

        public List<LiveDataItem> Dequeue()
        {
            return _saveQueue.Dequeue();
        }
    }
}
