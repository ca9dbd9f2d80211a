using System;

namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// An exception, that is thrown when a row contains all the data to instantiate a new 
    /// object, but its data is inconsistent with the rest of the database/data retrieved.
    /// This can be used when data from the database must be validated, to be sure that 
    /// everything is OK.  
    /// </summary>
    public class InconsistentDataException : Exception
    {
        private readonly Error _error;

        /// <summary>
        /// The Error is stored as given and is not passed to the base Exception, so Message stays
        /// the default text.
        /// </summary>
        public InconsistentDataException(Error error)
        {
            _error = error;
        }

        /// <summary>
        /// Returns the Error given at construction, so a catch block can report it like any other
        /// Error.
        /// </summary>
        public Error AsError()
        {
            return _error;
        }
    }
}
