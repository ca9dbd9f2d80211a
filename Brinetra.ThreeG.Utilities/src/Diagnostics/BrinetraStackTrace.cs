/*
 * Wraps one IBrinetraStackTrace chosen at construction and forwards frame access and ToString to
 * it. On Windows CE it uses WinCEStackTrace. Elsewhere it loads the
 * "Brinetra.ThreeG.Utilities.Extended" assembly and creates the first type there that implements
 * the interface, and any exception during that falls back to WinCEStackTrace. Because each tracer
 * gathers its data when created, the trace reflects the point where this object was constructed.
 */
namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class BrinetraStackTrace : IBrinetraStackTrace
    {
        #region Private Variables

        /// <summary>
        /// Assigned only in the constructor and never replaced, so every later call goes to the
        /// same tracer.
        /// </summary>
        IBrinetraStackTrace _stackTracer;

        #endregion

        #region Constructors

        public BrinetraStackTrace()
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                _stackTracer = new WinCEStackTrace();
            }
            else
            {
                this.ConstructAdaptee();
            }
        }
        #endregion

        #region IStackTrace Members

        /// <summary>
        /// The meaning and range of frameNumber come from the adaptee. For WinCEStackTrace it is a
        /// list index from 0 to GetFrameCount() - 1.
        /// </summary>
        public BrinetraStackFrame GetFrame(int frameNumber)
        {
            return _stackTracer.GetFrame(frameNumber);
        }

        public int GetFrameCount()
        {
            return _stackTracer.GetFrameCount();
        }

        #endregion 

        #region Private Methods

        /// <summary>
        /// Loads the extended utilities assembly and creates the first type that implements
        /// IBrinetraStackTrace.
        /// </summary>
        void ConstructAdaptee()
        {
            try
            {
                Assembly assembly = Assembly.Load("Brinetra.ThreeG.Utilities.Extended");

                // Types are checked in the order GetTypes returns them, and the loop stops at the
                // first one that implements the interface. CreateInstance by name needs a public
                // parameterless constructor.
                foreach (Type type in new List<Type>(assembly.GetTypes()))
                {
                    List<Type> interfaces = new List<Type>(type.GetInterfaces());

                    if (interfaces.Contains(typeof(IBrinetraStackTrace)))
                    {
                        _stackTracer = assembly.CreateInstance(type.FullName) as IBrinetraStackTrace;
                        break;
                    }
                }
            }
            catch(Exception)
            {
                _stackTracer = new WinCEStackTrace();
            }
        }

        #endregion
        
        public override string ToString()
        {
            return _stackTracer.ToString();
        }

    }
}
