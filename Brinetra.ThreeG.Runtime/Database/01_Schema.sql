-- Schema of the runtime database (the default "optimised" schema), written from the SQL in
-- src/AppLayer/DataAccess/SqlQueries_OptimisedSchema.cs: the ECU, configuration, service class,
-- request, DTC, live item, scaling, ident and text tables. Guids are stored as text (the
-- connection string sets BinaryGUID=False); PK_ID columns are the integer keys that the joins use.

CREATE TABLE EcuType (PK_ID INTEGER PRIMARY KEY, Mnemonic nvarchar(100) NOT NULL);

CREATE TABLE Ecu (
    PK_ID INTEGER PRIMARY KEY,
    PK_EcuID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(100) NOT NULL,
    FK_EcuType_Id int REFERENCES EcuType(PK_ID),
    LiveSetId int,
    DtcSetId int);

CREATE TABLE EcuLink (
    FK_MasterEcu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_SlaveEcu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    IsDefault bit NOT NULL DEFAULT 0);

CREATE TABLE EcuGroup (
    PK_ID INTEGER PRIMARY KEY,
    PK_EcuGroupID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(100),
    FK_IdentClassName_Id uniqueidentifier);

CREATE TABLE EcuGroupItem (
    FK_EcuGroup_Id int NOT NULL REFERENCES EcuGroup(PK_ID),
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    Priority int NOT NULL DEFAULT 0,
    [3GEcuMnemonicPhysicalLayers] int,
    [3GEcuMnemonicProtocols] int);

CREATE TABLE MetadataKey (PK_ID INTEGER PRIMARY KEY, MetadataKeyName nvarchar(100) NOT NULL);

CREATE TABLE EcuMetadata (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_EcuGroup_ID int REFERENCES EcuGroup(PK_ID),
    FK_MetadataKey_Id int NOT NULL REFERENCES MetadataKey(PK_ID),
    Value nvarchar(255));

-- ECU configuration: (type, parameter, value) triples such as CurrentDefault/EOBDSupport/True.
CREATE TABLE ConfigType (PK_ConfigTypeID uniqueidentifier PRIMARY KEY, Name nvarchar(100) NOT NULL);
CREATE TABLE ConfigParam (PK_ID INTEGER UNIQUE, PK_ConfigParamID uniqueidentifier PRIMARY KEY, Name nvarchar(100) NOT NULL);
CREATE TABLE EcuConfigAbstract (
    PK_EcuConfigAbstractId uniqueidentifier PRIMARY KEY,
    FK_ConfigType_Id uniqueidentifier NOT NULL REFERENCES ConfigType(PK_ConfigTypeID),
    FK_ConfigParam_Id uniqueidentifier NOT NULL REFERENCES ConfigParam(PK_ConfigParamID));
CREATE TABLE EcuConfigInstance (
    PK_EcuConfigInstanceId uniqueidentifier PRIMARY KEY,
    FK_EcuConfigAbstract_Id uniqueidentifier NOT NULL REFERENCES EcuConfigAbstract(PK_EcuConfigAbstractId),
    Value nvarchar(255));
CREATE TABLE EcuInstanceEcuConfigInstance (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_EcuConfigInstance_Id uniqueidentifier NOT NULL REFERENCES EcuConfigInstance(PK_EcuConfigInstanceId));
CREATE TABLE ConfigValue (PK_ID INTEGER PRIMARY KEY, FK_ConfigParam_Id int REFERENCES ConfigParam(PK_ID), Value nvarchar(4000));
CREATE TABLE EcuConfigValue (FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID), FK_ConfigValue_Id int NOT NULL REFERENCES ConfigValue(PK_ID));

-- Classes loaded by reflection (services, scalings, ident detectors): DLL, namespace, class.
CREATE TABLE DLLName (PK_DLLNameID uniqueidentifier PRIMARY KEY, Name nvarchar(255) NOT NULL);
CREATE TABLE NameSpace (
    PK_NameSpaceID uniqueidentifier PRIMARY KEY,
    FK_DLLName_ID uniqueidentifier NOT NULL REFERENCES DLLName(PK_DLLNameID),
    Name nvarchar(255) NOT NULL);
CREATE TABLE ClassName (
    PK_ID INTEGER UNIQUE,
    PK_ClassNameID uniqueidentifier PRIMARY KEY,
    FK_NameSpace_ID uniqueidentifier NOT NULL REFERENCES NameSpace(PK_NameSpaceID),
    Name nvarchar(255) NOT NULL);
CREATE TABLE EcuCommsClass (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_ClassName_ID uniqueidentifier NOT NULL REFERENCES ClassName(PK_ClassNameID),
    FK_EcuInstance_ID uniqueidentifier);
CREATE TABLE ReflectedClass (PK_ReflectedClassID INTEGER PRIMARY KEY, DLLName nvarchar(255), Namespace nvarchar(255), Class nvarchar(255));
CREATE TABLE ManufIdentClass (FK_Manufacturer_Id uniqueidentifier NOT NULL, FK_ClassName_Id uniqueidentifier NOT NULL REFERENCES ClassName(PK_ClassNameID));

CREATE TABLE Manufacturer (PK_ID INTEGER PRIMARY KEY, PK_ManufacturerID uniqueidentifier NOT NULL UNIQUE, Mnemonic nvarchar(100) NOT NULL);

-- Requests: Address holds the request bytes as hex text, e.g. "01 0C".
CREATE TABLE Request (
    PK_ID INTEGER PRIMARY KEY,
    PK_RequestID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(100),
    Address nvarchar(255),
    Response nvarchar(255));
CREATE TABLE RequestLink (
    FK_ParentRequest_Id uniqueidentifier NOT NULL REFERENCES Request(PK_RequestID),
    FK_ChildRequest_Id uniqueidentifier NOT NULL REFERENCES Request(PK_RequestID),
    ChildOrder int NOT NULL);

-- Texts.
CREATE TABLE TextId (PK_TextID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255) NOT NULL);
CREATE TABLE TextTranslation (FK_Text_Id uniqueidentifier NOT NULL REFERENCES TextId(PK_TextID), Text nvarchar(4000));
CREATE TABLE TextType (PK_TextTypeID INTEGER PRIMARY KEY, Description nvarchar(100));
CREATE TABLE TextTypeTextID (FK_Text_ID uniqueidentifier NOT NULL REFERENCES TextId(PK_TextID), FK_TextType_Id int NOT NULL REFERENCES TextType(PK_TextTypeID));
CREATE TABLE Language (PK_LanguageID uniqueidentifier PRIMARY KEY, Name nvarchar(100));

-- DTCs: an ECU's DtcSetId selects the DTCSetItem rows of its set.
CREATE TABLE DtcItemAbstract (PK_DtcItemAbstractID uniqueidentifier PRIMARY KEY, TextMnemonic nvarchar(255));
CREATE TABLE DtcItemInstance (
    PK_ID INTEGER PRIMARY KEY,
    PK_DtcItemInstanceID uniqueidentifier NOT NULL UNIQUE,
    FK_DtcItemAbstract_Id uniqueidentifier NOT NULL REFERENCES DtcItemAbstract(PK_DtcItemAbstractID),
    DtcSignature nvarchar(50) NOT NULL,
    DtcDisplayed nvarchar(50),
    isBitEncoded bit NOT NULL DEFAULT 0,
    BytePosition smallint,
    BitPosition smallint,
    OverrideTX nvarchar(255),
    OverrideRX nvarchar(255),
    FK_PresetTypeText_Id uniqueidentifier REFERENCES TextId(PK_TextID),
    FK_PresetStatusText_Id uniqueidentifier REFERENCES TextId(PK_TextID),
    FK_DtcTypeScaling_Id uniqueidentifier,
    FK_DtcStatusScaling_Id uniqueidentifier,
    FK_Request_Id uniqueidentifier);
CREATE TABLE DTCSetItem (DtcSetId int NOT NULL, DtcItemInstanceId int NOT NULL REFERENCES DtcItemInstance(PK_ID));
CREATE TABLE DtcParamType (PK_DtcParamTypeID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(100));
CREATE TABLE DtcParamList (PK_DtcParamListID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(100), FK_DtcParamType_Id uniqueidentifier REFERENCES DtcParamType(PK_DtcParamTypeID));
CREATE TABLE DtcParamItem (FK_DtcParamList_Id uniqueidentifier NOT NULL REFERENCES DtcParamList(PK_DtcParamListID), Value nvarchar(50), FK_Text_Id uniqueidentifier REFERENCES TextId(PK_TextID));

-- Live data: an ECU's LiveSetId selects the LiveSetItem rows of its set.
CREATE TABLE LiveItemAbstract (
    PK_ID INTEGER PRIMARY KEY,
    Mnemonic nvarchar(255) NOT NULL,
    HelpTextMnemonic nvarchar(255),
    UnitTextMnemonic nvarchar(255),
    MinValue real,
    MaxValue real);
CREATE TABLE Scaling (PK_ID INTEGER PRIMARY KEY, FK_ClassName_Id uniqueidentifier REFERENCES ClassName(PK_ClassNameID));
CREATE TABLE ClassParamName (PK_ClassParamNameID uniqueidentifier PRIMARY KEY, Name nvarchar(100));
CREATE TABLE ScalingClassParam (FK_Scaling_Id int NOT NULL REFERENCES Scaling(PK_ID), FK_ClassParamName_Id uniqueidentifier REFERENCES ClassParamName(PK_ClassParamNameID), Value nvarchar(255));
CREATE TABLE PostScaling (FK_Scaling_Id int NOT NULL REFERENCES Scaling(PK_ID), MapValue nvarchar(255), FK_PostScaling_Id int, ScalingOrder int);
CREATE TABLE LiveItemInstance (
    PK_ID INTEGER PRIMARY KEY,
    PK_LiveItemInstanceID uniqueidentifier NOT NULL UNIQUE,
    FK_LiveItemAbstract_Id int NOT NULL REFERENCES LiveItemAbstract(PK_ID),
    FK_Request_Id int REFERENCES Request(PK_ID),
    OverrideTX nvarchar(255),
    OverrideRX nvarchar(255),
    LidArrayPosition int,
    LidBitPosition int,
    DataPos smallint,
    DataSize smallint,
    DataMask int,
    isDigital bit NOT NULL DEFAULT 0,
    isInterpolated bit NOT NULL DEFAULT 0,
    isString bit NOT NULL DEFAULT 0,
    isSigned bit NOT NULL DEFAULT 0,
    isLittleEndian bit NOT NULL DEFAULT 0,
    SimpleScale real,
    SimpleOffset real,
    FK_Scaling_Id int REFERENCES Scaling(PK_ID),
    DecimalPlaces int,
    FK_LiveItemMap_Id int,
    ObdDongleLiveItemType nvarchar(50));
CREATE TABLE LiveItem (
    PK_ID INTEGER PRIMARY KEY,
    PK_LiveItemID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(255) NOT NULL,
    HelpTextMnemonic nvarchar(255),
    UnitTextMnemonic nvarchar(255),
    FK_Request_Id uniqueidentifier REFERENCES Request(PK_RequestID),
    OverrideTX nvarchar(255),
    OverrideRX nvarchar(255),
    LidArrayPosition int,
    LidBitPosition int,
    DataPos smallint,
    DataSize smallint,
    DataMask int,
    isDigital bit NOT NULL DEFAULT 0,
    isInterpolated bit NOT NULL DEFAULT 0,
    isString bit NOT NULL DEFAULT 0,
    isSigned bit NOT NULL DEFAULT 0,
    isLittleEndian bit NOT NULL DEFAULT 0,
    SimpleScale real,
    SimpleOffset real,
    FK_Scaling_Id int REFERENCES ReflectedClass(PK_ReflectedClassID),
    MinValue real,
    MaxValue real,
    DecimalPlaces int,
    FK_LiveItemMap_Id int,
    OBDDongleLiveItemType nvarchar(50));
CREATE TABLE LiveSetItem (LiveSetId int NOT NULL, LiveItemInstanceId int REFERENCES LiveItemInstance(PK_ID), LiveItemId int REFERENCES LiveItem(PK_ID));
CREATE TABLE EcuSupportedLiveItem (FK_Ecu_Id uniqueidentifier NOT NULL, Name nvarchar(255), Value nvarchar(4000));
CREATE TABLE LiveDisplayMap (
    FK_LiveItemMap_Id int NOT NULL,
    MinValue real,
    MaxValue real,
    DisplayOrder int,
    IsDefault bit NOT NULL DEFAULT 0,
    MapValue nvarchar(255),
    TextMnemonic nvarchar(255));
CREATE TABLE LiveGroup (PK_LiveGroupID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255) NOT NULL);
CREATE TABLE LiveGroupItem (
    FK_LiveGroup_Id uniqueidentifier NOT NULL REFERENCES LiveGroup(PK_LiveGroupID),
    FK_LiveItem_Id uniqueidentifier NOT NULL,
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID));

-- ECU identification items (mode 09 information types).
CREATE TABLE InformationItemAbstract (PK_InformationItemAbstractID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255) NOT NULL);
CREATE TABLE InformationItemInstance (
    PK_InformationItemInstanceID uniqueidentifier PRIMARY KEY,
    FK_InformationItemAbstract_Id uniqueidentifier NOT NULL REFERENCES InformationItemAbstract(PK_InformationItemAbstractID),
    FK_Request_Id uniqueidentifier NOT NULL REFERENCES Request(PK_RequestID),
    VehicleInfoDataType nvarchar(20),
    DataPos smallint,
    DataSize smallint,
    DataMask int,
    DataOrder int,
    isLittleEndian bit NOT NULL DEFAULT 0,
    isUnsolicited bit NOT NULL DEFAULT 0);
CREATE TABLE EcuInstanceInformationItemInstance (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_InformationItemInstance_Id uniqueidentifier NOT NULL REFERENCES InformationItemInstance(PK_InformationItemInstanceID));

-- Autodetect steps (read when a fault read asks for the initial step of an ECU).
CREATE TABLE AutodetectStep (
    PK_AutodetectStepID uniqueidentifier PRIMARY KEY,
    Mnemonic nvarchar(255),
    DisplayTextMnemonic nvarchar(255),
    FailureTextMnemonic nvarchar(255),
    FK_Ecu_Id int REFERENCES Ecu(PK_ID),
    FK_FailureNextStep_Id uniqueidentifier,
    FK_FailureEcu_Id int REFERENCES Ecu(PK_ID));
CREATE TABLE AutodetectWakeUpStepInfo (
    PK_AutodetectWakeUpStepInfoID uniqueidentifier PRIMARY KEY,
    FK_AutodetectStep_Id uniqueidentifier NOT NULL REFERENCES AutodetectStep(PK_AutodetectStepID),
    isInitialStep nvarchar(5),
    FK_PhysicalLayerClassName_Id uniqueidentifier,
    FK_ProtocolClassName_Id uniqueidentifier,
    FK_ServiceClassName_Id uniqueidentifier,
    FK_SuccessNextStep_Id uniqueidentifier,
    FK_SuccessEcu_Id int REFERENCES Ecu(PK_ID));
