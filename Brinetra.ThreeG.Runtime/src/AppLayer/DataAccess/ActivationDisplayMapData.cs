using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
	public class ActivationDisplayMapData
	{
        public Guid id = Guid.Empty;
        public RequestData Request;
        /// <summary>
        /// -1 marks an order not yet assigned.
        /// </summary>
        public int DisplayOrder = -1;   //used for ordering
        public TextData DisplayText = new TextData();
        
        //special override case to support Runtime 1.2.2 that uses strings rather than byte arrays for this data
        public string Mnemonic = "";  
        /// <summary>
        /// Null means no override; the Mnemonic defaults to empty rather than null.
        /// </summary>
        public string OverrideTX = null;
        public string OverrideRX = null;

        //1.3 to 2.0 support
		public byte[] Payload;		

		#region Constructor/Destructor

		public ActivationDisplayMapData()
		{
		}

		#endregion
	}
}
