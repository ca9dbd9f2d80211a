-- ECU programming: the engine ECU that the J2534 stand-in simulates, reached as the EOBD system of
-- 02_Eobd.sql is (its physical layer, data rate and addresses), with the ISO 14229 services and the
-- download stage named once for each stage of its downloader (before, during and after the
-- download); a service in a ".Download" namespace makes the programming model offer its tab.
INSERT INTO EcuType VALUES (201, 'ECU_TYPE_ENGINE');
INSERT INTO Ecu VALUES (201, '211a96f0-cd9e-460a-94bb-c4bf11328483', 'SYSTEM_ENGINE_PROGRAMMING', 201, NULL, NULL);
INSERT INTO EcuInstanceEcuConfigInstance
SELECT 201, l.FK_EcuConfigInstance_Id FROM EcuInstanceEcuConfigInstance l
INNER JOIN Ecu e ON e.PK_ID = l.FK_Ecu_Id AND e.Mnemonic = 'SYSTEM_EOBD'
INNER JOIN EcuConfigInstance i ON i.PK_EcuConfigInstanceId = l.FK_EcuConfigInstance_Id
INNER JOIN EcuConfigAbstract a ON a.PK_EcuConfigAbstractId = i.FK_EcuConfigAbstract_Id
INNER JOIN ConfigParam p ON p.PK_ConfigParamID = a.FK_ConfigParam_Id AND p.Name IN ('PhysicalLayer', 'DataRate', 'EcuAddress', 'TesterAddress');

INSERT INTO NameSpace SELECT 'ab382a80-0082-4f23-a40e-0a497f1b33f6', PK_DLLNameID, 'Brinetra.ThreeG.Runtime.CommsFramework.Downloader'
FROM DLLName WHERE Name = 'Brinetra.ThreeG.Runtime.CommsFramework';
INSERT INTO ClassName SELECT 201, '7cdbbc79-c1f3-44c2-ab10-464070642918', PK_NameSpaceID, 'ISO142xxBaseServices'
FROM NameSpace WHERE Name = 'Brinetra.ThreeG.Runtime.CommsFramework.Services';
INSERT INTO ClassName VALUES (202, 'ab77b31d-1a11-40eb-a0b8-a8a96e8554fc', 'ab382a80-0082-4f23-a40e-0a497f1b33f6', 'ISO142xxDownload');
INSERT INTO EcuCommsClass VALUES (201, '7cdbbc79-c1f3-44c2-ab10-464070642918', NULL);
INSERT INTO EcuCommsClass VALUES (201, 'ab77b31d-1a11-40eb-a0b8-a8a96e8554fc', NULL);
INSERT INTO EcuCommsClass VALUES (201, 'ab77b31d-1a11-40eb-a0b8-a8a96e8554fc', NULL);
INSERT INTO EcuCommsClass VALUES (201, 'ab77b31d-1a11-40eb-a0b8-a8a96e8554fc', NULL);
