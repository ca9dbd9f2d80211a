/*
 * Defines an exception that carries a J2534Error code alongside the usual message and inner
 * exception, so catch sites can branch on the pass-through error.
 */
using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;


namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534.Brinetra.PassThru
{
    [Serializable]
    public class PassThruException : Exception
    {
        /// <summary>
        /// Constructors that take no error leave this at default(J2534Error); the Error property
        /// can still set it afterwards.
        /// </summary>
        private J2534Error _error;

        #region Constructors
        public PassThruException() { }
        public PassThruException(J2534Error error)
        {
            Error = error;
        }
        public PassThruException(string message) : base(message) { }
        public PassThruException(string message, J2534Error error) : base(message) 
        {
            Error = error;
        }
        public PassThruException(string message, Exception inner) : base(message, inner) { }
        public PassThruException(string message, Exception inner, J2534Error error) : base(message, inner) 
        {
            Error = error;
        }
        #endregion

        public J2534Error Error
        {
            get { return _error; }
            set { _error = value; }
        }

    }
}
