-- Stand-in for the SAP Business One DI API (SAPbobsCOM): schema and demo data of a new company database.
-- Only the client's tables and columns the add-on's SQL and the stand-in read or write. Dates are yyyyMMdd
-- text in columns of type DATETEXT (the DI stand-in returns them as DateTime). The add-on's own user tables
-- (@CALLAZA_*) are created by its database generator; @CALLAZA_MEM is the asset register of the separate
-- asset add-on, installed in this demo company with a few assets.

CREATE TABLE CINF (Version INT, LangCode INT);
INSERT INTO CINF VALUES (880000, 27);

CREATE TABLE OADM (CompnyName NVARCHAR(100), CompnyAddr NVARCHAR(254), Country NVARCHAR(3), PrintHeadr NVARCHAR(100),
  Phone1 NVARCHAR(20), TaxIdNum NVARCHAR(32), MainCurncy NVARCHAR(3), DirectRate NVARCHAR(1), SumDec INT, PriceDec INT, QtyDec INT, RateDec INT);
INSERT INTO OADM VALUES ('Demo Doprava s.r.o.', 'Hlavna 1, 811 01 Bratislava', 'SK', 'Demo Doprava s.r.o.', '+421 2 1234 5678',
  'SK2020123456', 'EUR', 'Y', 2, 3, 2, 4);

CREATE TABLE OUSR (USERID INTEGER PRIMARY KEY, USER_CODE NVARCHAR(25) COLLATE NOCASE, U_NAME NVARCHAR(155), E_Mail NVARCHAR(100),
  PortNum NVARCHAR(50), Fax NVARCHAR(20), Department INT, SUPERUSER NVARCHAR(1));
INSERT INTO OUSR VALUES (1, 'manager', 'Manager', 'manager@demodoprava.example', '+421 905 111 222', '', 1, 'Y');
INSERT INTO OUSR VALUES (2, 'jnovak', 'Jan Novak', 'jan.novak@demodoprava.example', '+421 905 333 444', '', 2, 'N');

CREATE TABLE OHEM (empID INTEGER PRIMARY KEY, lastName NVARCHAR(50), firstName NVARCHAR(50), middleName NVARCHAR(50),
  jobTitle NVARCHAR(20), position INT, dept INT, officeTel NVARCHAR(20), mobile NVARCHAR(50), email NVARCHAR(100),
  userId INT, Active NVARCHAR(1), startDate DATETEXT);
INSERT INTO OHEM VALUES (1, 'Kovac', 'Peter', '', 'Driver', 1, 2, '+421 2 1234 5601', '+421 905 555 601', 'peter.kovac@demodoprava.example', NULL, 'Y', '20200301');
INSERT INTO OHEM VALUES (2, 'Novak', 'Jan', '', 'Fleet manager', 2, 2, '+421 2 1234 5602', '+421 905 333 444', 'jan.novak@demodoprava.example', 2, 'Y', '20190115');
INSERT INTO OHEM VALUES (3, 'Horvathova', 'Maria', '', 'Accountant', 3, 1, '+421 2 1234 5603', '+421 905 555 603', 'maria.horvathova@demodoprava.example', 1, 'Y', '20180901');

CREATE TABLE OACT (AcctCode NVARCHAR(15) PRIMARY KEY, AcctName NVARCHAR(100), FormatCode NVARCHAR(210), Postable NVARCHAR(1),
  ActType NVARCHAR(1), Levels INT, FatherNum NVARCHAR(15), GroupMask INT, ActCurr NVARCHAR(3), CurrTotal NUMERIC(19,6));
INSERT INTO OACT VALUES ('1', 'Zasoby', '1', 'N', 'N', 1, NULL, 1, 'EUR', 0);
INSERT INTO OACT VALUES ('022000', 'Samostatne hnutelne veci', '022000', 'Y', 'N', 2, '1', 1, 'EUR', 0);
INSERT INTO OACT VALUES ('112000', 'Material na sklade', '112000', 'Y', 'N', 2, '1', 1, 'EUR', 0);
INSERT INTO OACT VALUES ('3', 'Zuctovacie vztahy', '3', 'N', 'N', 1, NULL, 2, 'EUR', 0);
INSERT INTO OACT VALUES ('321000', 'Dodavatelia', '321000', 'Y', 'N', 2, '3', 2, 'EUR', 0);
INSERT INTO OACT VALUES ('5', 'Naklady', '5', 'N', 'E', 1, NULL, 5, 'EUR', 0);
INSERT INTO OACT VALUES ('501000', 'Spotreba materialu', '501000', 'Y', 'E', 2, '5', 5, 'EUR', 0);
INSERT INTO OACT VALUES ('501100', 'Spotreba pohonnych hmot', '501100', 'Y', 'E', 2, '5', 5, 'EUR', 0);
INSERT INTO OACT VALUES ('501200', 'Spotreba PHM - nadspotreba', '501200', 'Y', 'E', 2, '5', 5, 'EUR', 0);
INSERT INTO OACT VALUES ('501300', 'Spotreba PHM - sukromne jazdy', '501300', 'Y', 'E', 2, '5', 5, 'EUR', 0);
INSERT INTO OACT VALUES ('548000', 'Ostatne naklady na hospodarsku cinnost', '548000', 'Y', 'E', 2, '5', 5, 'EUR', 0);

CREATE TABLE OITB (ItmsGrpCod INTEGER PRIMARY KEY, ItmsGrpNam NVARCHAR(20), BalInvntAc NVARCHAR(15), DecresGlAc NVARCHAR(15),
  ExpensesAc NVARCHAR(15));
INSERT INTO OITB VALUES (100, 'Items', '112000', '501000', '501000');
INSERT INTO OITB VALUES (101, 'Pohonne hmoty', '112000', '501100', '501100');
INSERT INTO OITB VALUES (102, 'Prevadzkove kvapaliny', '112000', '501000', '501000');

CREATE TABLE OWHS (WhsCode NVARCHAR(8) PRIMARY KEY, WhsName NVARCHAR(100));
INSERT INTO OWHS VALUES ('01', 'Hlavny sklad');

CREATE TABLE OITM (ItemCode NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, ItemName NVARCHAR(100), ItmsGrpCod INT, InvntItem NVARCHAR(1),
  SellItem NVARCHAR(1), PrchseItem NVARCHAR(1), InvntryUom NVARCHAR(20), BuyUnitMsr NVARCHAR(20), OnHand NUMERIC(19,6),
  AvgPrice NUMERIC(19,6), LastPurPrc NUMERIC(19,6), DfltWH NVARCHAR(8), validFor NVARCHAR(1), frozenFor NVARCHAR(1));
INSERT INTO OITM VALUES ('PHM-NAFTA', 'Motorova nafta', 101, 'Y', 'N', 'Y', 'l', 'l', 1000, 1.45, 1.47, '01', 'Y', 'N');
INSERT INTO OITM VALUES ('PHM-BA95', 'Benzin Natural 95', 101, 'Y', 'N', 'Y', 'l', 'l', 800, 1.6, 1.6, '01', 'Y', 'N');
INSERT INTO OITM VALUES ('PHM-LPG', 'LPG', 101, 'Y', 'N', 'Y', 'l', 'l', 300, 0.75, 0.75, '01', 'Y', 'N');
INSERT INTO OITM VALUES ('OLEJ-5W30', 'Motorovy olej 5W-30', 102, 'Y', 'N', 'Y', 'l', 'l', 50, 8.9, 8.9, '01', 'Y', 'N');
INSERT INTO OITM VALUES ('SLUZBA-UMYV', 'Umytie vozidla', 100, 'N', 'N', 'Y', 'ks', 'ks', 0, 0, 12, '01', 'Y', 'N');

CREATE TABLE OCRN (CurrCode NVARCHAR(3) PRIMARY KEY, CurrName NVARCHAR(20), DocCurrCod NVARCHAR(3), RoundSys INT, Decimals INT);
INSERT INTO OCRN VALUES ('EUR', 'Euro', 'EUR', 0, 2);
INSERT INTO OCRN VALUES ('CZK', 'Ceska koruna', 'CZK', 2, 2);
INSERT INTO OCRN VALUES ('USD', 'US dolar', 'USD', 0, 2);

CREATE TABLE ORTT (RateDate DATETEXT, Currency NVARCHAR(3), Rate NUMERIC(19,6), PRIMARY KEY (RateDate, Currency));
INSERT INTO ORTT VALUES ('20261201', 'CZK', 24.35), ('20261201', 'USD', 1.05), ('20261215', 'CZK', 24.28), ('20261215', 'USD', 1.04);

CREATE TABLE OPRJ (PrjCode NVARCHAR(20) PRIMARY KEY, PrjName NVARCHAR(100), Active NVARCHAR(1));
INSERT INTO OPRJ VALUES ('DOPRAVA', 'Vlastna doprava', 'Y'), ('SERVIS', 'Servisne vyjazdy', 'Y');

CREATE TABLE OPRC (PrcCode NVARCHAR(8) PRIMARY KEY, PrcName NVARCHAR(30), DimCode INT, Active NVARCHAR(1));
INSERT INTO OPRC VALUES ('DOPR', 'Doprava', 1, 'Y'), ('ADMIN', 'Administrativa', 1, 'Y'), ('OBCHOD', 'Obchod', 1, 'Y');

CREATE TABLE OCRD (CardCode NVARCHAR(15) PRIMARY KEY, CardName NVARCHAR(100), CardType NVARCHAR(1));
INSERT INTO OCRD VALUES ('D0001', 'Cerpacia stanica Sever a.s.', 'S'), ('D0002', 'Palivo Juh s.r.o.', 'S');

-- Documents: purchase invoice (18), goods receipt PO (20), goods receipt (59), goods issue (60), and the journal.
CREATE TABLE OPCH (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType NVARCHAR(20), DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT,
  CardCode NVARCHAR(15), CardName NVARCHAR(100), NumAtCard NVARCHAR(100), DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), Ref1 NVARCHAR(11),
  Ref2 NVARCHAR(11), Comments NVARCHAR(254), JrnlMemo NVARCHAR(50), Project NVARCHAR(20), TransId INT, CANCELED NVARCHAR(1) DEFAULT 'N',
  DocStatus NVARCHAR(1) DEFAULT 'O', UserSign INT, CreateDate DATETEXT);
CREATE TABLE PCH1 (DocEntry INT NOT NULL, LineNum INT NOT NULL, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6),
  Price NUMERIC(19,6), PriceBefDi NUMERIC(19,6), LineTotal NUMERIC(19,6), Currency NVARCHAR(3), AcctCode NVARCHAR(15), WhsCode NVARCHAR(8),
  OcrCode NVARCHAR(8), Project NVARCHAR(20), ObjType NVARCHAR(20), DocDate DATETEXT, unitMsr NVARCHAR(100), LineStatus NVARCHAR(1) DEFAULT 'O',
  PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OPDN (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType NVARCHAR(20), DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT,
  CardCode NVARCHAR(15), CardName NVARCHAR(100), NumAtCard NVARCHAR(100), DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), Ref1 NVARCHAR(11),
  Ref2 NVARCHAR(11), Comments NVARCHAR(254), JrnlMemo NVARCHAR(50), Project NVARCHAR(20), TransId INT, CANCELED NVARCHAR(1) DEFAULT 'N',
  DocStatus NVARCHAR(1) DEFAULT 'O', UserSign INT, CreateDate DATETEXT);
CREATE TABLE PDN1 (DocEntry INT NOT NULL, LineNum INT NOT NULL, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6),
  Price NUMERIC(19,6), PriceBefDi NUMERIC(19,6), LineTotal NUMERIC(19,6), Currency NVARCHAR(3), AcctCode NVARCHAR(15), WhsCode NVARCHAR(8),
  OcrCode NVARCHAR(8), Project NVARCHAR(20), ObjType NVARCHAR(20), DocDate DATETEXT, unitMsr NVARCHAR(100), LineStatus NVARCHAR(1) DEFAULT 'O',
  PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OIGN (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType NVARCHAR(20), DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT,
  CardCode NVARCHAR(15), CardName NVARCHAR(100), NumAtCard NVARCHAR(100), DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), Ref1 NVARCHAR(11),
  Ref2 NVARCHAR(11), Comments NVARCHAR(254), JrnlMemo NVARCHAR(50), Project NVARCHAR(20), TransId INT, CANCELED NVARCHAR(1) DEFAULT 'N',
  DocStatus NVARCHAR(1) DEFAULT 'O', UserSign INT, CreateDate DATETEXT);
CREATE TABLE IGN1 (DocEntry INT NOT NULL, LineNum INT NOT NULL, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6),
  Price NUMERIC(19,6), PriceBefDi NUMERIC(19,6), LineTotal NUMERIC(19,6), Currency NVARCHAR(3), AcctCode NVARCHAR(15), WhsCode NVARCHAR(8),
  OcrCode NVARCHAR(8), Project NVARCHAR(20), ObjType NVARCHAR(20), DocDate DATETEXT, unitMsr NVARCHAR(100), LineStatus NVARCHAR(1) DEFAULT 'O',
  PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OIGE (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType NVARCHAR(20), DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT,
  CardCode NVARCHAR(15), CardName NVARCHAR(100), NumAtCard NVARCHAR(100), DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), Ref1 NVARCHAR(11),
  Ref2 NVARCHAR(11), Comments NVARCHAR(254), JrnlMemo NVARCHAR(50), Project NVARCHAR(20), TransId INT, CANCELED NVARCHAR(1) DEFAULT 'N',
  DocStatus NVARCHAR(1) DEFAULT 'O', UserSign INT, CreateDate DATETEXT);
CREATE TABLE IGE1 (DocEntry INT NOT NULL, LineNum INT NOT NULL, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6),
  Price NUMERIC(19,6), PriceBefDi NUMERIC(19,6), LineTotal NUMERIC(19,6), Currency NVARCHAR(3), AcctCode NVARCHAR(15), WhsCode NVARCHAR(8),
  OcrCode NVARCHAR(8), Project NVARCHAR(20), ObjType NVARCHAR(20), DocDate DATETEXT, unitMsr NVARCHAR(100), LineStatus NVARCHAR(1) DEFAULT 'O',
  PRIMARY KEY (DocEntry, LineNum));

INSERT INTO OPCH VALUES (1, 1, '18', '20261105', '20261119', '20261105', 'D0001', 'Cerpacia stanica Sever a.s.', 'FA-2026-1105', 'EUR', 81.40, '1', '', 'Tankovanie BA-123AB', 'A/P Invoice - D0001', '', NULL, 'N', 'O', 1, '20261105');
INSERT INTO PCH1 VALUES (1, 0, 'PHM-NAFTA', 'Motorova nafta', 50, 1.45, 1.45, 72.50, 'EUR', '112000', '01', '', '', '18', '20261105', 'l', 'O');
INSERT INTO PCH1 VALUES (1, 1, 'OLEJ-5W30', 'Motorovy olej 5W-30', 1, 8.90, 8.90, 8.90, 'EUR', '112000', '01', '', '', '18', '20261105', 'l', 'O');
INSERT INTO OPCH VALUES (2, 2, '18', '20261202', '20261216', '20261202', 'D0002', 'Palivo Juh s.r.o.', 'FA-2026-1202', 'EUR', 66.89, '2', '', 'Tankovanie BA-456CD', 'A/P Invoice - D0002', '', NULL, 'N', 'O', 1, '20261202');
INSERT INTO PCH1 VALUES (2, 0, 'PHM-NAFTA', 'Motorova nafta', 45.5, 1.47, 1.47, 66.89, 'EUR', '112000', '01', '', '', '18', '20261202', 'l', 'O');
INSERT INTO OPDN VALUES (1, 1, '20', '20261110', '20261110', '20261110', 'D0001', 'Cerpacia stanica Sever a.s.', 'DL-2026-1110', 'EUR', 64.00, '1', '', 'Tankovanie BA-789EF', 'Goods Receipt PO - D0001', '', NULL, 'N', 'O', 1, '20261110');
INSERT INTO PDN1 VALUES (1, 0, 'PHM-BA95', 'Benzin Natural 95', 40, 1.60, 1.60, 64.00, 'EUR', '112000', '01', '', '', '20', '20261110', 'l', 'O');
INSERT INTO OIGN VALUES (1, 1, '59', '20261210', '20261210', '20261210', NULL, NULL, '', 'EUR', 43.50, '1', '', 'Palivo z kanistra', 'Goods Receipt', '', NULL, 'N', 'C', 1, '20261210');
INSERT INTO IGN1 VALUES (1, 0, 'PHM-NAFTA', 'Motorova nafta', 30, 1.45, 1.45, 43.50, 'EUR', '548000', '01', '', '', '59', '20261210', 'l', 'C');

CREATE TABLE OJDT (TransId INTEGER PRIMARY KEY, Number INT, TransType NVARCHAR(20), BaseRef NVARCHAR(11), CreatedBy INT, RefDate DATETEXT,
  DueDate DATETEXT, TaxDate DATETEXT, Memo NVARCHAR(50), Ref1 NVARCHAR(100), Ref2 NVARCHAR(100), LocTotal NUMERIC(19,6), Project NVARCHAR(20));
CREATE TABLE JDT1 (TransId INT NOT NULL, Line_ID INT NOT NULL, Account NVARCHAR(15), ShortName NVARCHAR(15), Debit NUMERIC(19,6),
  Credit NUMERIC(19,6), LineMemo NVARCHAR(50), RefDate DATETEXT, TaxDate DATETEXT, Project NVARCHAR(20), ProfitCode NVARCHAR(8),
  TransType NVARCHAR(20), BaseRef NVARCHAR(11), CreatedBy INT, PRIMARY KEY (TransId, Line_ID));

-- User-defined meta data (user tables, their fields, valid values) and the server's object list.
CREATE TABLE OUDO (Code NVARCHAR(20) COLLATE NOCASE PRIMARY KEY, Name NVARCHAR(100), TableName NVARCHAR(19), TYPE INT);
CREATE TABLE OUTB (TableName NVARCHAR(19) COLLATE NOCASE PRIMARY KEY, Descr NVARCHAR(30), ObjectType INT);
CREATE TABLE CUFD (TableID NVARCHAR(20) COLLATE NOCASE NOT NULL, FieldID INT NOT NULL, AliasID NVARCHAR(18) COLLATE NOCASE, Descr NVARCHAR(30),
  TypeID NVARCHAR(1), EditType NVARCHAR(1), SizeID INT, EditSize INT, Dflt NVARCHAR(254), "NotNull" NVARCHAR(1), RTable NVARCHAR(20),
  PRIMARY KEY (TableID, FieldID));
CREATE TABLE UFD1 (TableID NVARCHAR(20) COLLATE NOCASE NOT NULL, FieldID INT NOT NULL, IndexID INT NOT NULL, FldValue NVARCHAR(254),
  Descr NVARCHAR(254), PRIMARY KEY (TableID, FieldID, IndexID));
CREATE VIEW sysobjects AS SELECT rowid AS id, name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'K' END AS xtype,
  CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'K' END AS type FROM sqlite_master WHERE type IN ('table', 'view', 'index');

-- The asset add-on's register (installed by that add-on, not by this one).
CREATE TABLE "@CALLAZA_MEM" (Code NVARCHAR(50) COLLATE NOCASE NOT NULL PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE,
  U_CALLAZA_EM INT, U_CALLAZA_IC NVARCHAR(20) COLLATE NOCASE, U_CALLAZA_NM NVARCHAR(100) COLLATE NOCASE, U_CALLAZA_DZ DATETEXT,
  U_CALLAZA_OC NUMERIC(19,6), U_CALLAZA_UC NVARCHAR(15) COLLATE NOCASE);
INSERT INTO OUTB VALUES ('CALLAZA_MEM', 'Evidencia majetku', 0);
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 0, 'CALLAZA_EM', 'ID majetku', 'N', ' ', 11, 11, '', 'N', '');
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 1, 'CALLAZA_IC', 'Inventarne cislo', 'A', ' ', 20, 20, '', 'N', '');
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 2, 'CALLAZA_NM', 'Nazov majetku', 'A', ' ', 100, 100, '', 'N', '');
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 3, 'CALLAZA_DZ', 'Datum zaradenia', 'D', ' ', 8, 8, '', 'N', '');
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 4, 'CALLAZA_OC', 'Obstaravacia cena', 'B', 'S', 20, 20, '', 'N', '');
INSERT INTO CUFD VALUES ('@CALLAZA_MEM', 5, 'CALLAZA_UC', 'Ucet majetku', 'A', ' ', 15, 15, '', 'N', 'OACT');
INSERT INTO "@CALLAZA_MEM" VALUES ('00000001', '00000001', 1, 'DM-0001', 'Skoda Octavia Combi 2.0 TDI', '20230315', 28500, '022000');
INSERT INTO "@CALLAZA_MEM" VALUES ('00000002', '00000002', 2, 'DM-0002', 'Volkswagen Transporter T6.1', '20240610', 41200, '022000');
INSERT INTO "@CALLAZA_MEM" VALUES ('00000003', '00000003', 3, 'DM-0003', 'Ford Transit Custom', '20250120', 36900, '022000');
INSERT INTO "@CALLAZA_MEM" VALUES ('00000004', '00000004', 4, 'DM-0004', 'Skoda Fabia 1.0 TSI', '20260205', 17800, '022000');
