using System;

using Brinetra.ThreeG.Runtime;
using Brinetra.ThreeG.Runtime.CommsFramework;


namespace Brinetra.ThreeG.Runtime.AppLayer.SessionManagement
{
	/// <summary>
	/// Encapsulates an IEcuSystem interface object for emission into the autodetect scanning event handlers.
	/// </summary>
	class AutodetectControl : IDisposable
	{
		#region Private Fields
		/// <summary>
		/// Set after the first Dispose, so later calls do nothing.
		/// </summary>
		protected bool disposed;
		private Guid _autodetectWakeupStepID;
        private IEcuSystem _system;
		#endregion

		/// <summary>
		/// Dispose off any managed and unmanaged resources 
		/// </summary>	
		protected virtual void Dispose(bool disposing)
		{
			// Locking makes concurrent Dispose calls close the system only once.
			lock(this)
			{
				if (!disposed)
				{
					// Assumes System has been set; a null system throws here, before disposed is
					// set.
					if (disposing)
					{
                        // Closedown and free the object handles
                        _system.Close();
                        _system = null;
                        // Destroy the class contents
                        _autodetectWakeupStepID = Guid.Empty;
					}
				}
				disposed = true ;
			}
		}


		#region Public Methods
		/// <summary>
		/// Dispose off any managed and unmanaged resources 
		/// </summary>
		public void Dispose()
		{
			// Dispose is called with true, and finalization is suppressed since there is nothing
			// left to clean up.
			lock(this)
			{
				Dispose(true) ;
				GC.SuppressFinalize(this);
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the initial repeatable (step) id.
		/// - object created or assigned on event entry
		/// - object used to compare the next requested (step) id
		/// - object destroyed on event completion.
		/// </summary>
		/// <value>The autodetect wakeup step ID.</value>
		public Guid AutodetectWakeupStepID {
			get{ return _autodetectWakeupStepID; }
			set{ _autodetectWakeupStepID = value; }
		}
		/// <summary>
		/// Gets or sets the system.
		/// </summary>
		/// <value>The system.</value>
		public IEcuSystem System {
			get{ return _system; }
            set { _system = value; }
		}

		#endregion
	}	    
}
