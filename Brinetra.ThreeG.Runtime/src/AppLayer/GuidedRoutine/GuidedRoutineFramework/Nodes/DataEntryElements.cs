namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;

    /// <summary>
    /// Typed, growable list of DataEntryElement. Every element added through Add shares this
    /// collection's Variables. m_version is bumped on each change so that enumerators can detect
    /// modification.
    /// </summary>
    [Serializable]
    public class DataEntryElements : ICollection, IList, ICloneable
    {
        private const int DEFAULT_CAPACITY = 16;

        /// <summary>
        /// DataEntryElements constructor.
        /// </summary>
        public DataEntryElements() { this.m_array = new DataEntryElement[DEFAULT_CAPACITY]; }
        /// <summary>
        /// DataEntryElements constructor.
        /// </summary>
        /// <param name="capacity">capacity.</param>
        public DataEntryElements(int capacity) { this.m_array = new DataEntryElement[capacity]; }
        /// <summary>
        /// DataEntryElements constructor.
        /// </summary>
        /// <param name="c">c.</param>
        public DataEntryElements(DataEntryElements c) { this.m_array = new DataEntryElement[c.Count]; this.AddRange(c); }
        /// <summary>
        /// DataEntryElements constructor.
        /// </summary>
        /// <param name="a">a.</param>
        public DataEntryElements(DataEntryElement[] a) { this.m_array = new DataEntryElement[a.Length]; this.AddRange(a); }
        /// <summary>
        /// DataEntryElements constructor.
        /// </summary>
        /// <param name="t">t.</param>
        protected DataEntryElements(Tag t) { this.m_array = null; }

        /// <summary>
        /// Count of this DataEntryElements
        /// </summary>
        public virtual int Count { get { return this.m_count; } }

        /// <summary>
        /// Copies this DataEntryElements to an array.
        /// </summary>
        /// <param name="array">array</param>
        public virtual void CopyTo(DataEntryElement[] array) { this.CopyTo(array, 0); }

        /// <summary>
        /// Copies this DataEntryElements to an array, starting at the given index.
        /// </summary>
        /// <param name="array">array</param>
        /// <param name="start">start index</param>
        public virtual void CopyTo(DataEntryElement[] array, int start)
        {
            // Throws if the destination cannot hold all m_count items from start onward. For
            // example, 5 items at start 3 need a destination length of at least 8.
            if (this.m_count > (array.GetUpperBound(0) + 1 - start))
            {
                throw new System.ArgumentException("Destination array was not long enough.");
            }
            Array.Copy(this.m_array, 0, array, start, this.m_count);
        }

        /// <summary>
        /// True if synchronized.
        /// </summary>
        public virtual bool IsSynchronized { get { return this.m_array.IsSynchronized; } }

        /// <summary>
        /// SyncRoot
        /// </summary>
        public virtual object SyncRoot { get { return this.m_array.SyncRoot; } }

        /// <summary>
        /// DataEntryElements indexer.
        /// </summary>
        public virtual DataEntryElement this[int index]
        {
            get
            {
                // Only indices below Count are allowed, even though the backing array may be
                // larger.
                this.ValidateIndex(index);
                return (DataEntryElement)this.m_array[index];
            }
            set
            {
                this.ValidateIndex(index);
                ++this.m_version;
                this.m_array[index] = value;
            }
        }

        private DataEntryElement[] m_array;
        private int m_count;
        [NonSerialized]
        private int m_version;

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="item">DataEntryElement to add to this collection.</param>
        /// <returns>index of the the DataEntryElements added.</returns>
        public virtual int Add(DataEntryElement item)
        {
            // Grows only when full; EnsureCapacity then doubles the length, so 16 becomes 32.
            if (this.m_count == this.m_array.Length) { this.EnsureCapacity(this.m_count + 1); }

            this.m_array[this.m_count] = item;
            // Elements are tied to the collection's Variables only here. Insert, the indexer and
            // AddRange do not assign Variables.
            item.Variables = _variables;
            this.m_version++;

            // The post-increment returns the index the item was stored at.
            return this.m_count++;
        }

        /// <summary>
        /// Clear this DataEntryElements of all items.
        /// </summary>
        public virtual void Clear()
        {
            ++this.m_version;
            // Resets to a fresh default-size array rather than clearing slots, dropping references
            // to old elements.
            this.m_array = new DataEntryElement[DEFAULT_CAPACITY];
            this.m_count = 0;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>DataEntryElements</returns>
        public virtual object Clone()
        {
            // Shallow clone: the new collection shares the same element objects, has a capacity
            // equal to Count, and does not copy _variables.
            DataEntryElements newColl = new DataEntryElements(this.m_count);
            Array.Copy(this.m_array, 0, newColl.m_array, 0, this.m_count);
            newColl.m_count = this.m_count;
            newColl.m_version = this.m_version;
            return newColl;
        }

        /// <summary>
        /// Checks whether this DataEntryElements contains a specific item.
        /// </summary>
        /// <param name="item">DataEntryElement</param>
        /// <returns>True if item is in collection.</returns>
        public virtual bool Contains(DataEntryElement item)
        {
            for (int i = 0; i != this.m_count; ++i)
            {
                // Calls Equals on the stored element, so a null slot within Count throws
                // NullReferenceException.
                if (this.m_array[i].Equals(item)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Returns index of a specific item.
        /// </summary>
        /// <param name="item">DataEntryElement</param> 
        /// <returns>Index of the item if found, -1 otherwise</returns>               
        public virtual int IndexOf(DataEntryElement item)
        {
            for (int i = 0; i != this.m_count; ++i)
            {
                if (this.m_array[i].Equals(item)) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// Adds an item at a specified index.
        /// </summary>
        /// <param name="index">Index of item to be inserted.</param>
        /// <param name="item">DataEntryElement to be inserted.</param>
        public virtual void Insert(int index, DataEntryElement item)
        {
            // An index equal to Count is allowed so that Insert can append.
            ValidateIndex(index, true); // Allow setting the value just after the end
            if (this.m_count == this.m_array.Length) { this.EnsureCapacity(this.m_count + 1); }

            if (index < this.m_count) { Array.Copy(this.m_array, index, this.m_array, index + 1, this.m_count - index); }
            this.m_array[index] = item;
            ++this.m_count;
            ++this.m_version;
        }

        /// <summary>
        /// Removes this item from the collection.
        /// </summary>
        /// <param name="item">DataEntryElement to be removed.</param>
        public virtual void Remove(DataEntryElement item)
        {
            int i = IndexOf(item);
            if (i < 0)
            {
                throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
            }
            // The version is bumped here as well as in RemoveAt, so a removal advances it by two.
            // Only the change matters to enumerators.
            ++this.m_version;
            this.RemoveAt(i);
        }

        /// <summary>
        /// Remove the item at the specified index whilst maintaining array size.
        /// </summary>
        /// <param name="index">Index of item to be removed.</param>
        public virtual void RemoveAt(int index)
        {
            // Count - 1 is the last valid index; an empty collection rejects every index.
            ValidateIndex(index); // Prevent setting the vlaue just after the end
            --this.m_count;
            if (index < this.m_count) { Array.Copy(this.m_array, index + 1, this.m_array, index, this.m_count - index); }
            // Nulls the slot freed at the old end so the array does not keep a reference to the
            // removed element.
            Array.Copy(new DataEntryElement[1], 0, this.m_array, m_count, 1);
            ++this.m_version;
        }

        /// <summary>
        /// True if the collection is of fixed size, false otherwise.
        /// </summary>
        public virtual bool IsFixedSize { get { return false; } }

        /// <summary>
        /// True if the collection is read only, false otherwise.
        /// </summary>
        public virtual bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Returns a enumerator for this collection.
        /// </summary>
        /// <returns>IDataEntryElementsEnumerator.</returns>
        public virtual IDataEntryElementsEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Sets and retrieves the capacity of this collection.
        /// </summary>
        public virtual int Capacity
        {
            get { return this.m_array.Length; }
            set
            {
                // Capacity is never set below Count, and a value of zero or less falls back to
                // DEFAULT_CAPACITY instead of an empty array.
                if (value < this.m_count) { value = this.m_count; }
                if (value != this.m_array.Length)
                {
                    if (value > 0)
                    {
                        DataEntryElement[] newArray = new DataEntryElement[value];
                        Array.Copy(this.m_array, newArray, this.m_count);
                        this.m_array = newArray;
                    }
                    else
                    {
                        this.m_array = new DataEntryElement[DEFAULT_CAPACITY];
                    }
                };
            }
        }

        /// <summary>
        /// Adds the DataEntryElements to the end of this DataEntryElements list.
        /// </summary>
        /// <param name="x">DataEntryElements</param>
        /// <returns>count of DataEntryElements in this collection.</returns>
        public virtual int AddRange(DataEntryElements x)
        {
            // Ensures room before copying. The >= may trigger a grow when the result would exactly
            // fill the array, which is harmless.
            if ((this.m_count + x.Count) >= this.m_array.Length) { this.EnsureCapacity(this.m_count + x.Count); }
            Array.Copy(x.m_array, 0, this.m_array, this.m_count, x.Count);
            this.m_count += x.Count;
            this.m_version++;

            return this.m_count;
        }

        /// <summary>
        /// Add range of DataEntryElement to the end of this DataEntryElements list.
        /// </summary>
        /// <param name="x">DataEntryElement[]</param>
        /// <returns>count of DataEntryElements in this collection.</returns>
        public virtual int AddRange(DataEntryElement[] x)
        {
            if ((this.m_count + x.Length) >= this.m_array.Length) { this.EnsureCapacity(this.m_count + x.Length); }
            Array.Copy(x, 0, this.m_array, this.m_count, x.Length);
            this.m_count += x.Length;
            this.m_version++;

            return this.m_count;
        }

        /// <summary>
        /// Trim this collection to size.        
        /// </summary>
        public virtual void TrimToSize() { this.Capacity = this.m_count; }

        /// <summary>
        /// Throws exception if index is invalid
        /// </summary>
        /// <param name="i">Index to validate.</param>
        private void ValidateIndex(int i) { this.ValidateIndex(i, false); }

        /// <summary>
        /// Throws exception if index is invalid
        /// </summary>
        /// <param name="i">Index to validate.</param>
        /// <param name="allowEqualEnd">allowEqualsEnd</param>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (this.m_count) : (this.m_count - 1);
            if (i < 0 || i > max)
            {
                throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", "Specified argument was out of the range of valid values.");
            }
        }

        /// <summary>
        /// Grows the enclosed array so that it holds at least the given number of items.
        /// </summary>
        /// <param name="min">Minimum length of array.</param>
        private void EnsureCapacity(int min)
        {
            // A zero-length array, such as one from the capacity-0 or empty-source constructors,
            // restarts at 16; otherwise the length doubles, raised to min if that is still short.
            int newCapacity = ((this.m_array.Length == 0) ? DEFAULT_CAPACITY : this.m_array.Length * 2);
            if (newCapacity < min) { newCapacity = min; }
            this.Capacity = newCapacity;
        }

        /// <summary>
        /// The non-generic CopyTo casts, so a non-DataEntryElement[] array throws
        /// InvalidCastException.
        /// </summary>
        void ICollection.CopyTo(Array array, int start) { this.CopyTo((DataEntryElement[])array, start); }

        object IList.this[int i]
        {
            get { return (object)this[i]; }
            set { this[i] = (DataEntryElement)value; }
        }

        int IList.Add(Object x) { return this.Add((DataEntryElement)x); }

        bool IList.Contains(Object x) { return this.Contains((DataEntryElement)x); }

        int IList.IndexOf(Object x) { return this.IndexOf((DataEntryElement)x); }

        void IList.Insert(int pos, Object x) { this.Insert(pos, (DataEntryElement)x); }

        void IList.Remove(Object x) { this.Remove((DataEntryElement)x); }

        void IList.RemoveAt(int pos) { this.RemoveAt(pos); }

        IEnumerator IEnumerable.GetEnumerator() { return (IEnumerator)this.GetEnumerator(); }

        public interface IDataEntryElementsEnumerator
        {
            DataEntryElement Current { get; }

            bool MoveNext();

            void Reset();
        }

        protected enum Tag
        {
            Default
        }

        /// <summary>
        /// Snapshot-versioned enumerator. MoveNext throws once the collection has changed since
        /// creation, but Current and Reset do not check.
        /// </summary>
        private class Enumerator : IEnumerator, IDataEntryElementsEnumerator
        {
            private DataEntryElements m_collection;
            private int m_index;
            private int m_version;

            internal Enumerator(DataEntryElements tc)
            {
                this.m_collection = tc;
                this.m_index = -1;
                this.m_version = tc.m_version;
            }

            public DataEntryElement Current { get { return (DataEntryElement)this.m_collection[this.m_index]; } }
            public bool MoveNext()
            {
                if (this.m_version != this.m_collection.m_version) { throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute."); }
                ++this.m_index;
                return (this.m_index < this.m_collection.Count) ? true : false;
            }

            public void Reset() { this.m_index = -1; }

            object IEnumerator.Current { get { return Current; } }
        }

        [XmlIgnore]
        public Variables Variables
        {
            get { return _variables; }
            set
            {
                // Pushes the new Variables into every current element so that pattern and
                // dynamic-length lookups use the parent routine's variables.
                _variables = value;
                foreach (DataEntryElement entry in this)
                {
                    entry.Variables = _variables;
                }
            }
        }

        private Variables _variables;
    }
}
