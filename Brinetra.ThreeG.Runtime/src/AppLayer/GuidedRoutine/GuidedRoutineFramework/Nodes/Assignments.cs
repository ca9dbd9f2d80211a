using System;
using System.Collections;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Typed list of Assignment items; each item added through Add or Insert, or present when
    /// Variables is set, gets its Expression bound to this collection's Variables.
    /// </summary>
    [Serializable()]
    public class Assignments : ICollection, IList, ICloneable
    {
        #region Properties (9)

        /// <summary>
        /// Gets the number of elements actually contained in the Collection. This property is read-only.
        /// Use x.Count to determine the number of items in the Collection. 
        /// </summary>
        /// <value>
        ///  Returns an integer value with the number of items in the collection.
        /// </value>
        /// <remarks>
        /// You can use the Count property to determine the number of elements in the Collection.
        /// 
        /// The Remove and Clear methods reduce the Collection.Count.
        /// 
        /// The Count property returns the actual number of elements contained rather than the number of elements the Collection can hold. 
        /// </remarks>
        public virtual int Count
        {
            get
            {
                return m_count;
            }
        }
        /// <summary>
        /// Copies entire Collection to one-dimensional array.
        /// </summary>
        /// <param name="array">An array of type Assignment[]</param>
        public virtual void CopyTo(Assignment[] array)
        {
            CopyTo(array, 0);
        }
        /// <summary>
        /// Copies entire Collection to one-dimensional array starting at the specified location.
        /// </summary>
        /// <param name="array">An array of type Assignment[]</param>
        /// <param name="start">An int starting position in an array</param>
        public virtual void CopyTo(Assignment[] array, int start)
        {
            // GetUpperBound(0) + 1 is the array length, so this checks that m_count items fit from
            // start; e.g. length 10, start 4, count 7 throws.
            if (m_count > array.GetUpperBound(0) + 1 - start)
                throw new System.ArgumentException("Destination array was not long enough.");

            // Only the first m_count slots are copied; spare capacity beyond them is never
            // exposed.
            Array.Copy(m_array, 0, array, start, m_count);
        }
        /// <summary>
        /// Gets a value that indicates whether access to the Collection is synchronized (thread-safe). 
        /// This property is read-only.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        public virtual bool IsSynchronized
        {
            // The backing array is a plain array, so this reports the array's own value rather
            // than any lock held by the collection.
            get { return m_array.IsSynchronized; }
        }
        /// <summary>
        /// Gets an object that can be used to synchronize access to the Collection.
        /// This property is read-only.
        /// </summary>
        public virtual object SyncRoot
        {
            get { return m_array.SyncRoot; }
        }
        /// <summary>
        /// Gets or sets the Assignment at the specified index. 
        /// In C#, this property is the indexer for the Assignment class. 
        /// </summary>
        /// <value>
        /// Assignment at the specified index. If the index is not valid, an exception will be thrown.
        /// </value>
        /// <remarks>
        /// The index is zero based. <list>Index 0 has the first element. </list>
        /// </remarks>
        public virtual Assignment this[int index]
        {
            get
            {
                this.ValidateIndex(index);
                return (Assignment)m_array[index];
            }
            set
            {
                this.ValidateIndex(index);
                // The version is bumped so any open enumerator fails on its next MoveNext after an
                // element is replaced.
                ++m_version;
                m_array[index] = value;
            }
        }
        /// <summary>
        /// Adds an element to the end of an Collection.
        /// </summary>
        /// <param name="item">The Assignment to be added to the end of the Collection.</param>
        /// <returns>Returns an integer value specifying the index of the Assignment that has been added.</returns>
        public virtual int Add(Assignment item)
        {
            // Growth only happens when the array is exactly full, so m_count never exceeds
            // capacity.
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            m_array[m_count] = item;
            // Binding happens on add so the expression can resolve names against the shared
            // variable set; a null item throws here after it has already been stored, with the
            // count left unchanged.
            item.Expression.Variables = _variables;
            m_version++;

            // Returns the index the item was stored at, then increments the count.
            return m_count++;
        }
        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        /// <remarks>The Remove and Clear methods reduce the Collection.Count.</remarks>
        public virtual void Clear()
        {
            ++m_version;
            // Clear allocates a fresh default-sized array rather than shrinking, so the old
            // references are released.
            m_array = new Assignment[DEFAULT_CAPACITY];
            m_count = 0;
        }
        /// <summary>
        /// Creates a shallow copy of an Collection, i.e. references to the elements 
        /// are copied and not the elements itself. 
        /// </summary>
        /// <returns>Shallow copy of the Collection</returns>
        public virtual object Clone()
        {
            // The copy has capacity equal to the current count, so its first Add doubles it.
            Assignments newColl = new Assignments(m_count);
            Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
            newColl.m_count = m_count;
            // Sharing the version is harmless because enumerators compare against their own
            // collection only.
            newColl.m_version = m_version;
            return newColl;
        }
        /// <summary>
        /// Determines whether a specified value is in the Collection.
        /// </summary>
        /// <param name="item">The Assignment value to locate.</param>
        /// <returns>true if value is found in the Collection; otherwise, false.</returns>
        public virtual bool Contains(Assignment item)
        {
            // Equals is called on the stored item, so a null element in the list throws here
            // rather than matching.
            for (int i=0; i != m_count; ++i)
                if (m_array[i].Equals(item)) return true;
            return false;
        }
        /// <summary>
        /// Returns the index of a value in the Collection or -1 if it is not found.
        /// </summary>
        /// <param name="item">The Assignment value to locate in the Collection.</param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        public virtual int IndexOf(Assignment item)
        {
            for (int i=0; i != m_count; ++i)
                if (m_array[i].Equals(item)) return i;
            return -1;
        }
        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which the Assignment should be inserted.</param>
        /// <param name="item">The Assignment to insert.</param>
        /// <remarks>
        /// All the elements after the specified index are moved to the right by 
        /// one position and the new element is inserted into specified index.
        /// </remarks>
        public virtual void Insert(int index, Assignment item)
        {
            // Index equal to Count is allowed, which appends; anything greater throws before any
            // state changes.
            ValidateIndex(index, true); // allow setting at Count (same as add)
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            // Binding is done before shifting so a null item throws while the list is still
            // unchanged.
            item.Expression.Variables = _variables;

            if (index < m_count)
            {
                // Shifts the tail right by one; Array.Copy handles the overlapping source and
                // destination correctly.
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            m_count++;
            m_version++;
        }
        /// <summary>
        /// Removes the first occurrence of a specific object from the Collection.
        /// </summary>
        /// <param name="item">The Assignment value to remove from the Collection.</param>
        /// <remarks>All the elements after the removed element are moved to the left by one position.</remarks>
        public virtual void Remove(Assignment item)
        {
            int i = IndexOf(item);
            if (i < 0)
                throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            // RemoveAt bumps the version again, so a Remove raises it by two; only the change
            // matters to enumerators.
            ++m_version;
            RemoveAt(i);
        }
        /// <summary>
        /// Removes the element at the specified index of an Collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index); // throw if its not close to being in the range
            // After decrementing, m_count is the index of the now-stale last slot.
            m_count--;
            if (index < m_count)
            {
                Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }
            // Copy an empty single-element array of the right type 
            // over the entry we want to erase.
            Assignment[] temp = new Assignment[1];
            // Clearing the vacated slot drops the reference so the removed item is not kept alive
            // by the array.
            Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }		/// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        public virtual bool IsFixedSize
        {
            get { return false; }
        }
        /// <summary>
        /// Gets a value indicating whether the collection is in read-only mode.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Provides the ability to iterate through 
        /// the items contained in an r as Assignment[]
        /// </summary>
        /// <returns>
        /// IAssignmentsEnumerator for this collection.
        /// </returns>
        public virtual IAssignmentsEnumerator GetEnumerator()
        {
            // The enumerator snapshots the version; any Add, Insert, Remove, Clear or indexer set
            // afterwards makes MoveNext throw.
            return new Enumerator(this);
        }
        /// <summary>
        /// Tag used by the protected constructor.
        /// </summary>
        protected enum Tag { Default }
        #endregion

        #region Additional Methods & Properties (12)

        /// <summary>
        /// Defines the default capacity; that is, the capacity of the initial 
        /// internal storage array. This value must be a 
        /// positive value.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;
        /// <summary>
        /// This stores all of the elements in the Collection; the actual size of the Collection is 
        /// stored in m_count.
        /// </summary>
        private Assignment[] m_array;
        /// <summary>
        /// The current size of the Collection. This cannot be larger than the capacity.
        /// </summary>
        private int m_count;
        /// <summary>
        /// Used to keep track of user changes, so when they call
        /// GetEnumerator, we can throw an exception if they modified the list.
        /// </summary>
        [NonSerialized]
        private int m_version;

        /// <summary>
        /// Creates a Collection without an internal storage array.
        /// </summary>
        protected Assignments(Tag t) { m_array =null; }


        /// <summary>
        /// Initializes a new instance of an Assignments with the
        /// default initial capacity.
        /// </summary>
        public Assignments() 
        {
            // Default capacity is 16 slots.
            m_array = new Assignment[DEFAULT_CAPACITY];
        }
        /// <summary>
        /// Initializes a new instance of an Assignments class
        /// with the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The Assignments to be created with this initial capacity.</param>
        public Assignments(int capacity)
        {
            m_array = new Assignment[capacity];
        }
        /// <summary>
        /// Initializes a new instance of an Assignments with
        /// the specified Assignments.
        /// </summary>
        /// <param name="c">The Assignments whose elements are copied to the new list.</param>
        public Assignments(Assignments c)
        {
            // Capacity starts at exactly the source count, so AddRange grows once because its
            // check uses >=.
            m_array = new Assignment[c.Count];
            AddRange(c);
        }
        /// <summary>
        /// Initializes a new instance of Assignments that contains
        /// a specified list of elements.
        /// </summary>
        /// <param name="a">(Array of Assignment).</param>
        public Assignments(Assignment[] a)
        {
            m_array = new Assignment[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Ensures that the capacity of this Collection is at least the specified.
        /// </summary>
        /// <param name="min">The minimum capacity to ensure.</param>
        private void EnsureCapacity(int min)
        {
            // Doubles capacity, starting from 16 when the array is empty; e.g. 16 full becomes 32,
            // but a request for 40 from 16 gives 40.
            int newCapacity = m_array.Length == 0 ? DEFAULT_CAPACITY : m_array.Length * 2;
            if(newCapacity < min)
                newCapacity = min;
            this.Capacity = newCapacity;
        }
        /// <summary>
        /// Gets and sets the number of elements the Collection can contain.
        /// </summary>
        /// <value>The number of elements the Collection can contain.</value>
        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }

            set
            {
                // Capacity can never be set below the current count, so no elements are lost.
                if (value < m_count)
                    value = m_count;
                if (value != m_array.Length)
                {
                    if (value > 0)
                    {
                        Assignment[] temp = new Assignment[value];
                        Array.Copy(m_array, temp, m_count);

                        m_array = temp;
                    }
                    else
                    {
                        // A requested capacity of zero (only possible on an empty list) gives the
                        // default 16 slots rather than a zero-length array.
                        m_array = new Assignment[DEFAULT_CAPACITY];
                    }
                }
            }
        }
        /// <summary>
        /// Adds the elements of an Assignments to the end of this Collection.
        /// </summary>
        /// <param name="x">The Assignments whose items should be added to the end of this Collection.</param>
        /// <returns>An index indicating where the value was stored.</returns>
        public virtual int AddRange(Assignments x)
        {
            // The check uses >=, so the array also grows when the added items would exactly fill
            // it.
            if (m_count + x.Count >= m_array.Length)
                EnsureCapacity(m_count + x.Count);

            // Items added in bulk are not bound to Variables, unlike Add and Insert; setting
            // Variables afterwards binds them.
            Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
            m_count += x.Count;
            m_version++;

            // Returns the new count, not the index of the first added item.
            return m_count;
        }
        /// <summary>
        /// Adds the elements of a Assignment[] to the end of this Collection.
        /// </summary>
        /// <param name="x">The Array of Assignment, whose elements should be added to the end of the Collection.</param>
        /// <returns>An index indicating where the value was stored.</returns>
        public virtual int AddRange(Assignment[] x)
        {
            if (m_count + x.Length >= m_array.Length)
                EnsureCapacity(m_count + x.Length);

            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;

            return m_count;
        }
        /// <summary>
        /// Sets the capacity to the actual number of elements.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }
        /// <summary>
        /// Checks to see if an index will be within the bounds of the current elements 
        /// stored in the collection.
        /// </summary>
        /// <param name="i">The index to validate.</param>
        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }
        /// <summary>
        /// Checks to see if an index will be within the bounds of the current elements 
        /// stored in the collection. Can allow for the end of the collection
        /// to be used. This function throws an ArgumentOutOfRange Exception if the
        /// index accessed is not in bounds.
        /// </summary>
        /// <param name="i">The index to validate.</param>
        /// <param name="allowEqualEnd">
        /// true if the index at the end of the collection is okay; otherwise, false.
        /// </param>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            // With allowEqualEnd the valid range is 0..Count, otherwise 0..Count-1; an empty list
            // rejects every index unless the end is allowed.
            int max = (allowEqualEnd) ? (m_count) : (m_count-1);
            if(i < 0 || i > max)
                throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", "Specified argument was out of the range of valid values.");
        }
        #region ICollection

        void ICollection.CopyTo(Array array, int start)
        {
            // The cast throws InvalidCastException if the target is not an Assignment array.
            CopyTo( (Assignment[])array, start);
        }
        #endregion

        #region IList implementation

        object IList.this[int i]
        {
            get {  return this[i]; }
            set { this[i] = (Assignment)value; }
        }
        int IList.Add(object x)
        {
            return this.Add((Assignment)x);
        }
        bool IList.Contains(object x)
        {
            return this.Contains((Assignment)x);
        }
        int IList.IndexOf(object x)
        {
            return this.IndexOf((Assignment)x);
        }
        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (Assignment)x);
        }
        void IList.Remove(object x)
        {
            this.Remove((Assignment)x);
        }
        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }
        #endregion
        #region IEnumerable implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The cast succeeds because the concrete Enumerator implements both interfaces.
            return (IEnumerator)this.GetEnumerator();
        }
        #endregion
        #endregion

        #region IAssignmentsEnumerator
        /// <summary>
        /// Enumerator provides the ability to iterate through 
        ///  the elements contained in an Assignments collection
        /// </summary>
        public interface IAssignmentsEnumerator
        {
            /// <summary>
            /// This methods moves the enumerator to the next item in the collection
            /// and returns true if it has not run off the end of the list.
            /// </summary>
            bool MoveNext();
            /// <summary>
            /// This method resets the enumerator to its initial position.
            /// </summary>
            void Reset();
            /// <summary>
            /// This property always returns an Assignment.
            /// </summary>
            Assignment Current { get; }
        }
        #endregion IAssignmentsEnumerator

        #region Enumerator
        /// <summary>
        /// Enumerator provides the ability to iterate through the Assignments.
        /// </summary>
	    private class Enumerator : IEnumerator, IAssignmentsEnumerator
	    {
            #region Private Members
            private Assignments m_collection;
            private int m_index;
            private int m_version;
            #endregion
            #region Constructors
            internal Enumerator(Assignments tc)
		    {
			    this.m_collection = tc;
			    this.m_index = -1;
			    this.m_version = tc.m_version;
		    }
            #endregion
            #region IAssignmentsEnumerator

		    /// <summary>
		    /// Gets the current element in the Assignments.
		    /// </summary>
		    /// <value>The current element in the Assignments.</value>
		    public Assignment Current
		    {
			    // Reading Current before MoveNext or after the end goes through the indexer and
			    // throws out of range.
			    get { return m_collection[this.m_index]; }
		    }
		    /// <summary>
		    /// Advances the enumerator to the next element of the Assignments.
		    /// </summary>
		    /// <returns>True if the enumerator was sucessfully advanced to the next element; false if
		    /// the enumerator has passed the end of the Assignments.</returns>
            /// <exception cref="System.InvalidOperationException">The Assignments has changed.</exception>
		    public bool MoveNext()
		    {
			    // The check runs before advancing, so a change made after the last item still
			    // throws on the final call.
			    if (this.m_version != m_collection.m_version)
				    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");

			    ++this.m_index;

			    return (this.m_index < m_collection.Count) ? true : false;
		    }
		    /// <summary>
		    /// Sets the enumerator to its initial position, before the first element in the Assignments.
		    /// </summary>
		    public void Reset()
		    {
			    this.m_index = -1;
		    }
            #endregion IAssignmentsEnumerator
            #region IEnumerator
            object IEnumerator.Current { get { return this.Current; } }
            #endregion IEnumerator
        }
        #endregion Enumerator

        private Variables _variables = null;
        [XmlIgnore()]
        public Variables Variables
        {
            set
            {
                _variables = value;

                // Rebinds every existing item, so a variable set assigned after loading reaches
                // items added by AddRange or deserialisation.
                foreach (Assignment a in this)
                {
                    a.Expression.Variables = _variables;
                }
            }
            get { return _variables; }
        }
    }
}
