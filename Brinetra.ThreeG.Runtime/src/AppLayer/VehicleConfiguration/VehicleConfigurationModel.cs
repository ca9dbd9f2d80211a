/*
 * Programs ECU configuration blocks from an XML-described layout and reads them back. The layout
 * lists ECUs by mnemonic, each with data blocks keyed by PID, fields at byte offsets, masked
 * subfields and their options. It is deserialized into VehicleConfigurationDetails, loaded lazily
 * by ConfigDetails or replaced by InitialiseConfigurationSystem. On an ECU change the model finds
 * that ECU's layout, sets the form tab and raises _vehicleConfigListEvent. The write methods turn
 * a mnemonic-to-byte map into one byte array per block in configMessages, open comms and send each
 * block, while getStoredSettings decodes read blocks back into mnemonic-to-byte pairs;
 * ProgramDefaultValues and WriteAllConfiguration cover every configured ECU and track a status per
 * ECU in ConfigResults.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.DataTypes;
using System.IO;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleConfiguration
{
    public class VehicleConfigurationModel : AppLayerModelBase
    {
        /// <summary>
        /// Parsed layout. InitialiseConfigResults, ProgramDefaultValues and getStoredSettings read
        /// this field directly, so it must first be loaded through ConfigDetails or
        /// InitialiseConfigurationSystem.
        /// </summary>
        VehicleConfigurationDetails _configDetails;
        /// <summary>
        /// Status per ECU mnemonic: "Not Started", then "Passed" or "Failed" after
        /// WriteAllConfiguration. It is null until InitialiseConfigResults or the setter fills it.
        /// </summary>
        Dictionary<string, string> _configResults;
        Dictionary<string, byte> _defaultItems;

        public delegate void VehicleConfigurationListEventHandler(object obj, VehicleConfigurationEventArgs e);
        public event VehicleConfigurationListEventHandler _vehicleConfigListEvent;

        public VehicleConfigurationDetails ConfigDetails
        {
            get
            {
                // Loaded on first read from VehicleConfiguration.xml, resolved against the current
                // working directory. A missing or malformed file throws from the getter.
                if (_configDetails == null)
                {
                    _configDetails = VehicleConfigurationModel.ObtainConfigurationStructure("VehicleConfiguration.xml");
                }
                return _configDetails;
            }
        }

        public Dictionary<string, string> ConfigResults
        {
            get { return _configResults; }
            set { _configResults = value; }
        }

        public Dictionary<string, byte> DefaultItems
        {
            get { return _defaultItems; }
            set { _defaultItems = value; }
        }

        #region -=+[ Overriden ]+=-

        /// <summary>
        /// Looks up the newly selected ECU and picks the layout entry with the same mnemonic. With
        /// duplicate mnemonics the last one wins, because the loop does not stop. No match leaves
        /// EcuConfigItems null and disables the tab but still raises the event, so listeners must
        /// accept a null layout. Exceptions, including those from loading the XML, are returned to
        /// the caller as a critical error.
        /// </summary>
        protected override Error ECUIdUpdated()
        {
            Error myError = null;

            IDBData myDBService = DBData.Instance;

            try
            {
                ECUData myECU = myDBService.GetECU(_ecuId);

                VehicleConfigurationEventArgs myArgs = new VehicleConfigurationEventArgs();

                if (ConfigDetails != null && myECU != null)
                {
                    foreach (VehicleConfigurationDetailsEcuConfig myConfigEcu in ConfigDetails.EcuConfig)
                    {
                        if (myConfigEcu.EcuMnemonic == myECU.Mnemonic)
                        {
                            myArgs.EcuConfigItems = myConfigEcu;
                        }
                    }
                }

                //Clear menudata/enablment
                if (myArgs.EcuConfigItems == null)
                {
                    DisableAttachedFormTab(this);
                }
                else
                {
                    EnableAttachedFormTab(this);
                }

                //physically update the display...
                if (_vehicleConfigListEvent != null)
                {
                    _vehicleConfigListEvent(this, myArgs);
                }
            }
            catch (Exception os)
            {
                myError = new Error(os, ErrorLevel.Critical, ErrorNumberType.VehicleConfigurationModel, "Exception in ECUIdUpdated().", "");
            }
            return myError;
        }

        #endregion

        /// <summary>
        /// Replaces any loaded layout with the one in xmlFile. Results and messages built from the
        /// old layout are not reset.
        /// </summary>
        public void InitialiseConfigurationSystem(string xmlFile)
        {
            _configDetails = ObtainConfigurationStructure(xmlFile);
        }

        /// <summary>
        /// Resets every configured ECU to "Not Started". Two layout entries with the same mnemonic
        /// make Add throw.
        /// </summary>
        private void InitialiseConfigResults()
        {
            if (_configResults == null)
            {
                _configResults = new Dictionary<string, string>();
            }
            _configResults.Clear();

            foreach (VehicleConfigurationDetailsEcuConfig configEcu in _configDetails.EcuConfig)
            {
                _configResults.Add(configEcu.EcuMnemonic, "Not Started");
            }
        }

        /// <summary>
        /// Resets the per-ECU status, then writes each subfield's default option to every
        /// configured ECU through WriteAllConfiguration.
        /// </summary>
        public Error ProgramDefaultValues()
        {
            InitialiseConfigResults();

            Dictionary<string, byte> myDefaultValues = ExtractDefaultValues(_configDetails);
            return WriteAllConfiguration(myDefaultValues);
        }

        /// <summary>
        /// Flattens the layout into a map from option mnemonic to value, holding every option whose
        /// value equals its subfield's default. For example, a subfield defaulting to 0x04
        /// contributes its option whose valueByte is 0x04. Subfields with no matching option add
        /// nothing, and an option mnemonic seen twice makes Add throw.
        /// </summary>
        private Dictionary<string, byte> ExtractDefaultValues(VehicleConfigurationDetails configModel)
        {
            Dictionary<string, byte> returnedDictionary = new Dictionary<string, byte>();

            foreach (VehicleConfigurationDetailsEcuConfig myConfigEcu in configModel.EcuConfig)
            {
                foreach (VehicleConfigurationDetailsEcuConfigDataBlock myDataBlock in myConfigEcu.DataBlock)
                {
                    foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafield myField in myDataBlock.Datafield)
                    {
                        foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield mySubField in myField.Subfield)
                        {
                            foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption myOption in mySubField.Option)
                            {
                                if (mySubField.defaultValueByte == myOption.valueByte)
                                {
                                    returnedDictionary.Add(myOption.mnemonic, myOption.valueByte);
                                }
                            }
                        }
                    }
                }
            }
            return returnedDictionary;
        }

        /// <summary>
        /// Programs every ECU in the layout in turn. For each ECU it builds one byte array per data
        /// block, opens comms to that ECU (found by mnemonic) and writes the blocks. A failed write
        /// is retried while TryHandleError returns true, and that ECU's writes stop at the first
        /// lasting failure. Each ECU is marked Passed or Failed before the loop moves on, so the
        /// returned error reflects only the last ECU. All comms are closed at the end.
        /// </summary>
        public Error WriteAllConfiguration(Dictionary<string, byte> rxConfig)
        {
            Error returnedError = null;
            bool errorRetry = false;

            IDBData myDBService = DBData.Instance;

            string ecuMnemonic = "";

            foreach(VehicleConfigurationDetailsEcuConfig ecuConfig in ConfigDetails.EcuConfig)
            {
                byte blockByte;
                byte maskByte;
                byte optionByte;
                byte byteNumberByte;
                byte dataLengthByte;
                byte defaultValueByte;
                string mnemonic;
                // configMessages is shared state, emptied per ECU so that one ECU's blocks are
                // never sent to another.
                configMessages.Clear();
                ecuMnemonic = ecuConfig.EcuMnemonic;
                byte numBlocksByte = ecuConfig.numBlocksByte;


                foreach (VehicleConfigurationDetailsEcuConfigDataBlock datablock in ecuConfig.DataBlock)
                {
                    byte pidByte = datablock.PIDByte;
                    blockByte = datablock.BlockByte;

                    // Starts all zero, so any bits no subfield sets are sent as zero.
                    // byteNumberByte must be below lengthByte, or indexing throws.
                    byte[] datablockByteArray = new byte[datablock.lengthByte];
                    byte byteOutPID = pidByte;

                    foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafield datafield in datablock.Datafield)
                    {
                        byteNumberByte = datafield.byteNumberByte;
                        byte valueTypeByte = (byte)datafield.valueType;
                        foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield subfield in datafield.Subfield)
                        {
                            maskByte = subfield.maskByte;
                            mnemonic = subfield.mnemonic;
                            dataLengthByte = subfield.dataLengthByte;
                            defaultValueByte = subfield.defaultValueByte;

                            // Selectable subfields take a value only from options named in
                            // rxConfig. For enumerated fields the option's own valueByte is
                            // written and the map's value is ignored; for other fields the map's
                            // value for that mnemonic is written. Options absent from rxConfig
                            // leave the byte as it is. Non-selectable subfields always get their
                            // default.
                            if (subfield.selectable == true)
                            {
                                foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption option in subfield.Option)
                                {
                                    optionByte = option.valueByte;
                                    mnemonic = option.mnemonic;

                                    if (rxConfig.ContainsKey(mnemonic))
                                    {
                                        if (datafield.valueType == VehicleConfigurationDetailsEcuConfigDataBlockDatafieldValueType.enumerated)
                                        {
                                            datablockByteArray[byteNumberByte] = (HandleMask(datablockByteArray[byteNumberByte], optionByte, maskByte));

                                        }
                                        else
                                        {
                                            datablockByteArray[byteNumberByte] = (HandleMask(datablockByteArray[byteNumberByte], rxConfig[mnemonic], maskByte));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                datablockByteArray[byteNumberByte] = HandleMask(datablockByteArray[byteNumberByte], defaultValueByte, maskByte);
                            }

                        }
                    }
                    // Two blocks with the same PID in one ECU make Add throw.
                    configMessages.Add(byteOutPID, datablockByteArray);
                }
                ECUData myECU = myDBService.GetECUFromMnemonic(ecuMnemonic);
                // Comms are opened to the ECU found from the layout mnemonic, not to the currently
                // selected ECU.
                returnedError = this.IntializeComms(myECU.Id);

                if (returnedError == null)
                {

                    foreach (KeyValuePair<byte, byte[]> kvp in configMessages)
                    {
                        // Each retry resends the same block. The loop ends on success, or when
                        // TryHandleError declines, which leaves the error set.
                        do
                        {
                            errorRetry = false;
                            returnedError = _ecuSystem.Services.WriteData(kvp.Key, kvp.Value);
                            if (returnedError != null)
                            {
                                errorRetry = TryHandleError(returnedError);
                            }
                        } while (errorRetry == true);
                        if (returnedError != null)
                        {
                            break;
                        }
                    }
                }

                // Assigning through the indexer adds the key if it is absent, but _configResults
                // itself must already exist, as ProgramDefaultValues ensures.
                if (returnedError != null)
                {
                    _configResults[ecuConfig.EcuMnemonic] = "Failed";
                }
                else
                {
                    _configResults[ecuConfig.EcuMnemonic] = "Passed";
                }
            }

            // Comms are closed once, after all ECUs, not between them.
            _sessionMgr.CloseAllComms();

            return returnedError;
        }

        /// <summary>
        /// Programs only the currently selected ECU. It finds that ECU's layout by mnemonic, builds
        /// the block arrays by the same rules as WriteAllConfiguration, then opens comms to the
        /// selected ECU. Unlike WriteAllConfiguration it does not retry writes, does not update
        /// ConfigResults and leaves comms open. With no matching layout, configMessages stays empty
        /// and only opening comms is attempted.
        /// </summary>
        public Error WriteConfiguration(Dictionary<string, byte> rxConfig)
        {
            //get the current ECU mnemonic
            IDBData myDBService = DBData.Instance;
            ECUData myECU = myDBService.GetECU(_ecuId);

            configMessages.Clear();
            byte blockByte;
            byte maskByte;
            byte optionByte;
            byte byteNumberByte;
            byte dataLengthByte;
            byte defaultValueByte;
            string mnemonic;


            string ecuMnemonic = myECU.Mnemonic;
            foreach (VehicleConfigurationDetailsEcuConfig ecuConfig in ConfigDetails.EcuConfig)
            {
                if (ecuMnemonic == ecuConfig.EcuMnemonic)
                {
                    byte numBlocksByte = ecuConfig.numBlocksByte;


                    foreach (VehicleConfigurationDetailsEcuConfigDataBlock datablock in ecuConfig.DataBlock)
                    {
                        byte pidByte = datablock.PIDByte;
                        blockByte = datablock.BlockByte;

                        byte[] datablockByteArray = new byte[datablock.lengthByte];
                        byte byteOutPID = pidByte;

                        foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafield datafield in datablock.Datafield)
                        {
                            byteNumberByte = datafield.byteNumberByte;
                            byte valueTypeByte = (byte)datafield.valueType;
                            foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield subfield in datafield.Subfield)
                            {
                                maskByte = subfield.maskByte;
                                mnemonic = subfield.mnemonic;
                                dataLengthByte = subfield.dataLengthByte;
                                defaultValueByte = subfield.defaultValueByte;

                                if (subfield.selectable == true)
                                {
                                    foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption option in subfield.Option)
                                    {
                                        optionByte = option.valueByte;
                                        mnemonic = option.mnemonic;

                                        if (rxConfig.ContainsKey(mnemonic))
                                        {
                                            if (datafield.valueType == VehicleConfigurationDetailsEcuConfigDataBlockDatafieldValueType.enumerated)
                                            {
                                                datablockByteArray[byteNumberByte] = (HandleMask(datablockByteArray[byteNumberByte], optionByte, maskByte));

                                            }
                                            else
                                            {
                                                datablockByteArray[byteNumberByte] = (HandleMask(datablockByteArray[byteNumberByte], rxConfig[mnemonic], maskByte));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    datablockByteArray[byteNumberByte] = HandleMask(datablockByteArray[byteNumberByte], defaultValueByte, maskByte);
                                }

                            }
                        }
                        configMessages.Add(byteOutPID, datablockByteArray);
                    }
                }
            }

            Error myError = IntializeComms();

            if (myError == null)
            {
                // Every block is written even if an earlier one failed; the first write's
                // error is returned.
                foreach(KeyValuePair<byte, byte[]> cp in configMessages)
                {
                    Error writeError = _ecuSystem.Services.WriteData(cp.Key, cp.Value);
                    if (myError == null)
                    {
                        myError = writeError;
                    }
                }
            }
            else
            {
                // The comms error goes to HandleError and is returned without any block being
                // written.
                HandleError(myError);
                return myError;
            }
     
            return myError;
        }

        /// <summary>
        /// Merges one subfield value into a block byte, and a mask of 0xFF replaces the whole byte.
        /// Otherwise a non-zero value is ORed in without applying the mask, so option values must
        /// already sit in the mask's bit positions and bits set earlier are never cleared. For
        /// example, current 0x01 with value 0x04 and mask 0x0C gives 0x05. A zero value leaves the
        /// byte unchanged, because ANDing with zero yields zero.
        /// </summary>
        private byte HandleMask(byte currentByte, byte optionValue, byte mask)
        {
            byte returnedByte = 0x00;

            if (mask == 0xFF)
            {
                returnedByte = optionValue;
            }
            else
            {
                if (optionValue > 0x00)
                {
                    returnedByte = (byte)(currentByte | optionValue);
                }
                else
                {
                    byte clearByte = (byte)(currentByte * mask);
                    clearByte = (byte)(clearByte & optionValue);
                    returnedByte = (byte)(currentByte | clearByte);
                }
            }

            return returnedByte;
        }

        /// <summary>
        /// Deserializes the layout from the named file, resolved against the current working
        /// directory. Errors propagate as exceptions.
        /// </summary>
        public static VehicleConfigurationDetails ObtainConfigurationStructure(string xmlFileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VehicleConfigurationDetails));
            StreamReader sr = new StreamReader(xmlFileName);
            return (VehicleConfigurationDetails)serializer.Deserialize(sr);
        }

        /// <summary>
        /// Same as the other overload, but reads a fixed file name.
        /// </summary>
        public static VehicleConfigurationDetails ObtainConfigurationStructure()
        {
            string fileName = "MgtfVehicleConfiguration.xml";
            XmlSerializer serializer = new XmlSerializer(typeof(VehicleConfigurationDetails));
            StreamReader sr = new StreamReader(fileName);
            return (VehicleConfigurationDetails)serializer.Deserialize(sr);
        }

        /// <summary>
        /// Reads back the selected ECU's blocks and decodes them into a map from option mnemonic to
        /// value. Each block is read by PID, the first five bytes of the response are dropped so
        /// that field byte offsets index the remaining data, and each subfield's byte is masked. An
        /// enumerated field adds the option whose value equals the masked byte; for example, byte
        /// 0x0D with mask 0x0C gives 0x0C, which matches the option with valueByte 0x0C. Other
        /// fields add every option's mnemonic with the masked byte. A read error returns at once,
        /// leaving setList partly filled.
        /// </summary>
        public Error getStoredSettings(out Dictionary<string, byte> setList)
        {
            setList = new Dictionary<string, byte>();
            Dictionary<byte, byte[]> allData = new Dictionary<byte, byte[]>();
            IDBData myDBService = DBData.Instance;
            ECUData myECU = myDBService.GetECU(_ecuId);
            Error myError = this.IntializeComms();
            if (myError == null)
            {
                foreach (VehicleConfigurationDetailsEcuConfig config in _configDetails.EcuConfig)
                {
                    if (config.EcuMnemonic == myECU.Mnemonic)
                    {
                        foreach (VehicleConfigurationDetailsEcuConfigDataBlock block in config.DataBlock)
                        {
                            byte[] readData = new byte[block.lengthByte];
                            myError = _ecuSystem.Services.ReadData(block.PIDByte, 1, out readData);
                            if (myError != null)
                            {
                                return myError;
                            }
                            // A response shorter than five bytes makes this length negative, which
                            // throws.
                            byte[] newReadData = new byte[readData.Length - 5];
                            Array.Copy(readData, 5, newReadData, 0, readData.Length - 5);
                            allData.Add(block.PIDByte, newReadData);

                            foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafield datafield in block.Datafield)
                            {
                                foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield subField in datafield.Subfield)
                                {
                                    byte[] byteData = null;
                                    allData.TryGetValue(block.PIDByte, out byteData);

                                    byte resultByte = (byte)(subField.maskByte & byteData[datafield.byteNumberByte]);

                                    foreach (VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption option in subField.Option)
                                    {
                                        if (datafield.valueType == VehicleConfigurationDetailsEcuConfigDataBlockDatafieldValueType.enumerated)
                                        {
                                            if (resultByte == option.valueByte)
                                            {
                                                // A mnemonic already in setList makes Add throw.
                                                setList.Add(option.mnemonic, option.valueByte);
                                            }
                                        }
                                        else
                                        {//hex this time, got to return what we recieved 
                                            setList.Add(option.mnemonic, resultByte);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return myError;
        }

        /// <summary>
        /// Keeps trying to obtain the current ECU's system. After each failure it closes all comms
        /// and asks the global error handler, retrying unless the handler answers Abort. Returns
        /// null on success, or the last error after an abort.
        /// </summary>
        private Error IntializeComms()
        {
            bool errorRetry = false;
            Error myError = null;
            do
            {
                errorRetry = false;
                myError = this.ObtainECUSystem();
                if (myError != null)
                {
                    _sessionMgr.CloseAllComms();
                    if (ErrorHandlingModel.Instance.HandleError(myError) != ErrorHandlingReturnStatus.Abort)
                    {
                        errorRetry = true;
                    }
                }
            } while (errorRetry == true);

            return myError;
        }

        /// <summary>
        /// Same retry loop, but for a given ECU id rather than the selected ECU.
        /// </summary>
        private Error IntializeComms(Guid ecuId)
        {
            bool errorRetry = false;
            Error myError = null;
            do
            {
                errorRetry = false;
                myError = this.ObtainECUSystem(ecuId);
                if (myError != null)
                {
                    _sessionMgr.CloseAllComms();
                    if (ErrorHandlingModel.Instance.HandleError(myError) != ErrorHandlingReturnStatus.Abort)
                    {
                        errorRetry = true;
                    }
                }
            } while (errorRetry == true);

            return myError;
        }


        /// <summary>
        /// Outgoing block data keyed by PID, rebuilt by each write method before sending. Blocks
        /// are sent in the dictionary's enumeration order.
        /// </summary>
        private Dictionary<byte, byte[]> configMessages = new Dictionary<byte,byte[]>();




    }
}
