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
    FK_MenuItem_Id int NOT NULL REFERENCES MenuItem(PK_ID),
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

INSERT INTO TextId VALUES ('1983d091-38e9-59f3-b95d-b76cd2074ab4', 'MENU_VEHICLE_MAKES');
INSERT INTO TextTranslation VALUES ('1983d091-38e9-59f3-b95d-b76cd2074ab4', 'Vehicle makes');
INSERT INTO TextId VALUES ('6a433790-3f00-57a1-9635-12bf3b8441bd', 'MAKE_DEMO');
INSERT INTO TextTranslation VALUES ('6a433790-3f00-57a1-9635-12bf3b8441bd', 'Demo make');
INSERT INTO TextId VALUES ('bb8fdfae-b077-5ed6-a950-7e20d0c6b0c7', 'MENU_DEMO_MODELS');
INSERT INTO TextTranslation VALUES ('bb8fdfae-b077-5ed6-a950-7e20d0c6b0c7', 'Models');
INSERT INTO TextId VALUES ('d0fa37ab-b1ed-5e96-a75f-b34f02f2df6f', 'MODEL_DEMO_EOBD');
INSERT INTO TextTranslation VALUES ('d0fa37ab-b1ed-5e96-a75f-b34f02f2df6f', 'Demo model (EOBD)');
