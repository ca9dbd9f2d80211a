/*
 * Numbers each item the hub stores or signals, grouped by the top hex digit: language 0x0000,
 * vehicle selection 0x1000, vehicle details 0x2000, fault analysis 0x3000, app model 0x4000, user
 * 0x5000, parts list 0x6000 and messages 0xE000. Each group opens with an explicit base, and each
 * member without a value is one more than the member above it. Alias names take an earlier
 * member's value, so IHubAccess.GetData and SetData given either name reach the same entry.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
    /// <summary>
    /// ANDing a value with BaseMask gives its group base. For example, vdVIN is 0x2001, and 0x2001
    /// &amp; 0xF000 is 0x2000, which is vdVehicleDetailsBase. default(HubAccessId) is 0, which is
    /// lbLanguageBase.
    /// </summary>
    public enum HubAccessId
    {
        //Base ids.
        BaseMask = 0xF000,

        //Language Specific
        lbLanguageBase = 0x0,
        /// <summary>
        /// Counts from 1, so lbLanguageCultureInfo is 4. Inserting a member here shifts every later
        /// number in the group.
        /// </summary>
        lbLanguageCultureName,
        lbLanguageCultureId,
        lbLanguageName,
        lbLanguageCultureInfo,
        CurrentLanguageCodeOfPortal,
        CurrentLanguageIndexOfPortal,
        CurrentLanguageOfPortal,
        HOST_UPDATED,
        INITIALISE,
        LANGUAGE_ID,
        Language,
        LanguageId,
        /// <summary>
        /// LocaleData is 0xC, the last counted language value; Culture then equals
        /// lbLanguageCultureInfo, which is 4.
        /// </summary>
        LocaleData,
        // The selected culture under the name its writer uses (kept after the counted entries).
        Culture = lbLanguageCultureInfo,

        //Vehicle Selection Data
        vsVehicleSelectionBase = 0x1000,
        /// <summary>
        /// Counts from 0x1001. Names without the vs prefix still belong to this group by count; for
        /// example, IS_AUTODETECT_SUCCESSFUL is 0x1019 and VehicleType is 0x1026.
        /// </summary>
        vsManufacturer,
        vsSeries,
        vsModel,
        /// <summary>
        /// vsECUId is 0x1004 and is also reached through the four aliases set below.
        /// </summary>
        vsECUId,
        vsPath,
        vsEcuList,
        vsSelectedSystemName,
        vsMarket,
        vsModelYear,
        vsKTypNr,
        vsBreadCrumb,
        vsModelMnemonic,
        vsEOBD,
        vsEOBDFaultCodesSelected,
        vsEOBDLiveDataSelected,
        vsEOBDSpecialFunctionsSelected,
        vsBreadCrumbMnemonic,
        vsEngineCode,
        vsPowerKW,
        vsCubicCapacity,
        vsHP,
        vsEcuIdentXml,
        vsEcuType,
        vsCubicCapacityType,
        IS_AUTODETECT_SUCCESSFUL,
        IsEOBDPanel,
        MODE01_ECU_ID,
        Manufacturer,
        ManufacturerId,
        ManufacturerMnemonic,
        ManufacturerUpdated,
        PreConstructEOBDVehicle,
        VEHICLE_IS_RUNNING,
        VehicleSelectionDTC_VIN,
        VehicleSelectionItemInformation,
        VehicleSelectionVRN,
        VehicleSelectionVin,
        VehicleType,
        // One value under each name its writers and readers use (kept after the counted entries).
        ECUId = vsECUId,
        /// <summary>
        /// Names that share one value cannot both appear as case labels in a switch, and the
        /// value's ToString may return any of its names.
        /// </summary>
        ECUIdUpdated = vsECUId,
        EcuId = vsECUId,
        SELECTED_ECU_ID = vsECUId,
        ECUName = vsSelectedSystemName,
        SELECTED_ECU_NAME = vsSelectedSystemName,
        SelectedSystemName = vsSelectedSystemName,
        /// <summary>
        /// These five names all equal vsPath, 0x1005.
        /// </summary>
        EcuDescriptionUpdated = vsPath,
        HubVehicleSelectionPath = vsPath,
        MENU_SELECTION_PATH = vsPath,
        MenuPath = vsPath,
        VehicleSelectionPath = vsPath,
        HubKTypNumber = vsKTypNr,
        ModelMnemonic = vsModelMnemonic,

        //Vehicle Details Data
        vdVehicleDetailsBase = 0x2000,
        /// <summary>
        /// Counts from 0x2001. DS2DataId is 0x2013 and VinFoundInFCF is 0x201B.
        /// </summary>
        vdVIN,
        vdVINRead,
        vdCalibrationId,
        vdHardwareVersion,
        vdSerialNumber,
        vdValidVINEntered,
        vdValidVINRead,
        vdABSPartNumber,
        vdTCUCalibrationId,
        vdDatasetContainer,
        vdDatasetId,
        vdDatasetPath,
        vdSWPartNumber,
        vdECULastFlashDate,
        vdTCUHardwareVersion,
        vdTCUSerialNumber,
        vdVRN,
        vdVariantCode,
        DS2DataId,
        HACannedData,
        HardwareNumber,
        PartsNumber,
        SelectedCalPartNumber,
        SelectedHWPartNumber,
        SelectedSWPartNumber,
        VinEntered,
        VinFoundInFCF,
        // One value under each name its writers and readers use (kept after the counted entries).
        HAIdVIN = vdVIN,
        /// <summary>
        /// Aliases go after the counted names because a member with no value follows the member
        /// above it. An alias placed in the middle would make the next name reuse the alias value
        /// plus one.
        /// </summary>
        SelectedVIN = vdVIN,
        VIN = vdVIN,
        VinRead = vdVINRead,
        ValidVinEntered = vdValidVINEntered,
        ValidVinRead = vdValidVINRead,
        CAL_NO = vdCalibrationId,
        CalibrationNumber = vdCalibrationId,

        //Fault Analysis Data
        faFaultAnalysisBase = 0x3000,
        /// <summary>
        /// Counts from 0x3001, so LaunchScreenEntered is 0x3004 and belongs to the fault analysis
        /// group.
        /// </summary>
        faFaultAnalysisGroupId,
        faSelectedDTC,
        faPinPointMetaData,
        LaunchScreenEntered,

        //Application Model
        apAppModelBase = 0x4000,
        /// <summary>
        /// apAppModelLayer is 0x4001.
        /// </summary>
        apAppModelLayer,
        // The model layer in use (3G or H8) under the names its readers and writer use.
        APP_MODEL_LAYER = apAppModelLayer,
        AppModelLayer = apAppModelLayer,
        CurrentAppLayerModel = apAppModelLayer,
        CurrentApplicationLayer = apAppModelLayer,
        CurrentModelType = apAppModelLayer,
        /// <summary>
        /// This member follows the aliases, so it counts from the last alias: CurrentModelType is
        /// 0x4001, which makes this 0x4002.
        /// </summary>
        CurrentPlugIn,

        //User Data
        usrUserBase = 0x5000,
        /// <summary>
        /// User entries run from 0x5001 to 0x5005.
        /// </summary>
        usrUsername,
        usrPassword,
        usrPassword_SHA1,
        usrEntitlement,
        usrExpert,

        //Parts List
        paPartsListBase = 0x6000,
        /// <summary>
        /// Parts list entries run from 0x6001 to 0x6004.
        /// </summary>
        paPartsList,
        paPartNumber,
        paPartDescription,
        paHaynesCarType,

        //Message Bus
        msgMessageBase = 0xE000,
        /// <summary>
        /// Counts from 0xE001. AppLayerFeedback is 0xE019.
        /// </summary>
        msgPrintClicked,
        msgShowTabFocus,
        msgResetSystemResources,
        msgClosingAuditTrace,
        msgOpenAuditTrace,
        msgCloseAuditTrace,
        msgCloseLiveData,
        msgCloseForceData,
        msgDisposeComms,
        msgFaultsRead,
        msgSystemShutdown,
        msgMessage,
        msgPinPointSelected,
        msgMinimizeHost,
        msgShowSavedData,
        msgSystemLoadComplete,
        msgSystemShownComplete,
        msgSystemShutdownRequest,
        msgSettingsCheckScreenFlag,
        msgSettingsUsbModeSelected,
        msgSettingsWiFiModeSelected,
        msgCheckLiveItemsRead,
        msgCheckLiveItemsRequired,
        msgSettingsVCISSIDSelected,
        AppLayerFeedback,
        AppShutdown,
        CheckLiveItems,
        ClearFeedbackMessages,
        ClearPlugInInterface,
        CloseConnection,
        ConnectToVehicle,
        DataEntryCollapse,
        Download,
        ExecuteShutdown,
        FEEDBACK_MESSAGE,
        ForceFocus,
        MainShutdown,
        MinimiseBackground,
        MinimizeMDIParentFormMesageQueue,
        PLUG_IN_INTERFACE,
        ResetSystemResources,
        SetPageFocus,
        Shutdown,
        ShutdownRequest,
        UI_DisconnectVCIRequired,
        Upload,
        VCI_SystemShutdown,
        VisibilityMonitor,
        WaitCursor,
        WindowFocusRequest,
        /// <summary>
        /// The last value is 0xE033. A member added after it gets 0xE034, which still masks to
        /// msgMessageBase.
        /// </summary>
        WriteFeedback
    }
}
