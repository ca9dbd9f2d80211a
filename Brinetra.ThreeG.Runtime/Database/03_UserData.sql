-- Schema of the user data (job sheets), written from the SQL in
-- src/AppLayer/UserDataAccess/DBUserData.cs: jobs, their customer, address, vehicle, session,
-- activities and vehicle selection. The program's UserDataConnectionString points at this
-- database. Keys are declared "int", so that they read back as Int32 as DBUserData expects; each
-- table's trigger gives a new row the rowid as its ID, which last_insert_rowid() then returns.

CREATE TABLE Address (
    ID int PRIMARY KEY,
    AddressLine1 nvarchar(100),
    AddressLine2 nvarchar(100),
    AddressLine3 nvarchar(100),
    AddressLine4 nvarchar(100),
    Country nvarchar(100),
    Postcode nvarchar(20));

CREATE TABLE Person (
    ID int PRIMARY KEY,
    CompanyName nvarchar(100),
    Firstname nvarchar(100),
    Surname nvarchar(100),
    AddressID int REFERENCES Address(ID),
    Telephone nvarchar(50));

CREATE TABLE Vehicle (
    ID int PRIMARY KEY,
    Manufacturer nvarchar(100),
    Model nvarchar(100),
    EngineType nvarchar(100),
    VIN nvarchar(20),
    Registration nvarchar(20),
    RegistrationYear int);

CREATE TABLE VehicleSession (
    ID int PRIMARY KEY,
    VehicleID int REFERENCES Vehicle(ID),
    Mileage int);

CREATE TABLE VehicleSessionActivity (
    ID int PRIMARY KEY,
    VehicleSessionID int REFERENCES VehicleSession(ID),
    ECUDescription nvarchar(200),
    ActivityID int,
    ActivityResult ntext,
    ActivityDate datetime);

CREATE TABLE Job (
    ID int PRIMARY KEY,
    VehicleSessionID int REFERENCES VehicleSession(ID),
    DateCompleted datetime,
    StatusID int,
    Comments ntext);

CREATE TABLE JobCustomer (
    ID int PRIMARY KEY,
    CustomerID int REFERENCES Person(ID),
    JobID int REFERENCES Job(ID));

CREATE TABLE VehicleSelection (
    ID int PRIMARY KEY,
    JobID int REFERENCES Job(ID),
    DisplayOrder int,
    MenuItemID uniqueidentifier);

CREATE TRIGGER Address_ID AFTER INSERT ON Address WHEN NEW.ID IS NULL BEGIN UPDATE Address SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER Person_ID AFTER INSERT ON Person WHEN NEW.ID IS NULL BEGIN UPDATE Person SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER Vehicle_ID AFTER INSERT ON Vehicle WHEN NEW.ID IS NULL BEGIN UPDATE Vehicle SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER VehicleSession_ID AFTER INSERT ON VehicleSession WHEN NEW.ID IS NULL BEGIN UPDATE VehicleSession SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER VehicleSessionActivity_ID AFTER INSERT ON VehicleSessionActivity WHEN NEW.ID IS NULL BEGIN UPDATE VehicleSessionActivity SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER Job_ID AFTER INSERT ON Job WHEN NEW.ID IS NULL BEGIN UPDATE Job SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER JobCustomer_ID AFTER INSERT ON JobCustomer WHEN NEW.ID IS NULL BEGIN UPDATE JobCustomer SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
CREATE TRIGGER VehicleSelection_ID AFTER INSERT ON VehicleSelection WHEN NEW.ID IS NULL BEGIN UPDATE VehicleSelection SET ID = NEW.rowid WHERE rowid = NEW.rowid; END;
