-- The tech data database (TechDataLinkConnectionString), written from the queries of
-- src/AppLayer/TechDataLink/TechDataDataAccess.cs: the Autodata vehicle list and the Vivid makes,
-- models and types. One vehicle in each, the shipped demo make's model (10_Diagnosis.sql), named
-- as the demo make's menu metadata names it.

CREATE TABLE Autodata (
    C_MID nvarchar(20) PRIMARY KEY,
    C_Manufacturer nvarchar(100) NOT NULL,
    C_Model nvarchar(100) NOT NULL,
    C_Range nvarchar(100), C_FreeText nvarchar(100),
    C_Capacity nvarchar(10), C_EngineCode nvarchar(20), C_Power nvarchar(20),
    C_StartYear int, C_EndYear int, C_Fuel nvarchar(20), C_AUOnly nchar(1) NOT NULL DEFAULT 'N');

CREATE TABLE VividMakes (make_id INTEGER PRIMARY KEY, make_name nvarchar(100) NOT NULL, make_used bit NOT NULL);
CREATE TABLE VividModels (
    model_id INTEGER PRIMARY KEY,
    make_id int NOT NULL REFERENCES VividMakes(make_id),
    description nvarchar(100) NOT NULL, additional_info nvarchar(100), model_used bit NOT NULL);
CREATE TABLE VividTypes (
    type_number int, type_pub nvarchar(10),
    model_id int NOT NULL REFERENCES VividModels(model_id),
    description nvarchar(100), enginecode nvarchar(20), capacity int,
    build_from nvarchar(10), build_to nvarchar(10), output int, type_used bit NOT NULL);

INSERT INTO Autodata VALUES ('DEMO0001', 'Demo make', 'Demo model', 'EOBD', NULL, '1.6', 'DM16', '85kW', 2010, NULL, 'Petrol', 'N');

INSERT INTO VividMakes VALUES (1, 'Demo make', 1);
INSERT INTO VividModels VALUES (1, 1, 'Demo model', 'EOBD', 1);
INSERT INTO VividTypes VALUES (1001, 'A', 1, '1.6 DM16', 'DM16', 1598, '01/2010', NULL, 85, 1);
