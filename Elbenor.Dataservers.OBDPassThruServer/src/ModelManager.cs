/*
 * Creates the application-layer models on first use and then keeps returning the same instances.
 * The ids set on this manager are copied into each model only when that model is built. Changing
 * EcuId, ManufacturerId or LanguageId later has no effect on models already created unless the
 * model is replaced or set to null. In OBDPassThruCommand a single static manager is shared by
 * every command.
 */
using Brinetra.ThreeG.Runtime.AppLayer.RealTime;
using Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Runtime.AppLayer.EOBD;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;
using System;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    public class ModelManager
    {
        #region Private Members

        /// <summary>
        /// Backing fields start null; a null field makes the matching getter build a fresh model.
        /// </summary>
        private EOBDModel _eobdModel;
        private FaultCodeModel _faultCodeModel;
        private RealTimeModel _realTimeModel;
        private FreezeFrameModel _freezeFrameModel;
        private EOBDSystemTestModel _systemTestModel;
        private EcuIdentificationModel _ecuIdentificationModel;

        #endregion

        #region Public Members

        /// <summary>
        /// Read when RealTime, FreezeFrame, SystemTest, FaultCode or EcuIdentification models are
        /// first built; EOBDModel never uses it.
        /// </summary>
        public Guid LanguageId
        {
            get;
            set;
        }

        /// <summary>
        /// The EcuId for the current ECU being tested. This value should be set by the caller, before accessing a
        /// Model that may require this value.
        /// </summary>
        public Guid EcuId
        {
            get;
            set;
        }

        /// <summary>
        /// The ManufacturerId for the current ECU being tested. This value should be set by the caller, before accessing a
        /// Model that may require this value.
        /// </summary>
        public Guid ManufacturerId
        {
            get;
            set;
        }

        public EOBDModel EOBDModel
        {
            get
            {
                // Built without any of the manager's ids.
                if (_eobdModel == null)
                {
                    _eobdModel = new EOBDModel();
                }
                return _eobdModel;
            }
            // Assigning null here makes the next get build a new default instance.
            set
            {
                _eobdModel = value;
            }

        }

        public FaultCodeModel FaultCodeModel
        {
            get
            {
                if (_faultCodeModel == null)
                {
                    // The ids are passed in at construction, with Guid.Empty in the fourth
                    // position and false as the first argument.
                    _faultCodeModel = new FaultCodeModel(false, ManufacturerId, EcuId, Guid.Empty, LanguageId);

                }

                return _faultCodeModel;
            }
            set
            {
                _faultCodeModel = value;
            }

        }

        public RealTimeModel RealTimeModel
        {
            get
            {
                if (_realTimeModel == null)
                {
                    // The ids are set as properties after construction; FreezeFrame and SystemTest
                    // models follow the same pattern.
                    _realTimeModel = new RealTimeModel();
                    _realTimeModel.ECUID = EcuId;
                    _realTimeModel.LanguageId = LanguageId;
                }
                return _realTimeModel;
            }
            set
            {
                _realTimeModel = value;
            }
        }

        public FreezeFrameModel FreezeFrameModel
        {
            get
            {
                if (_freezeFrameModel == null)
                {
                    _freezeFrameModel = new FreezeFrameModel();
                    _freezeFrameModel.ECUID = EcuId;
                    _freezeFrameModel.LanguageId = LanguageId;
                }
                return _freezeFrameModel;
            }
            set
            {
                _freezeFrameModel = value;
            }
        }

        public EOBDSystemTestModel SystemTestModel
        {
            get
            {
                if (_systemTestModel == null)
                {
                    _systemTestModel = new EOBDSystemTestModel();
                    _systemTestModel.ECUID = EcuId;
                    _systemTestModel.LanguageId = LanguageId;
                }
                return _systemTestModel;
            }
            set
            {
                _systemTestModel = value;
            }
        }

        public EcuIdentificationModel EcuIdentificationModel
        {
            get
            {
                if (_ecuIdentificationModel == null)
                {
                    // Built from ManufacturerId, EcuId and LanguageId as they stand at first
                    // access; if these are still Guid.Empty then, the model keeps Guid.Empty.
                    _ecuIdentificationModel = new EcuIdentificationModel(ManufacturerId, EcuId, LanguageId);
                }
                return _ecuIdentificationModel;
            }
            set
            {
                _ecuIdentificationModel = value;
            }
        }

        #endregion
    }
}
