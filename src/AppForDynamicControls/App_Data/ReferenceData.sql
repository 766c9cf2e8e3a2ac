-- Reference data of the MDM viewer: the catalog that MainQuery lists and the tables it names.
-- Each FILTERQUERY is the query the default page shows and filters: SELECT col "Label", ... FROM table [WHERE ...] [ORDER BY ...]

CREATE TABLE REFTABLES (
    TABLENAMEDESC VARCHAR(100) NOT NULL,
    FILTERQUERY VARCHAR(1000) NOT NULL
);

INSERT INTO REFTABLES (TABLENAMEDESC, FILTERQUERY) VALUES
('COUNTRY', 'SELECT CountryCode "Code", CountryName "Name", Region "Region", Population "Population" FROM COUNTRY'),
('CURRENCY', 'SELECT c.CurrencyCode "Code", c.CurrencyName "Currency", c.CountryCode "Country" FROM CURRENCY c WHERE c.Active = 1 ORDER BY c.CurrencyCode, c.CountryCode'),
('PORT', 'SELECT PortCode "Code", PortName "Port", CountryCode "Country", City "City", PortType "Type", Berths "Berths", DepthMetres "Depth", TimeZone "Zone", Status "Status" FROM PORT');

CREATE TABLE COUNTRY (
    CountryCode CHAR(2) NOT NULL PRIMARY KEY,
    CountryName VARCHAR(60) NOT NULL,
    Region VARCHAR(30) NOT NULL,
    Population INT NOT NULL
);

INSERT INTO COUNTRY (CountryCode, CountryName, Region, Population) VALUES
('AU', 'Australia', 'Oceania', 26),
('BR', 'Brazil', 'Americas', 216),
('CA', 'Canada', 'Americas', 40),
('CN', 'China', 'Asia', 1410),
('DE', 'Germany', 'Europe', 84),
('FR', 'France', 'Europe', 68),
('GB', 'United Kingdom', 'Europe', 68),
('IN', 'India', 'Asia', 1430),
('JP', 'Japan', 'Asia', 124),
('NZ', 'New Zealand', 'Oceania', 5),
('US', 'United States', 'Americas', 335),
('ZA', 'South Africa', 'Africa', 62);

CREATE TABLE CURRENCY (
    CurrencyCode CHAR(3) NOT NULL PRIMARY KEY,
    CurrencyName VARCHAR(60) NOT NULL,
    CountryCode CHAR(2) NOT NULL,
    Active INT NOT NULL
);

INSERT INTO CURRENCY (CurrencyCode, CurrencyName, CountryCode, Active) VALUES
('AUD', 'Australian Dollar', 'AU', 1),
('BRL', 'Brazilian Real', 'BR', 1),
('CAD', 'Canadian Dollar', 'CA', 1),
('CHF', 'Swiss Franc', 'CH', 1),
('CNY', 'Yuan Renminbi', 'CN', 1),
('DEM', 'Deutsche Mark', 'DE', 0),
('EUR', 'Euro', 'EU', 1),
('FRF', 'French Franc', 'FR', 0),
('GBP', 'Pound Sterling', 'GB', 1),
('INR', 'Indian Rupee', 'IN', 1),
('JPY', 'Yen', 'JP', 1),
('NOK', 'Norwegian Krone', 'NO', 1),
('NZD', 'New Zealand Dollar', 'NZ', 1),
('SEK', 'Swedish Krona', 'SE', 1),
('USD', 'US Dollar', 'US', 1),
('ZAR', 'Rand', 'ZA', 1);

CREATE TABLE PORT (
    PortCode CHAR(5) NOT NULL PRIMARY KEY,
    PortName VARCHAR(60) NOT NULL,
    CountryCode CHAR(2) NOT NULL,
    City VARCHAR(60) NOT NULL,
    PortType VARCHAR(20) NOT NULL,
    Berths INT NOT NULL,
    DepthMetres INT NOT NULL,
    TimeZone VARCHAR(10) NOT NULL,
    Status VARCHAR(10) NOT NULL
);

INSERT INTO PORT (PortCode, PortName, CountryCode, City, PortType, Berths, DepthMetres, TimeZone, Status) VALUES
('AUSYD', 'Port Botany', 'AU', 'Sydney', 'Container', 12, 15, 'UTC+10', 'Open'),
('BRSSZ', 'Port of Santos', 'BR', 'Santos', 'Container', 55, 15, 'UTC-3', 'Open'),
('CNSHA', 'Port of Shanghai', 'CN', 'Shanghai', 'Container', 125, 17, 'UTC+8', 'Open'),
('DEHAM', 'Port of Hamburg', 'DE', 'Hamburg', 'Container', 320, 16, 'UTC+1', 'Open'),
('GBFXT', 'Port of Felixstowe', 'GB', 'Felixstowe', 'Container', 9, 16, 'UTC+0', 'Open'),
('GBLIV', 'Port of Liverpool', 'GB', 'Liverpool', 'Bulk', 30, 14, 'UTC+0', 'Open'),
('INBOM', 'Mumbai Port', 'IN', 'Mumbai', 'Bulk', 63, 11, 'UTC+5:30', 'Open'),
('JPYOK', 'Port of Yokohama', 'JP', 'Yokohama', 'Container', 86, 16, 'UTC+9', 'Open'),
('USLAX', 'Port of Los Angeles', 'US', 'Los Angeles', 'Container', 270, 16, 'UTC-8', 'Open'),
('USNYC', 'Port of New York', 'US', 'New York', 'Container', 35, 15, 'UTC-5', 'Closed');
