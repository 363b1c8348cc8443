-- A small cabinet calibration database with the tables and columns CorrectionDataManagerApiLayer reads.
CREATE TABLE ScreenInfo (Description TEXT, PixelCols INTEGER, PixelRows INTEGER, DBType TEXT, IsFull TEXT);
INSERT INTO ScreenInfo VALUES ('Test screen', 32, 16, 'SMART', NULL);
CREATE TABLE CabinetCatalog (CabinetName TEXT, IsCorrectCompleted TEXT, CoefFinishedRatio REAL, CabinetPixCols INTEGER, CabinetPixRows INTEGER, CorrectTime DATETIME, SoftwareVer TEXT);
INSERT INTO CabinetCatalog VALUES ('Cab1', 'true', 1.0, 16, 16, '2024-05-06 07:08:09', 'V1.2');
INSERT INTO CabinetCatalog VALUES ('Cab2', 'false', 0.5, 16, 8, '2024-05-06 07:08:09', 'V1.3');
CREATE TABLE config (ConfigName TEXT, ConfigValue TEXT);
INSERT INTO config VALUES ('GammaMode', '2');
CREATE TABLE CabMeasValues (CabinetName TEXT, Cx REAL, Cy REAL, Lum REAL, CorrectMode TEXT);
INSERT INTO CabMeasValues VALUES ('Cab1', 0.69, 0.3, 120, 'Cabinet');
INSERT INTO CabMeasValues VALUES ('Cab1', 0.17, 0.72, 400, 'Cabinet');
INSERT INTO CabMeasValues VALUES ('Cab1', 0.14, 0.05, 40, 'Cabinet');
-- Pixel (7,0) lies in the first 8x8 of its 16x16 block and is decoded; (8,0) is left as stored.
CREATE TABLE Coefficients (CabinetName TEXT, PixelRow INTEGER, PixelCol INTEGER, x1 INTEGER, x5 INTEGER, x9 INTEGER, x2 INTEGER, x6 INTEGER, x10 INTEGER, x4 INTEGER, x7 INTEGER, x11 INTEGER);
INSERT INTO Coefficients VALUES ('Cab1', 0, 7, 1476, 3096, 3102, 3098, 1476, 3101, 3097, 3103, 1476);
INSERT INTO Coefficients VALUES ('Cab1', 0, 8, 1476, 3096, 3102, 3098, 1476, 3101, 3097, 3103, 1476);
