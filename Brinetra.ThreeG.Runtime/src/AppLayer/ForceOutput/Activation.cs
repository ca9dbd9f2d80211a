using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    public abstract class Activation : ICloneable
    {
        protected ForceDataItem forceDataItem; 
        protected Byte[] requestData;

        protected const String baseErrMsg = "ForceData Request failed";

        private readonly String[] banned = new String[] { "PROGRAMMING", "RESET", "AIRBAG", "AIR_BAG" };

        /// <summary>
        /// Activation Constructor
        /// </summary>
        /// <param name="ForceDataItem">Force data item</param>
        protected Activation(ForceDataItem ForceDataItem)
        {
            // Any mnemonic containing one of the banned words is rejected before the item is
            // stored, so a banned activation never exists. The match is a case-sensitive substring
            // test, so "RESET" also rejects names like "PRESET_X", while lowercase "airbag"
            // passes.
            foreach (string ban in banned)
                if (ForceDataItem.Mnemonic.IndexOf(ban) >= 0)
                    throw new Exception(String.Format("Excluded Activation, banned word {0}", ban));

            forceDataItem = ForceDataItem;
            requestData = null;

            // Init is virtual and runs from the base constructor, so a derived override executes
            // before the derived constructor body has set its own fields.
            Init();
        }

        /// <summary>
        /// Created copy of this on allocated memory.
        /// </summary>
        /// <returns>Returns a shallow copy</returns>
        public object Clone()
        {
            // MemberwiseClone shares forceDataItem and requestData with the original, so changing
            // the array contents in a clone also changes them in the source.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Decodes the request string.
        /// </summary>
        protected abstract byte[] DecodeRequestStructure(ReqData rawData);
        /// <summary>
        /// Decodes the request string
        /// </summary>
        protected abstract byte[] DecodeRequestStructure(ReqData rawData, out byte[] expectedResponse);

        /// <summary>
        /// The Activation function.
        /// </summary>
        public abstract Error Activate(DataTypes.ForceData.ServiceCallback serviceCallback);

        /// <summary>
        /// Used for init any things local to the activation class.
        /// </summary>
        protected virtual void Init() { }

        /// <summary>
        /// used to update any variable inside the force data class.
        /// </summary>
        public abstract void UpdateValue(Byte[] newValue);

        /// <summary>
        /// Simple array content comparer testing the expected array
        /// against the values of the received array.
        /// </summary>
        protected bool compare(Byte[] expected, Byte[] received)
        {
            // Two nulls count as a match, so a request with no expected response passes. A null on
            // only one side always fails.
            if (expected == null && received == null)
                return true; // test auto pass

            if (expected == null || received == null)
                return false; //auto fail

            // This is a prefix match: received may be longer than expected and only its first
            // expected.Length bytes are checked. For example, expected {0x71,0x01} matches
            // received {0x71,0x01,0x05}, but {0x71} alone fails because it is shorter.
            if (received.Length >= expected.Length)
            {
                int deeper = 0;

                for (int i = 0; i < expected.Length; i++)
                    if (received[i] == expected[i])
                        deeper++;

                if (deeper == expected.Length)
                    return true;
            }
            return false;
        }

        protected List<String> PreDecodeRequest(ReqData request)
        {
            String s = request.Raw;

            List<String> lRs = new List<string>();
            // Spaces and commas both separate tokens, and empty tokens are dropped. "22 F1, 90"
            // and "22,F1 ,90" both give ["22","F1","90"].
            foreach (String t in s.Split(new char[]{' ', ','}))
                if (t.Length > 0)
                lRs.Add(t);
            
            return lRs;
        }
    }


    /// <summary>
    ///  Complex Force data item. This object is a runtime instance
    /// of the Force Data item.
    /// </summary>
    public class ComplexForceDataItem : ForceDataItem
    {
        private Activation activation;

        /// <summary>
        /// Constructor
        /// </summary>
        public ComplexForceDataItem(
            Guid uid,
            Runtime.AppLayer.DataAccess.RequestData request,
            String mnemonic,
            String description,
            String units,
            Guid activationID)
        {
            _errorContainer = null;

            _uid = uid;
            _mnemonic = mnemonic;
            _shortDescription = description;
            _units = units;
            _dataWidth = 0;
            _dataPosition = 0;
            _mask = 0;
            // The timeout is 1000, and data width, position and mask are zero because the plug-in
            // activation builds the request, not the bit-field fields.
            _timeout = 1000;
            _forceOnce = false;
            activation = null;
            reqData = request;

            // Any non-null Error from plug-in creation is turned into an exception, so a
            // ComplexForceDataItem is never built without an activation. The Error detail is not
            // passed on.
            if (createActivation(activationID, out activation) != null)
                throw new Exception("Activation class error");
        }

        /// <summary>
        /// Creates an instance of the Serice method Activation
        /// </summary>
        protected Error createActivation(Guid activationMetaID, out Activation activation)
		{
            try
            {
                DataTypes.AssemblyClassData acd = Runtime.AppLayer.DataAccess.DBData.Instance.GetActivationClass(activationMetaID);
                // A DLLName that exists as a file is loaded by path. Anything else is treated as
                // an assembly name and resolved through the normal load context.
                System.Reflection.Assembly ass = (System.IO.File.Exists(acd.DLLName)) ? System.Reflection.Assembly.LoadFrom(acd.DLLName) : System.Reflection.Assembly.Load(acd.DLLName);
                String cn = acd.NameSpace + "." + acd.ClassName;
                // If the class is not found, type is null. GetConstructor then throws inside the
                // inner try and is reported as a constructor error, not an instantiation error.
                Type type = ass.GetType(cn);
                try
                {
                    // The plug-in class must declare a public constructor taking exactly one
                    // ComplexForceDataItem. If it does not, ci is null and Invoke throws, which
                    // the inner catch reports as a constructor error.
                    System.Reflection.ConstructorInfo ci = type.GetConstructor(new Type[] { typeof(ComplexForceDataItem) });
                    activation = (Activation)ci.Invoke(new object[] { this });
                }
                catch (Exception e)
                {
                    activation = null;
                    return new Error(new Exception(String.Format("Error in constructor of {0}", cn), e), ErrorLevel.FATAL,
                            BrinetraErrorNumbers.REMOTECOMMANDS.ACTIVATION_CLASS_ERROR, 
                            String.Format("Error in constructor of {0}", cn), String.Empty);
                }
            }
            catch (Exception e)
            {
                activation = null;
                return new Error(e, ErrorLevel.FATAL, 
                    BrinetraErrorNumbers.REMOTECOMMANDS.ACTIVATION_CLASS_INSTANTIATION_ERROR,
                    "Unable to create activation assembly", string.Empty);
            }

            return null;
        }


        /// <summary>
        /// Updates the variable of the activation, but not the data of the actual
        /// activation class.
        /// </summary>
        public override void UpdateValue(Byte[] newValue)
        {
            // Take it to the source and update the variable part of the activation
            activation.UpdateValue(newValue);
        }

        /// <summary>
        /// The member function that drives the activation.
        /// </summary>
        public override Error Activate(DataTypes.ForceData.ServiceCallback serviceCallback)
        {
            // Activation and value updates are handed to the plug-in, and activation is always set
            // once construction succeeds.
            return activation.Activate(serviceCallback);
        }
    }
}
