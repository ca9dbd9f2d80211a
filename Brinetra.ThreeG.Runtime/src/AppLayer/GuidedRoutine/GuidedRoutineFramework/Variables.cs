using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

// ReSharper disable CheckNamespace
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// strongly typed collection of Variable objects.
    /// </summary>
    [Serializable]
    public class Variables : ICollection, IList, ICloneable
    {
        /// <summary>
        /// Characters that split an expression into candidate variable names in Substitute. Commas
        /// and parentheses are not among them.
        /// </summary>
        private readonly char[] _delimiters = { ';', '=', '+', '>', '<', '!', '-', '*', ' ' };

        /// <summary>
        /// strongly typed collection of Variable objects.
        /// </summary>
        public interface IVariablesEnumerator
        {
            Variable Current { get; }
            bool MoveNext();
            void Reset();
        }

        /// <summary>
        /// Supports simple enumeration over a .
        /// </summary>
        private class Enumerator : IEnumerator, IVariablesEnumerator
        {
            private Variables m_collection;
            private int m_index;
            private int m_version;

            /// <summary>
            /// Initialize enumerator state
            /// </summary>
            /// <param name="tc">a TestCollection</param>
            internal Enumerator(Variables tc)
            {
                m_collection = tc;
                m_index = -1;
                // The snapshot of the collection version lets MoveNext detect changes made during
                // enumeration.
                m_version = tc.m_version;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public Variable Current
            {
                get { return (m_collection[m_index]); }
            }

            /// <summary>
            /// Advances enumerator to the next element of the collection.
            /// </summary>
            /// <returns>a bool (true = not at end of enumeration)</returns>
            /// <exception cref="InvalidOperationException">collection has been modified</exception>
            public bool MoveNext()
            {
                // Any Add, Insert, Remove, Clear or indexer set since the enumerator was created
                // makes the next MoveNext throw.
                if (m_version != m_collection.m_version)
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                ++m_index;
                return ((m_index < m_collection.Count) ? true : false);
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            /// <exception cref="InvalidOperationException">collection has been modified</exception>
            public void Reset()
            {
                // Reset does not refresh the version, so a modified collection still throws on the
                // next MoveNext.
                m_index = -1;
            }

            object IEnumerator.Current
            {
                get { return (Current); }
            }
        }

        protected enum Tag
        {
            Default
        }

        /// <summary>
        /// Initializes a new instance of a TestCollection that is empty and has the default initial capacity.
        /// </summary>
        public Variables()
        {
            m_array = new Variable[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// Initializes a new instance of a TestCollectionthat is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">the number of elements that the new TestCollection can initially store */
        public Variables(int capacity)
        {
            m_array = new Variable[capacity];
        }

        /// <summary>
        /// Initializes a new instance of a TestCollection based on another TestCollection.
        /// </summary>
        /// <param name="c">TestCollection whose elements are copied to the new collection</param>
        public Variables(Variables c)
        {
            m_array = new Variable[c.Count];
            AddRange(c);
        }

        /// <summary>
        /// Initializes a new instance of a TestCollection containing elements copied from an array.
        /// </summary>
        /// <param name="a">The array whose elements are to be added to the new TestCollection.</param>
        public Variables(Variable[] a)
        {
            m_array = new Variable[a.Length];
            AddRange(a);
        }

        protected Variables(Variables.Tag t)
        {
            // A wrapper holds no array; members that touch m_array would throw on this instance.
            m_array = null;   // We're a wrapper and don't hold it.
        }

        #region ICollection

        /// <summary>
        /// Gets the number of elements actually contained in the TestCollection.
        /// </summary>
        public virtual int Count
        {
            get { return m_count; }
        }

        /// <summary>
        /// Copies the entire TestCollection to a one-dimensional Array.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from TestCollection.</param>
        public virtual void CopyTo(Variable[] array)
        {
            this.CopyTo(array, 0);
        }

        /// <summary>
        /// Copies the entire TestCollection to a one-dimensional Array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from TestCollection.</param>
        /// <param name="start">The zero-based index in array at which copying begins.</param>
        public virtual void CopyTo(Variable[] array, int start)
        {
            // Example: with 3 items, an array of length 5 and start 3 leaves 2 slots, so this
            // throws.
            if (m_count > array.GetUpperBound(0) + 1 - start)
                throw new System.ArgumentException("Destination array was not long enough.");

            Array.Copy(m_array, 0, array, start, m_count);
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread-safe).
        /// </summary>
        /// <returns>true if access to the ICollection is synchronized (thread-safe); otherwise, false.</returns>
        public virtual bool IsSynchronized
        {
            get { return m_array.IsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public virtual object SyncRoot
        {
            get { return m_array.SyncRoot; }
        }

        public virtual Variable this[int index]
        {
            get
            {
                ValidateIndex(index);  // throws
                return m_array[index];
            }
            set
            {
                ValidateIndex(index);  // throws
                ++m_version;
                m_array[index] = value;
            }
        }

        /// <summary>
        /// Linear, case-sensitive search by name; returns null rather than throwing when nothing
        /// matches.
        /// </summary>
        public virtual Variable this[string name]
        {
            get
            {
                for (int i = 0; i < m_count; i++)
                {
                    if (m_array[i].Name == name)
                        return m_array[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="IList"/>.
        /// </summary>
        /// <param name="item">The <see cref="Object"/> to add to the <see cref="IList"/>.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public virtual int Add(Variable item)
        {
            // Capacity grows before the duplicate check, so a rejected duplicate can still enlarge
            // the array.
            if (m_count == m_array.Length)
                EnsureCapacity(m_count + 1);
            // Names are kept unique: adding a name already present returns -1 and stores nothing.
            if (this[item.Name] == null)
            {
                m_array[m_count] = item;
                m_version++;
                // Returns the index used, then increments the count.
                return m_count++;
            }
            return -1;

        }

        /// <summary>
        /// Removes all items from the <see cref="IList"/>.
        /// </summary>
        public virtual void Clear()
        {
            ++m_version;
            // Clear drops the old array and goes back to the default capacity instead of zeroing
            // in place.
            m_array = new Variable[DEFAULT_CAPACITY];
            m_count = 0;
        }

        /// <summary>
        /// Creates a shallow copy of the <see cref="TestCollection"/>.
        /// </summary>
        public virtual object Clone()
        {
            // Shallow copy: both collections share the same Variable objects, so changing a value
            // through one shows in the other.
            Variables newColl = new Variables(m_count);
            Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
            newColl.m_count = m_count;
            newColl.m_version = m_version;
            return newColl;
        }

        /// <summary>
        /// Determines whether a given <see cref="Object"/> is in the <see cref="IList"/>.
        /// </summary>
        /// <param name="item">The <see cref="Object"/> to check for.</param>
        /// <returns>true if the <see cref="Object"/> is found in the <see cref="IList"/>; otherwise, false.</returns>
        public virtual bool Contains(Variable item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return true;
            return false;
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="IList"/>.
        /// </summary>
        /// <param name="item">The <see cref="Object"/> to locate in the <see cref="IList"/>.</param>
        /// <returns>The index of item if found in the list; otherwise, -1.</returns>
        public virtual int IndexOf(Variable item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return i;
            return -1;
        }

        /// <summary>
        /// Inserts an item to the <see cref="IList"/> at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which <b>item</b> should be inserted.</param>
        /// <param name="item">The <see cref="Object"/> to insert into the <see cref="IList"/>.</param>
        public virtual void Insert(int index, Variable item)
        {
            // Inserting at Count is allowed and appends. Unlike Add, Insert does not check for
            // duplicate names.
            ValidateIndex(index, true); // throws

            if (m_count == m_array.Length)
                EnsureCapacity(m_count + 1);

            if (index < m_count)
            {
                // Shifts the tail one slot right to open the gap at index.
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            m_count++;
            ++m_version;
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="IList"/>.
        /// </summary>
        /// <param name="item">The <see cref="Object"/> to remove from the <see cref="IList"/>.</param>
        /// <exception cref="ArgumentException">The argument was not found in the Collection</exception>
        public virtual void Remove(Variable item)
        {
            int i = IndexOf(item);
            if (i < 0)
                throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            ++m_version;
            RemoveAt(i);
        }


        /// <summary>
        /// Removes the <see cref="IList"/> item at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);
            --m_count;
            if (index < m_count)
            {
                // Shifts the tail left over the removed slot; the copy length uses the
                // already-reduced count.
                Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }
            // Clears the slot that is now past the end so the array does not keep the removed
            // reference.
            Array.Copy(new Variable[1], 0, m_array, m_count, 1);
            ++m_version;

        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IList"/> has a fixed size.
        /// </summary>
        public virtual bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IList"/> is read-only.
        /// </summary>
        /// <remarks>
        /// Tests variables should be able to be updated in a collection.
        /// </remarks>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)(this.GetEnumerator());
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> that can be used to iterate through the collection.</returns>
        public virtual IVariablesEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }
        #endregion

        #region Additional methods
        /// <summary>
        /// Gets or sets the number of elements the TestCollection can contain.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }

            set
            {
                // Capacity is never set below the current count.
                if (value < m_count)
                    value = m_count;

                if (value != m_array.Length)
                {
                    // Zero or a negative value falls back to the default capacity instead of an
                    // empty array.
                    if (value > 0)
                    {
                        Variable[] temp = new Variable[value];
                        Array.Copy(m_array, temp, m_count);
                        m_array = temp;
                    }
                    else
                    {
                        m_array = new Variable[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        /// <summary>
        /// Adds the elements of a TestCollection to the end of the TestCollection.
        /// </summary>
        /// <param name="x">TestCollection whose elements should be added to the end of the TestCollection.</param>
        /// <returns>The new Count of the TestCollection.</returns>
        public virtual int AddRange(Variables x)
        {
            // Unlike Add, the range methods do not check for duplicate names.
            if (m_count + x.Count >= m_array.Length)
                EnsureCapacity(m_count + x.Count);

            Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
            m_count += x.Count;
            m_version++;

            return m_count;
        }
         /// <summary>
        /// Adds the elements of an array into the collection.
        /// </summary>
        /// <param name="x">Array whose elements should be added to the collection.</param>
        /// <returns>The new Count of the TestCollection.</returns>
        public virtual int AddRange(Variable[] x)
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
        #endregion

        #region Private methods

        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
            if (i < 0 || i > max)
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.",
                    "Specified argument was out of the range of valid values.");
        }


        private void EnsureCapacity(int min)
        {
            // Doubles the array, or uses the requested minimum if that is larger; e.g. a length of
            // 16 needing 40 becomes 40.
            int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
            if (newCapacity < min) { newCapacity = min; }
            Capacity = newCapacity;
        }
        #endregion

        #region Explicit Implementations
        // ICollection
        void ICollection.CopyTo(Array array, int start)
        {
            this.CopyTo((Variable[])array, start);
        }

        // IList
        object IList.this[int i]
        {
            get { return (object)this[i]; }
            set { this[i] = (Variable)value; }
        }

        int IList.Add(object x)
        {
            return this.Add((Variable)x);
        }

        bool IList.Contains(object x)
        {
            return this.Contains((Variable)x);
        }

        int IList.IndexOf(object x)
        {
            return this.IndexOf((Variable)x);
        }

        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (Variable)x);
        }

        void IList.Remove(object x)
        {
            this.Remove((Variable)x);
        }

        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }
        #endregion

        private const int DEFAULT_CAPACITY = 16;
        private Variable[] m_array;
        private int m_count = 0;
        [NonSerialized]
        private int m_version = 0;



        /// <summary>
        /// Replaces each known variable name in the expression with its value; string values are
        /// wrapped in double quotes.
        /// </summary>
        public string Substitute(string expression)
        {
            string newExpr = expression;

            // A token matches only if it is exactly a variable name; "@a(" or "@a," do not match
            // because commas and brackets are not delimiters.
            List<string> variablesFoundInExpression = expression.Split(_delimiters).Select(p => p.Trim()).ToList();

            // sort against string length
            variablesFoundInExpression.Sort((a, b) => a.Length.CompareTo(b.Length));
            // Longest names go first, so "@ab" is replaced before "@a" could change part of it.
            variablesFoundInExpression.Reverse();
            for (int i = 0; i < variablesFoundInExpression.Count; i++)
            {
                if (this[variablesFoundInExpression[i]] != null)
                {
                    // Replace works on the whole text, so every occurrence of the name is
                    // substituted, including inside longer tokens.
                    if (this[variablesFoundInExpression[i]].Type == Variable.VariableType.String)
                        newExpr = newExpr.Replace(this[variablesFoundInExpression[i]].Name, "\"" + this[variablesFoundInExpression[i]].Value + "\"");
                    else
                        newExpr = newExpr.Replace(this[variablesFoundInExpression[i]].Name, this[variablesFoundInExpression[i]].Value);
                }
            }

            return newExpr;
        }

        /// <summary>
        /// Runs through the arguements of the expression and converts into an object array the values in execept for live variables
        /// </summary>
        /// <returns> <see cref="object"/> array of variable values</returns>
        public object[] ExtractVariablesValue(string expression)
        {
            // The argument count is taken from commas in the whole expression, e.g. "F(@a,@b)"
            // gives 2; "F()" still gives 1.
            int numberOfArguements = expression.Split(new char[] {','}).Length;

            object[] functionArguments = new object[numberOfArguements];

            // Everything after the first "(" holds the arguments, e.g. "@a,@b)".
            string allArgummentsInExpression = expression.Substring(expression.IndexOf('(') + 1);

            int i = 0;
            bool matchFound = false;

            do
            {
                // Each argument is split on commas and the closing parenthesis, then trimmed.
                functionArguments[i] = allArgummentsInExpression.Split(new char[] {',', ')'})[i].Trim();

                // Each argument must be a variable name; literal values are not accepted and cause
                // the exception below.
                foreach (Variable variable in this)
                {
                    if (variable.Name == functionArguments[i].ToString())
                    {
                        matchFound = true;
                        functionArguments[i] = variable.Value;
                        // Bool, Int, Byte, Float and Double values are converted so that
                        // reflection can pass them to typed parameters; all other types stay
                        // strings.
                        if (variable.Type == Variable.VariableType.Bool)
                        {
                            functionArguments[i] = Convert.ToBoolean(variable.Value);
                        }
                        if (variable.Type == Variable.VariableType.Int)
                        {
                            functionArguments[i] = Convert.ToInt32(variable.Value);
                        }
                        if (variable.Type == Variable.VariableType.Byte)
                        {
                            functionArguments[i] = Convert.ToByte(variable.Value);
                        }
                        if (variable.Type == Variable.VariableType.Float)
                        {
                            functionArguments[i] = float.Parse(variable.Value, CultureInfo.InvariantCulture);
                        }
                        if (variable.Type == Variable.VariableType.Double)
                        {
                            functionArguments[i] = double.Parse(variable.Value, CultureInfo.InvariantCulture);
                        }
                        break;
                    }
                    // Resets the flag after every mismatch so only a match on the current argument
                    // counts.
                    matchFound = false;
                }
                if (!matchFound)
                {
                    throw new Exception("Variable name does not match in the Expression!" );
                }

                i++;
            } while (i < numberOfArguements);

            return functionArguments;
        }
    }

    /// <summary>
    /// This class stores a local collection of Variables.
    /// The use of a singleton is essential as this has a global scope.
    /// </summary>
    public class VariablesSingleton
    {
        // global collection of variables
        private Variables _variables;

        #region Public methods

        #region Constructors

        /// <summary>
        /// Protected constructor follows the singleton patert. This forces the class to use the Instance property
        /// </summary>
        protected VariablesSingleton()
        {
        }

        #endregion

        #endregion

        #region Public properties and methods

        /// <summary>
        /// One instance for the process; all callers share the same collection.
        /// </summary>
        private static readonly VariablesSingleton _variablesSingleton =
            new VariablesSingleton();

        public static VariablesSingleton Instance
        {
            get { return _variablesSingleton ; }
        }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        public Variables Variables
        {
            // Null until a collection is assigned.
            get { return _variables; }
            set { _variables = value; }
        }

        #endregion
    }
}
