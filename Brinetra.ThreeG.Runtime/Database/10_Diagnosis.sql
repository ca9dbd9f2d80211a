-- Vehicle selection menus (the default "optimised" schema, as read by the queries in
-- src/AppLayer/DataAccess/SqlQueries_OptimisedSchema.cs): the top-level list of makes, one make
-- whose sub-menu lists one model, and that model's ECU group holding the EOBD system of
-- 02_Eobd.sql, which the J2534 stand-in's simulated engine ECU answers.

CREATE TABLE MenuType (PK_ID INTEGER PRIMARY KEY, MenuTypeDescription nvarchar(50) NOT NULL);
CREATE TABLE MenuList (
    PK_ID INTEGER PRIMARY KEY,
    PK_MenuListID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(255) NOT NULL,
    FK_MenuType_Id int REFERENCES MenuType(PK_ID),
    FK_Manufacturer_Id int,
    FK_MenuTitleText_Id uniqueidentifier,
    FK_MenuHelpText_Id uniqueidentifier);
CREATE TABLE MenuItem (
    PK_ID INTEGER PRIMARY KEY,
    PK_MenuItemID uniqueidentifier NOT NULL UNIQUE,
    Mnemonic nvarchar(255) NOT NULL,
    DisplayOrder int NOT NULL DEFAULT 0,
    PhysicalLayers int,
    Protocols int,
    FK_MenuList_Id int NOT NULL REFERENCES MenuList(PK_ID),
    FK_MenuSubList_Id int REFERENCES MenuList(PK_ID),
    FK_EcuGroup_Id int REFERENCES EcuGroup(PK_ID));
CREATE TABLE MenuItemMetadata (
    FK_MenuItem_Id uniqueidentifier NOT NULL REFERENCES MenuItem(PK_MenuItemID),
    FK_MetadataKey_Id int NOT NULL REFERENCES MetadataKey(PK_ID),
    Value nvarchar(255));

INSERT INTO MenuType VALUES (1, 'TopLevel');
INSERT INTO MenuType VALUES (2, 'Manufacturer');

INSERT INTO MenuList VALUES (1, '2426a798-10aa-5175-ba6d-bfa475c43ddf', 'MENU_VEHICLE_MAKES', 1, NULL, NULL, NULL);
INSERT INTO MenuList VALUES (2, '243fffc4-aa53-52a4-8852-fcd599afa756', 'MENU_DEMO_MODELS', 2, NULL, NULL, NULL);

INSERT INTO EcuGroup VALUES (101, '21a0f148-42f0-5f7e-baa2-2fa6efac7c06', 'ECU_GROUP_DEMO_MODEL', NULL);
INSERT INTO EcuGroupItem VALUES (101, 1, 0, NULL, NULL);

INSERT INTO MenuItem VALUES (1, 'c7e3b62a-709b-55f2-aeb4-f4c38713207d', 'MAKE_DEMO', 1, 0, 0, 1, 2, NULL);
INSERT INTO MenuItem VALUES (2, 'd0672406-25a0-55f3-83ac-4e833a1feb58', 'MODEL_DEMO_EOBD', 1, 0, 0, 2, NULL, 101);

-- The demo make's names in the tech data (TechData/01_TechData.sql), read by TechDataLinkManager.UpdateMetadata.
INSERT INTO MetadataKey VALUES (1, 'Autodata_Manufacturer');
INSERT INTO MetadataKey VALUES (2, 'Vivid_Manufacturer');
INSERT INTO MenuItemMetadata VALUES ('c7e3b62a-709b-55f2-aeb4-f4c38713207d', 1, 'Demo make');
INSERT INTO MenuItemMetadata VALUES ('c7e3b62a-709b-55f2-aeb4-f4c38713207d', 2, 'Demo make');

INSERT INTO TextId VALUES ('1983d091-38e9-59f3-b95d-b76cd2074ab4', 'MENU_VEHICLE_MAKES');
INSERT INTO TextTranslation VALUES ('1983d091-38e9-59f3-b95d-b76cd2074ab4', 'Vehicle makes');
INSERT INTO TextId VALUES ('6a433790-3f00-57a1-9635-12bf3b8441bd', 'MAKE_DEMO');
INSERT INTO TextTranslation VALUES ('6a433790-3f00-57a1-9635-12bf3b8441bd', 'Demo make');
INSERT INTO TextId VALUES ('bb8fdfae-b077-5ed6-a950-7e20d0c6b0c7', 'MENU_DEMO_MODELS');
INSERT INTO TextTranslation VALUES ('bb8fdfae-b077-5ed6-a950-7e20d0c6b0c7', 'Models');
INSERT INTO TextId VALUES ('d0fa37ab-b1ed-5e96-a75f-b34f02f2df6f', 'MODEL_DEMO_EOBD');
INSERT INTO TextTranslation VALUES ('d0fa37ab-b1ed-5e96-a75f-b34f02f2df6f', 'Demo model (EOBD)');

-- Autodetect (as read by the GetInitialAutodetectStep / GetAutodetectWakeupStep queries): a second
-- model whose ECU group holds an autodetect system. Its wake-up step starts EOBD comms on 11-bit
-- CAN with the EOBD system's own configuration (02_Eobd.sql); an ECU that answers is SYSTEM_EOBD.
CREATE TABLE AutodetectWakeupEcuConfig (
    FK_AutodetectWakeupStepInfo_Id uniqueidentifier NOT NULL REFERENCES AutodetectWakeUpStepInfo(PK_AutodetectWakeUpStepInfoID),
    FK_EcuConfigInstance_Id uniqueidentifier NOT NULL REFERENCES EcuConfigInstance(PK_EcuConfigInstanceId));

INSERT INTO Ecu VALUES (101, '1d17a5df-3bcf-4484-9898-182411284a15', 'SYSTEM_DEMO_AUTODETECT', 1, NULL, NULL);
INSERT INTO EcuGroup VALUES (102, 'd4365b27-2608-458f-bd9d-5d25b5bc97ea', 'ECU_GROUP_DEMO_AUTODETECT', NULL);
INSERT INTO EcuGroupItem VALUES (102, 101, 0, NULL, NULL);
INSERT INTO MenuItem VALUES (3, '4f7cac5d-0650-4a95-91a5-7f29e503da50', 'MODEL_DEMO_AUTODETECT', 2, 0, 0, 2, NULL, 102);

INSERT INTO AutodetectStep VALUES ('4b43ca40-cd5d-4a41-a645-3ca06c45edd5', 'AUTODETECT_CAN_11BIT', 'AUTODETECT_CAN_11BIT', NULL, 101, NULL, NULL);
INSERT INTO AutodetectWakeUpStepInfo VALUES ('2fedefc4-18d5-454f-962f-cc6020075951', '4b43ca40-cd5d-4a41-a645-3ca06c45edd5', 'True', NULL, NULL, '55dec29e-5e24-54d2-9d36-d8e2ca1c6af9', NULL, 1);

INSERT INTO AutodetectWakeupEcuConfig SELECT '2fedefc4-18d5-454f-962f-cc6020075951', FK_EcuConfigInstance_Id FROM EcuInstanceEcuConfigInstance WHERE FK_Ecu_Id = 1;

INSERT INTO TextId VALUES ('30d0fb93-5924-4bd2-a314-411310e54342', 'MODEL_DEMO_AUTODETECT');
INSERT INTO TextTranslation VALUES ('30d0fb93-5924-4bd2-a314-411310e54342', 'Demo model (autodetect)');
INSERT INTO TextId VALUES ('9d9e0681-e8f9-43ea-88ad-facfe9d6c6ed', 'SYSTEM_DEMO_AUTODETECT');
INSERT INTO TextTranslation VALUES ('9d9e0681-e8f9-43ea-88ad-facfe9d6c6ed', 'Engine (autodetect)');
INSERT INTO TextId VALUES ('135d7f24-b15f-48e3-bb1b-56b2e390e961', 'AUTODETECT_CAN_11BIT');
INSERT INTO TextTranslation VALUES ('135d7f24-b15f-48e3-bb1b-56b2e390e961', 'CAN 11-bit');
INSERT INTO TextId VALUES ('9c7c8ab8-05bf-4a52-bb7c-17e9da860e8f', 'AUTODETECT_WAKEUP_STEP');
INSERT INTO TextTranslation VALUES ('9c7c8ab8-05bf-4a52-bb7c-17e9da860e8f', 'Waking the vehicle');
INSERT INTO TextId VALUES ('5f18d813-5b1a-4973-85b0-ca27d61290c9', 'AUTODETECT_SUCCESS');
INSERT INTO TextTranslation VALUES ('5f18d813-5b1a-4973-85b0-ca27d61290c9', 'ECU detected');
INSERT INTO TextId VALUES ('255b80d1-6d2b-4dd4-8824-08ac2899befe', 'AUTODETECT_FAILURE');
INSERT INTO TextTranslation VALUES ('255b80d1-6d2b-4dd4-8824-08ac2899befe', 'No ECU detected');

-- Actuators (as read by the GET_ACTUATORS_BY_ECU, GET_ACTUATOR_ITEM_GROUPS, GET_DISPLAY_MAP_DATA and
-- GET_PRE/POST_ROUTINES_BY_ACTUATOR queries): the EOBD system's cooling fan, an analogue output whose
-- one-byte duty follows the ISO 14229 output control request (2F 01 01 03) that the stand-in answers.
CREATE TABLE ActuatorAbstract (
    PK_ActuatorAbstractID uniqueidentifier PRIMARY KEY,
    Mnemonic nvarchar(255) NOT NULL,
    HelpTextMnemonic nvarchar(255), PreActHelpTextMnemonic nvarchar(255), PostActHelpTextMnemonic nvarchar(255),
    UnitTextMnemonic nvarchar(255),
    FK_PreRoutineAbstract_Id uniqueidentifier, FK_PostRoutineAbstract_Id uniqueidentifier);
CREATE TABLE ActuatorInstance (
    PK_ActuatorInstanceID uniqueidentifier PRIMARY KEY,
    FK_ActuatorAbstract_Id uniqueidentifier NOT NULL REFERENCES ActuatorAbstract(PK_ActuatorAbstractID),
    FK_Request_Id uniqueidentifier REFERENCES Request(PK_RequestID),
    FK_ActItemMap_Id uniqueidentifier, FK_ActuatorClassName_Id uniqueidentifier REFERENCES ClassName(PK_ClassNameID),
    ActArrayPosition int, ActBitPosition int, DataLength int, DataPosition int, PayloadLength int,
    DefaultForceValue int, PreActuatorDefaultForceValue int, PostActuatorDefaultForceValue int,
    ForceCount int, Timeout int, IsDigital bit, IsExclusive bit, Mask int, Scale real, Offset real,
    MinValue int, MaxValue int, ControlType nvarchar(50), ActuatorRoutineGroup nvarchar(255));
CREATE TABLE EcuInstanceActuatorItemInstance (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_ActuatorItemInstance_Id uniqueidentifier NOT NULL REFERENCES ActuatorInstance(PK_ActuatorInstanceID));
CREATE TABLE ActuatorGroup (PK_ActuatorGroupID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255), FK_Text_Id uniqueidentifier);
CREATE TABLE ActuatorGroupItem (
    FK_ActuatorGroup_Id uniqueidentifier NOT NULL REFERENCES ActuatorGroup(PK_ActuatorGroupID),
    FK_ActuatorInstance_Id uniqueidentifier NOT NULL REFERENCES ActuatorInstance(PK_ActuatorInstanceID),
    FK_Ecu_Id int REFERENCES Ecu(PK_ID));
CREATE TABLE ActuatorDigitalItem (PK_ActuatorDigitalItemID uniqueidentifier PRIMARY KEY);
CREATE TABLE ActuatorDigitalMap (
    PK_ActuatorDigitalMapID uniqueidentifier PRIMARY KEY,
    FK_ActuatorDigitalItem_Id uniqueidentifier NOT NULL REFERENCES ActuatorDigitalItem(PK_ActuatorDigitalItemID),
    FK_Request_Id uniqueidentifier, FK_Text_Id uniqueidentifier, Mnemonic nvarchar(255),
    OverrideRX nvarchar(255), OverrideTX nvarchar(255), Data nvarchar(255),
    DisplayOrder int, PayloadLength int, DataLength int, RequestOrder int, RequestDelay int);
CREATE TABLE FunctionName (PK_FunctionNameID uniqueidentifier PRIMARY KEY, FunctionName nvarchar(255), FK_ClassName_Id uniqueidentifier REFERENCES ClassName(PK_ClassNameID));
CREATE TABLE ActuatorPrePostRoutinesAbstract (PK_ActuatorPrePostRoutinesAbstractID uniqueidentifier PRIMARY KEY, ActuatorRoutineID int);
CREATE TABLE ActuatorPrePostRoutinesInstance (
    FK_ActuatorPrePostRoutinesAbstract_Id uniqueidentifier NOT NULL REFERENCES ActuatorPrePostRoutinesAbstract(PK_ActuatorPrePostRoutinesAbstractID),
    FK_FunctionName_Id uniqueidentifier, FK_LiveItemAbstract_Id uniqueidentifier, FK_Request_Id uniqueidentifier,
    Description nvarchar(255), BytePosition int, DataLength int, Mask int, Scale real, Offset real,
    ExpectedValueMin real, ExpectedValueMax real, RoutineOrder int, RoutineDelay int, PayloadLength int);
-- The routine queries join live items by their Guid.
ALTER TABLE LiveItemAbstract ADD COLUMN PK_LiveItemAbstractId uniqueidentifier;

INSERT INTO Request VALUES (101, 'c4b1f0a2-6d1e-4f5b-8a39-1f0c2d3e4a01', 'OUTPUT_CONTROL_COOLING_FAN', '2F 01 01 03', '6F 01 01 03');
INSERT INTO ActuatorAbstract VALUES ('0c3e6f41-2b7d-4a8e-9f10-5d2c7b8a9e01', 'ACT_COOLING_FAN', NULL, NULL, NULL, 'UNIT_PERCENT', NULL, NULL);
INSERT INTO ActuatorInstance VALUES ('7f2a9c13-4e5b-4d6f-8a71-2b3c4d5e6f01', '0c3e6f41-2b7d-4a8e-9f10-5d2c7b8a9e01', 'c4b1f0a2-6d1e-4f5b-8a39-1f0c2d3e4a01',
    NULL, NULL, 0, 0, 1, 0, 1, 0, -1, -1, 1, 0, 0, 0, 255, 1, 0, 0, 100, 'SlideBar', NULL);
INSERT INTO EcuInstanceActuatorItemInstance VALUES (1, '7f2a9c13-4e5b-4d6f-8a71-2b3c4d5e6f01');
INSERT INTO TextId VALUES ('3a8d2e61-9b4c-4f7a-8e21-6c5d4b3a2f01', 'ACT_COOLING_FAN');
INSERT INTO TextTranslation VALUES ('3a8d2e61-9b4c-4f7a-8e21-6c5d4b3a2f01', 'Cooling fan');

-- Force outputs (as read by the GetEcuForceItems and GetForceDigitalDisplayMappings queries): the same
-- cooling fan as a simple force item, whose value byte (position 4) follows the output control request.
CREATE TABLE ActivationItemAbstract (PK_ActivationItemAbstractID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255) NOT NULL, UnitTextMnemonic nvarchar(255));
CREATE TABLE ActivationItemInstance (
    PK_ActivationItemInstanceID uniqueidentifier PRIMARY KEY,
    FK_ActivationItemAbstract_Id uniqueidentifier NOT NULL REFERENCES ActivationItemAbstract(PK_ActivationItemAbstractID),
    FK_Activation_ID uniqueidentifier, FK_Request_Id uniqueidentifier REFERENCES Request(PK_RequestID), FK_ActivationItemInstanceMap_Id uniqueidentifier,
    DataPos int, DataSize int, DataMask int, Timeout int, isExclusive bit, ActArrayPosition int, ActBitPosition int,
    isForceOnce bit, DefaultForceValue int, DisplayOffset int, DisplayScale int, ValueOffset int, ValueScale int, NumGraduations int);
CREATE TABLE EcuInstanceActivationItemInstance (
    FK_Ecu_Id int NOT NULL REFERENCES Ecu(PK_ID),
    FK_ActivationItemInstance_Id uniqueidentifier NOT NULL REFERENCES ActivationItemInstance(PK_ActivationItemInstanceID));
CREATE TABLE ActivationItemMap (PK_ActivationItemMapID uniqueidentifier PRIMARY KEY, Mnemonic nvarchar(255));
CREATE TABLE ActivationDisplayMap (
    FK_ActivationItemMap_Id uniqueidentifier NOT NULL REFERENCES ActivationItemMap(PK_ActivationItemMapID),
    FK_Text_Id uniqueidentifier, FK_Request_Id uniqueidentifier, DisplayOrder int, PayloadData nvarchar(255), OverrideTX nvarchar(255), OverrideRX nvarchar(255));

INSERT INTO Request VALUES (102, 'c4b1f0a2-6d1e-4f5b-8a39-1f0c2d3e4a02', 'FORCE_COOLING_FAN', '2F 01 01 03 00', '6F 01 01 03');
INSERT INTO ActivationItemAbstract VALUES ('5e7d1c92-3a4b-4c8d-9e6f-7a8b9c0d1e01', 'ACT_COOLING_FAN', 'UNIT_PERCENT');
INSERT INTO ActivationItemInstance VALUES ('9b8a7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c01', '5e7d1c92-3a4b-4c8d-9e6f-7a8b9c0d1e01', NULL, 'c4b1f0a2-6d1e-4f5b-8a39-1f0c2d3e4a02', NULL,
    4, 1, 255, 0, 0, 0, 0, 0, 0, 0, 1, 0, 1, 100);
INSERT INTO EcuInstanceActivationItemInstance VALUES (1, '9b8a7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c01');
