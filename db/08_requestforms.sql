-- Central-station request forms: one table per request kind (the form's fields, in the order the
-- Insert procedure takes them) and one per kind of child row (zones, responders, clients), with the
-- procedures the forms call, and the States the address lists offer. A request belongs to the dealer
-- (utility) in txtDealerID, and an Update procedure changes only a request of the dealer it is given;
-- dates are kept as the forms show them.

-- ActiveNotification
CREATE TABLE ActiveNotification (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtContact varchar, txtSubmittedBy varchar,
    txtEmail varchar, txtDealerID varchar, IP varchar, CreatedDate varchar,
    txtEffectiveDate varchar, txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetActiveNotificationList(DealerID varchar) RETURNS SETOF ActiveNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM ActiveNotification WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetActiveNotificationForm(RequestID int) RETURNS SETOF ActiveNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM ActiveNotification WHERE RequestID = $1 $$;
CREATE FUNCTION InsertActiveNotificationForm(
    txtAccountName varchar, txtAccountNo varchar, txtContact varchar, txtSubmittedBy varchar,
    txtEmail varchar, txtDealerID varchar, IP varchar, CreatedDate varchar,
    txtEffectiveDate varchar, txtComments varchar, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO ActiveNotification VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateActiveNotificationForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtContact varchar, txtSubmittedBy varchar,
    txtEmail varchar, txtDealerID varchar, IP varchar, CreatedDate varchar,
    txtEffectiveDate varchar, txtComments varchar, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE ActiveNotification SET (
        txtAccountName, txtAccountNo, txtContact, txtSubmittedBy, txtEmail, txtDealerID, IP,
        CreatedDate, txtEffectiveDate, txtComments, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12)
        WHERE RequestID = $1 AND txtDealerID = $7 RETURNING 1)
    SELECT count(*)::int FROM u $$;

-- AdditionalZoneInfo
CREATE TABLE AdditionalZoneInfo (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar,
    ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetAdditionalZoneInfoList(DealerID varchar) RETURNS SETOF AdditionalZoneInfo LANGUAGE sql STABLE AS
    $$ SELECT * FROM AdditionalZoneInfo WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetAdditionalZoneInfoForm(RequestID int) RETURNS SETOF AdditionalZoneInfo LANGUAGE sql STABLE AS
    $$ SELECT * FROM AdditionalZoneInfo WHERE RequestID = $1 $$;
CREATE FUNCTION InsertAdditionalZoneInfoForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO AdditionalZoneInfo VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateAdditionalZoneInfoForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE AdditionalZoneInfo SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtComments, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE AdditionalZoneInfoZones (
    ZoneID serial PRIMARY KEY,
    RequestID int NOT NULL REFERENCES AdditionalZoneInfo ON DELETE CASCADE,
    optDispatch varchar, txtZone varchar, txtZoneDescription varchar, chkAudible boolean NOT NULL,
    chkVerify boolean NOT NULL, txtZoneNum int NOT NULL);
CREATE FUNCTION GetAdditionalZoneInfoZones(RequestID int) RETURNS SETOF AdditionalZoneInfoZones LANGUAGE sql STABLE AS
    $$ SELECT * FROM AdditionalZoneInfoZones WHERE RequestID = $1 ORDER BY txtZoneNum $$;
CREATE FUNCTION DeleteAdditionalZoneInfoZones(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM AdditionalZoneInfoZones WHERE RequestID = $1 $$;
CREATE FUNCTION InsertAdditionalZoneInfoZones(
    RequestID int, optDispatch varchar, txtZone varchar, txtZoneDescription varchar,
    chkAudible boolean, chkVerify boolean, txtZoneNum int) RETURNS void LANGUAGE sql AS $$
    INSERT INTO AdditionalZoneInfoZones (RequestID, optDispatch, txtZone, txtZoneDescription, chkAudible, chkVerify, txtZoneNum)
    VALUES ($1, $2, $3, $4, $5, $6, $7) $$;

-- MedicalNotification
CREATE TABLE MedicalNotification (
    RequestID serial PRIMARY KEY,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false, optUpdate varchar,
    txtActiveDate varchar, txtAlarm varchar, txt800inUnit varchar, txtReferred varchar,
    txtElecMember varchar, txtName varchar, txtSpouseName varchar, txtAddress1 varchar,
    txtAddress2 varchar, txtCity varchar, txtCounty varchar, cboState varchar, txtZip varchar,
    txtPremisePhone varchar, txtPanelType varchar, txtBirthDate varchar, optAnimal varchar,
    txtAnimal varchar, txtDirections varchar, optWill varchar, txtWill varchar, optEntry varchar,
    txtEntry varchar, optMonitoring varchar, txtMedLoc varchar, txtMedHist varchar,
    txtAmbCity varchar, txtAmbCounty varchar, txtAmbPhone varchar, txtPolCity varchar,
    txtPolCounty varchar, txtPolPhone varchar, txtFireCity varchar, txtFireCounty varchar,
    txtFirePhone varchar, chkLegal boolean NOT NULL, optLTTService varchar);
CREATE FUNCTION GetMedicalNotificationList(DealerID varchar) RETURNS SETOF MedicalNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM MedicalNotification WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetMedicalNotificationForm(RequestID int) RETURNS SETOF MedicalNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM MedicalNotification WHERE RequestID = $1 $$;
CREATE FUNCTION InsertMedicalNotificationForm(
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txtActiveDate varchar,
    txtAlarm varchar, txt800inUnit varchar, txtReferred varchar, txtElecMember varchar,
    txtName varchar, txtSpouseName varchar, txtAddress1 varchar, txtAddress2 varchar,
    txtCity varchar, txtCounty varchar, cboState varchar, txtZip varchar, txtPremisePhone varchar,
    txtPanelType varchar, txtBirthDate varchar, optAnimal varchar, txtAnimal varchar,
    txtDirections varchar, optWill varchar, txtWill varchar, optEntry varchar, txtEntry varchar,
    optMonitoring varchar, txtMedLoc varchar, txtMedHist varchar, txtAmbCity varchar,
    txtAmbCounty varchar, txtAmbPhone varchar, txtPolCity varchar, txtPolCounty varchar,
    txtPolPhone varchar, txtFireCity varchar, txtFireCounty varchar, txtFirePhone varchar,
    chkLegal boolean, optLTTService varchar,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO MedicalNotification VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24, $25, $26, $27, $28, $29, $30, $31, $32, $33, $34, $35, $36, $37, $38, $39, $40, $41, $42, $43, $44, $45)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateMedicalNotificationForm(RequestID int,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txtActiveDate varchar,
    txtAlarm varchar, txt800inUnit varchar, txtReferred varchar, txtElecMember varchar,
    txtName varchar, txtSpouseName varchar, txtAddress1 varchar, txtAddress2 varchar,
    txtCity varchar, txtCounty varchar, cboState varchar, txtZip varchar, txtPremisePhone varchar,
    txtPanelType varchar, txtBirthDate varchar, optAnimal varchar, txtAnimal varchar,
    txtDirections varchar, optWill varchar, txtWill varchar, optEntry varchar, txtEntry varchar,
    optMonitoring varchar, txtMedLoc varchar, txtMedHist varchar, txtAmbCity varchar,
    txtAmbCounty varchar, txtAmbPhone varchar, txtPolCity varchar, txtPolCounty varchar,
    txtPolPhone varchar, txtFireCity varchar, txtFireCounty varchar, txtFirePhone varchar,
    chkLegal boolean, optLTTService varchar,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE MedicalNotification SET (
        txtSubmittedBy, txtEmail, txtDealerID, IP, txtDate, txtComments, ReadByRep, optUpdate,
        txtActiveDate, txtAlarm, txt800inUnit, txtReferred, txtElecMember, txtName, txtSpouseName,
        txtAddress1, txtAddress2, txtCity, txtCounty, cboState, txtZip, txtPremisePhone,
        txtPanelType, txtBirthDate, optAnimal, txtAnimal, txtDirections, optWill, txtWill, optEntry,
        txtEntry, optMonitoring, txtMedLoc, txtMedHist, txtAmbCity, txtAmbCounty, txtAmbPhone,
        txtPolCity, txtPolCounty, txtPolPhone, txtFireCity, txtFireCounty, txtFirePhone, chkLegal,
        optLTTService)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24, $25, $26, $27, $28, $29, $30, $31, $32, $33, $34, $35, $36, $37, $38, $39, $40, $41, $42, $43, $44, $45, $46)
        WHERE RequestID = $1 AND txtDealerID = $4 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE MedicalNotificationResponder (
    RequestID int NOT NULL REFERENCES MedicalNotification ON DELETE CASCADE,
    txtRespNum int NOT NULL, txtRespName varchar, txtHomeNum varchar, txtMobileNum varchar,
    txtBusinessNum varchar, chkKeys boolean NOT NULL, txtRelationship varchar, txtETA varchar);
CREATE FUNCTION GetMedicalNotificationResponder(RequestID int) RETURNS SETOF MedicalNotificationResponder LANGUAGE sql STABLE AS
    $$ SELECT * FROM MedicalNotificationResponder WHERE RequestID = $1 ORDER BY txtRespNum $$;
CREATE FUNCTION DeleteMedicalNotificationResponder(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM MedicalNotificationResponder WHERE RequestID = $1 $$;
CREATE FUNCTION InsertMedicalNotificationResponder(
    RequestID int, txtRespNum int, txtRespName varchar, txtHomeNum varchar, txtMobileNum varchar,
    txtBusinessNum varchar, chkKeys boolean, txtRelationship varchar, txtETA varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO MedicalNotificationResponder (RequestID, txtRespNum, txtRespName, txtHomeNum, txtMobileNum, txtBusinessNum, chkKeys, txtRelationship, txtETA)
    VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9) $$;

-- StandardAutoClient
CREATE TABLE StandardAutoClient (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar,
    ReadByRep boolean NOT NULL DEFAULT false, chkSendText boolean NOT NULL,
    chkCallResponder boolean NOT NULL, optCheckinTime varchar, optNextResponder varchar,
    optCallTimes varchar, chkPower boolean NOT NULL, chkGeneral boolean NOT NULL,
    chkTemp boolean NOT NULL, chkPressure boolean NOT NULL, chkCustOther boolean NOT NULL,
    chkBattery boolean NOT NULL, chkTrouble boolean NOT NULL, chkSupervisory boolean NOT NULL,
    chkDealerOther boolean NOT NULL);
CREATE FUNCTION GetStandardAutoClientList(DealerID varchar) RETURNS SETOF StandardAutoClient LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardAutoClient WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetStandardAutoClientForm(RequestID int) RETURNS SETOF StandardAutoClient LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardAutoClient WHERE RequestID = $1 $$;
CREATE FUNCTION InsertStandardAutoClientForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    chkSendText boolean, chkCallResponder boolean, optCheckinTime varchar, optNextResponder varchar,
    optCallTimes varchar, chkPower boolean, chkGeneral boolean, chkTemp boolean,
    chkPressure boolean, chkCustOther boolean, chkBattery boolean, chkTrouble boolean,
    chkSupervisory boolean, chkDealerOther boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO StandardAutoClient VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateStandardAutoClientForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    chkSendText boolean, chkCallResponder boolean, optCheckinTime varchar, optNextResponder varchar,
    optCallTimes varchar, chkPower boolean, chkGeneral boolean, chkTemp boolean,
    chkPressure boolean, chkCustOther boolean, chkBattery boolean, chkTrouble boolean,
    chkSupervisory boolean, chkDealerOther boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE StandardAutoClient SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtComments, ReadByRep, chkSendText, chkCallResponder, optCheckinTime, optNextResponder,
        optCallTimes, chkPower, chkGeneral, chkTemp, chkPressure, chkCustOther, chkBattery,
        chkTrouble, chkSupervisory, chkDealerOther)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE StandardAutoClientClient (
    ClientID serial PRIMARY KEY,
    RequestID int NOT NULL REFERENCES StandardAutoClient ON DELETE CASCADE,
    txtNumber int NOT NULL, txtName varchar, txtAddress varchar);
CREATE FUNCTION GetStandardAutoClientClient(RequestID int) RETURNS SETOF StandardAutoClientClient LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardAutoClientClient WHERE RequestID = $1 ORDER BY txtNumber $$;
CREATE FUNCTION DeleteStandardAutoClientClient(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM StandardAutoClientClient WHERE RequestID = $1 $$;
CREATE FUNCTION InsertStandardAutoClientClient(
    RequestID int, txtNumber int, txtName varchar, txtAddress varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO StandardAutoClientClient (RequestID, txtNumber, txtName, txtAddress)
    VALUES ($1, $2, $3, $4) $$;

-- FutureChangeRequest
CREATE TABLE FutureChangeRequest (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    chkInactive boolean NOT NULL, chkActive boolean NOT NULL, chkDelete boolean NOT NULL,
    chkAddressUpdate boolean NOT NULL, chkNameChange boolean NOT NULL, chkOther boolean NOT NULL,
    txtNewAddress varchar, txtNewPhone varchar, txtNewCounty911 varchar, txtUpdatedName varchar,
    txtComments varchar, chkAddLTT boolean NOT NULL, chkDelLTT boolean NOT NULL,
    ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetFutureChangeRequestList(DealerID varchar) RETURNS SETOF FutureChangeRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM FutureChangeRequest WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetFutureChangeRequestForm(RequestID int) RETURNS SETOF FutureChangeRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM FutureChangeRequest WHERE RequestID = $1 $$;
CREATE FUNCTION InsertFutureChangeRequestForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    chkInactive boolean, chkActive boolean, chkDelete boolean, chkAddressUpdate boolean,
    chkNameChange boolean, chkOther boolean, txtNewAddress varchar, txtNewPhone varchar,
    txtNewCounty911 varchar, txtUpdatedName varchar, txtComments varchar, chkAddLTT boolean,
    chkDelLTT boolean, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO FutureChangeRequest VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateFutureChangeRequestForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    chkInactive boolean, chkActive boolean, chkDelete boolean, chkAddressUpdate boolean,
    chkNameChange boolean, chkOther boolean, txtNewAddress varchar, txtNewPhone varchar,
    txtNewCounty911 varchar, txtUpdatedName varchar, txtComments varchar, chkAddLTT boolean,
    chkDelLTT boolean, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE FutureChangeRequest SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtEffectiveDate, chkInactive, chkActive, chkDelete, chkAddressUpdate, chkNameChange,
        chkOther, txtNewAddress, txtNewPhone, txtNewCounty911, txtUpdatedName, txtComments,
        chkAddLTT, chkDelLTT, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;

-- InactiveNotification
CREATE TABLE InactiveNotification (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetInactiveNotificationList(DealerID varchar) RETURNS SETOF InactiveNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM InactiveNotification WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetInactiveNotificationForm(RequestID int) RETURNS SETOF InactiveNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM InactiveNotification WHERE RequestID = $1 $$;
CREATE FUNCTION InsertInactiveNotificationForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO InactiveNotification VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateInactiveNotificationForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE InactiveNotification SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtEffectiveDate, txtContact, txtComments, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;

-- ResponderChange
CREATE TABLE ResponderChange (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar,
    ReadByRep boolean NOT NULL DEFAULT false, chkRemoveAll boolean NOT NULL);
CREATE FUNCTION GetResponderChangeList(DealerID varchar) RETURNS SETOF ResponderChange LANGUAGE sql STABLE AS
    $$ SELECT * FROM ResponderChange WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetResponderChangeForm(RequestID int) RETURNS SETOF ResponderChange LANGUAGE sql STABLE AS
    $$ SELECT * FROM ResponderChange WHERE RequestID = $1 $$;
CREATE FUNCTION InsertResponderChangeForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    chkRemoveAll boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO ResponderChange VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateResponderChangeForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtComments varchar, ReadByRep boolean,
    chkRemoveAll boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE ResponderChange SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtComments, ReadByRep, chkRemoveAll)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE ResponderChangeAdd (
    RequestID int NOT NULL REFERENCES ResponderChange ON DELETE CASCADE,
    txtAddNumber int NOT NULL, txtAddName varchar, txtAddHomePhone varchar, txtAddCellPhone varchar,
    chkAddKeys boolean NOT NULL, txtAddETA varchar, txtAddRelationship varchar);
CREATE FUNCTION GetResponderChangeAdd(RequestID int) RETURNS SETOF ResponderChangeAdd LANGUAGE sql STABLE AS
    $$ SELECT * FROM ResponderChangeAdd WHERE RequestID = $1 ORDER BY txtAddNumber $$;
CREATE FUNCTION DeleteResponderChangeAdd(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM ResponderChangeAdd WHERE RequestID = $1 $$;
CREATE FUNCTION InsertResponderChangeAdd(
    RequestID int, txtAddNumber int, txtAddName varchar, txtAddHomePhone varchar,
    txtAddCellPhone varchar, chkAddKeys boolean, txtAddETA varchar, txtAddRelationship varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO ResponderChangeAdd (RequestID, txtAddNumber, txtAddName, txtAddHomePhone, txtAddCellPhone, chkAddKeys, txtAddETA, txtAddRelationship)
    VALUES ($1, $2, $3, $4, $5, $6, $7, $8) $$;
CREATE TABLE ResponderChangeRemove (
    RequestID int NOT NULL REFERENCES ResponderChange ON DELETE CASCADE,
    txtRemNumber int NOT NULL, txtRemName varchar);
CREATE FUNCTION GetResponderChangeRemove(RequestID int) RETURNS SETOF ResponderChangeRemove LANGUAGE sql STABLE AS
    $$ SELECT * FROM ResponderChangeRemove WHERE RequestID = $1 ORDER BY txtRemNumber $$;
CREATE FUNCTION DeleteResponderChangeRemove(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM ResponderChangeRemove WHERE RequestID = $1 $$;
CREATE FUNCTION InsertResponderChangeRemove(
    RequestID int, txtRemNumber int, txtRemName varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO ResponderChangeRemove (RequestID, txtRemNumber, txtRemName)
    VALUES ($1, $2, $3) $$;

-- SecurityNotification
CREATE TABLE SecurityNotification (
    RequestID serial PRIMARY KEY,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false, optUpdate varchar,
    txt800inUnit varchar, txtSecond800inUnit varchar, txtActiveDate varchar, txtAlarm varchar,
    txtPassword varchar, txtName varchar, txtAddress1 varchar, txtAddress2 varchar, txtCity varchar,
    cboState varchar, txtZip varchar, txtPremisePhone varchar, txtPanelPhone varchar,
    txtPanelMake varchar, txtPanelFormat varchar, optLocType varchar, txtDirections varchar,
    optAutoTest varchar, optOpenClose varchar, optSensor varchar, optAccess varchar,
    optOpenCloseAccess varchar, txtAmbCity varchar, txtAmbCounty varchar, txtAmbPhone varchar,
    txtAmbAreaCode varchar, txtPolCity varchar, txtPolCounty varchar, txtPolPhone varchar,
    txtPolAreaCode varchar, txtFireCity varchar, txtFireCounty varchar, txtFirePhone varchar,
    txtFireAreaCode varchar);
CREATE FUNCTION GetSecurityNotificationList(DealerID varchar) RETURNS SETOF SecurityNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM SecurityNotification WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetSecurityNotificationForm(RequestID int) RETURNS SETOF SecurityNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM SecurityNotification WHERE RequestID = $1 $$;
CREATE FUNCTION InsertSecurityNotificationForm(
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txt800inUnit varchar,
    txtSecond800inUnit varchar, txtActiveDate varchar, txtAlarm varchar, txtPassword varchar,
    txtName varchar, txtAddress1 varchar, txtAddress2 varchar, txtCity varchar, cboState varchar,
    txtZip varchar, txtPremisePhone varchar, txtPanelPhone varchar, txtPanelMake varchar,
    txtPanelFormat varchar, optLocType varchar, txtDirections varchar, optAutoTest varchar,
    optOpenClose varchar, optSensor varchar, optAccess varchar, optOpenCloseAccess varchar,
    txtAmbCity varchar, txtAmbCounty varchar, txtAmbPhone varchar, txtAmbAreaCode varchar,
    txtPolCity varchar, txtPolCounty varchar, txtPolPhone varchar, txtPolAreaCode varchar,
    txtFireCity varchar, txtFireCounty varchar, txtFirePhone varchar, txtFireAreaCode varchar,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO SecurityNotification VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24, $25, $26, $27, $28, $29, $30, $31, $32, $33, $34, $35, $36, $37, $38, $39, $40, $41, $42)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateSecurityNotificationForm(RequestID int,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txt800inUnit varchar,
    txtSecond800inUnit varchar, txtActiveDate varchar, txtAlarm varchar, txtPassword varchar,
    txtName varchar, txtAddress1 varchar, txtAddress2 varchar, txtCity varchar, cboState varchar,
    txtZip varchar, txtPremisePhone varchar, txtPanelPhone varchar, txtPanelMake varchar,
    txtPanelFormat varchar, optLocType varchar, txtDirections varchar, optAutoTest varchar,
    optOpenClose varchar, optSensor varchar, optAccess varchar, optOpenCloseAccess varchar,
    txtAmbCity varchar, txtAmbCounty varchar, txtAmbPhone varchar, txtAmbAreaCode varchar,
    txtPolCity varchar, txtPolCounty varchar, txtPolPhone varchar, txtPolAreaCode varchar,
    txtFireCity varchar, txtFireCounty varchar, txtFirePhone varchar, txtFireAreaCode varchar,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE SecurityNotification SET (
        txtSubmittedBy, txtEmail, txtDealerID, IP, txtDate, txtComments, ReadByRep, optUpdate,
        txt800inUnit, txtSecond800inUnit, txtActiveDate, txtAlarm, txtPassword, txtName,
        txtAddress1, txtAddress2, txtCity, cboState, txtZip, txtPremisePhone, txtPanelPhone,
        txtPanelMake, txtPanelFormat, optLocType, txtDirections, optAutoTest, optOpenClose,
        optSensor, optAccess, optOpenCloseAccess, txtAmbCity, txtAmbCounty, txtAmbPhone,
        txtAmbAreaCode, txtPolCity, txtPolCounty, txtPolPhone, txtPolAreaCode, txtFireCity,
        txtFireCounty, txtFirePhone, txtFireAreaCode)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24, $25, $26, $27, $28, $29, $30, $31, $32, $33, $34, $35, $36, $37, $38, $39, $40, $41, $42, $43)
        WHERE RequestID = $1 AND txtDealerID = $4 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE SecurityNotificationResponder (
    RequestID int NOT NULL REFERENCES SecurityNotification ON DELETE CASCADE,
    txtRespNum int NOT NULL, txtRespName varchar, chkKeys boolean NOT NULL, txtRespPass varchar,
    txtHomeNum varchar, txtCellNum varchar, txtBusNum varchar);
CREATE FUNCTION GetSecurityNotificationResponder(RequestID int) RETURNS SETOF SecurityNotificationResponder LANGUAGE sql STABLE AS
    $$ SELECT * FROM SecurityNotificationResponder WHERE RequestID = $1 ORDER BY txtRespNum $$;
CREATE FUNCTION DeleteSecurityNotificationResponder(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM SecurityNotificationResponder WHERE RequestID = $1 $$;
CREATE FUNCTION InsertSecurityNotificationResponder(
    RequestID int, txtRespNum int, txtRespName varchar, chkKeys boolean, txtRespPass varchar,
    txtHomeNum varchar, txtCellNum varchar, txtBusNum varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO SecurityNotificationResponder (RequestID, txtRespNum, txtRespName, chkKeys, txtRespPass, txtHomeNum, txtCellNum, txtBusNum)
    VALUES ($1, $2, $3, $4, $5, $6, $7, $8) $$;
CREATE TABLE SecurityNotificationZone (
    RequestID int NOT NULL REFERENCES SecurityNotification ON DELETE CASCADE,
    txtZoneNum int NOT NULL, txtZone varchar, optDispatch varchar, txtZoneDescription varchar,
    chkAudible boolean NOT NULL, chkVerify boolean NOT NULL);
CREATE FUNCTION GetSecurityNotificationZone(RequestID int) RETURNS SETOF SecurityNotificationZone LANGUAGE sql STABLE AS
    $$ SELECT * FROM SecurityNotificationZone WHERE RequestID = $1 ORDER BY txtZoneNum $$;
CREATE FUNCTION DeleteSecurityNotificationZone(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM SecurityNotificationZone WHERE RequestID = $1 $$;
CREATE FUNCTION InsertSecurityNotificationZone(
    RequestID int, txtZoneNum int, txtZone varchar, optDispatch varchar, txtZoneDescription varchar,
    chkAudible boolean, chkVerify boolean) RETURNS void LANGUAGE sql AS $$
    INSERT INTO SecurityNotificationZone (RequestID, txtZoneNum, txtZone, optDispatch, txtZoneDescription, chkAudible, chkVerify)
    VALUES ($1, $2, $3, $4, $5, $6, $7) $$;

-- StandardEnvironmentalNotification
CREATE TABLE StandardEnvironmentalNotification (
    RequestID serial PRIMARY KEY,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false, optUpdate varchar,
    txtActiveDate varchar, txtAccountNo varchar, txt800inUnit varchar, txtAccountName varchar,
    txtAddress1 varchar, txtAddress2 varchar, txtCity varchar, cboState varchar, txtZip varchar,
    txtPremisePhone varchar, txtLocType varchar, txtPanelType varchar, txtPanelFormat varchar,
    txtAddnlInfo varchar);
CREATE FUNCTION GetStandardEnvironmentalNotificationList(DealerID varchar) RETURNS SETOF StandardEnvironmentalNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardEnvironmentalNotification WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetStandardEnvironmentalNotificationForm(RequestID int) RETURNS SETOF StandardEnvironmentalNotification LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardEnvironmentalNotification WHERE RequestID = $1 $$;
CREATE FUNCTION InsertStandardEnvironmentalNotificationForm(
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txtActiveDate varchar,
    txtAccountNo varchar, txt800inUnit varchar, txtAccountName varchar, txtAddress1 varchar,
    txtAddress2 varchar, txtCity varchar, cboState varchar, txtZip varchar, txtPremisePhone varchar,
    txtLocType varchar, txtPanelType varchar, txtPanelFormat varchar, txtAddnlInfo varchar,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO StandardEnvironmentalNotification VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateStandardEnvironmentalNotificationForm(RequestID int,
    txtSubmittedBy varchar, txtEmail varchar, txtDealerID varchar, IP varchar, txtDate varchar,
    txtComments varchar, ReadByRep boolean, optUpdate varchar, txtActiveDate varchar,
    txtAccountNo varchar, txt800inUnit varchar, txtAccountName varchar, txtAddress1 varchar,
    txtAddress2 varchar, txtCity varchar, cboState varchar, txtZip varchar, txtPremisePhone varchar,
    txtLocType varchar, txtPanelType varchar, txtPanelFormat varchar, txtAddnlInfo varchar,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE StandardEnvironmentalNotification SET (
        txtSubmittedBy, txtEmail, txtDealerID, IP, txtDate, txtComments, ReadByRep, optUpdate,
        txtActiveDate, txtAccountNo, txt800inUnit, txtAccountName, txtAddress1, txtAddress2,
        txtCity, cboState, txtZip, txtPremisePhone, txtLocType, txtPanelType, txtPanelFormat,
        txtAddnlInfo)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23)
        WHERE RequestID = $1 AND txtDealerID = $4 RETURNING 1)
    SELECT count(*)::int FROM u $$;
CREATE TABLE StandardEnvironmentalNotificationResponder (
    RequestID int NOT NULL REFERENCES StandardEnvironmentalNotification ON DELETE CASCADE,
    txtRespNum int NOT NULL, txtRespName varchar, chkKeys boolean NOT NULL, txtHomeNum varchar,
    txtMobileNum varchar, txtBusinessNum varchar);
CREATE FUNCTION GetStandardEnvironmentalNotificationResponder(RequestID int) RETURNS SETOF StandardEnvironmentalNotificationResponder LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardEnvironmentalNotificationResponder WHERE RequestID = $1 ORDER BY txtRespNum $$;
CREATE FUNCTION DeleteStandardEnvironmentalNotificationResponder(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM StandardEnvironmentalNotificationResponder WHERE RequestID = $1 $$;
CREATE FUNCTION InsertStandardEnvironmentalNotificationResponder(
    RequestID int, txtRespNum int, txtRespName varchar, chkKeys boolean, txtHomeNum varchar,
    txtMobileNum varchar, txtBusinessNum varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO StandardEnvironmentalNotificationResponder (RequestID, txtRespNum, txtRespName, chkKeys, txtHomeNum, txtMobileNum, txtBusinessNum)
    VALUES ($1, $2, $3, $4, $5, $6, $7) $$;
CREATE TABLE StandardEnvironmentalNotificationZone (
    RequestID int NOT NULL REFERENCES StandardEnvironmentalNotification ON DELETE CASCADE,
    txtZoneNum int NOT NULL, txtZone varchar, optDispatch varchar, txtZoneDescription varchar);
CREATE FUNCTION GetStandardEnvironmentalNotificationZone(RequestID int) RETURNS SETOF StandardEnvironmentalNotificationZone LANGUAGE sql STABLE AS
    $$ SELECT * FROM StandardEnvironmentalNotificationZone WHERE RequestID = $1 ORDER BY txtZoneNum $$;
CREATE FUNCTION DeleteStandardEnvironmentalNotificationZone(RequestID int) RETURNS void LANGUAGE sql AS
    $$ DELETE FROM StandardEnvironmentalNotificationZone WHERE RequestID = $1 $$;
CREATE FUNCTION InsertStandardEnvironmentalNotificationZone(
    RequestID int, txtZoneNum int, txtZone varchar, optDispatch varchar, txtZoneDescription varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO StandardEnvironmentalNotificationZone (RequestID, txtZoneNum, txtZone, optDispatch, txtZoneDescription)
    VALUES ($1, $2, $3, $4, $5) $$;

-- ChangeRequest
CREATE TABLE ChangeRequest (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, chkAddressUpdate boolean NOT NULL,
    chkNameChange boolean NOT NULL, chkOther boolean NOT NULL, txtNewAddress varchar,
    txtNewPhone varchar, txtNewCounty911 varchar, txtUpdatedName varchar, txtComments varchar,
    chkAddLTT boolean NOT NULL, chkDelLTT boolean NOT NULL, ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetChangeRequestList(DealerID varchar) RETURNS SETOF ChangeRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM ChangeRequest WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetChangeRequestForm(RequestID int) RETURNS SETOF ChangeRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM ChangeRequest WHERE RequestID = $1 $$;
CREATE FUNCTION InsertChangeRequestForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, chkAddressUpdate boolean,
    chkNameChange boolean, chkOther boolean, txtNewAddress varchar, txtNewPhone varchar,
    txtNewCounty911 varchar, txtUpdatedName varchar, txtComments varchar, chkAddLTT boolean,
    chkDelLTT boolean, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO ChangeRequest VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateChangeRequestForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, chkAddressUpdate boolean,
    chkNameChange boolean, chkOther boolean, txtNewAddress varchar, txtNewPhone varchar,
    txtNewCounty911 varchar, txtUpdatedName varchar, txtComments varchar, chkAddLTT boolean,
    chkDelLTT boolean, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE ChangeRequest SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        chkAddressUpdate, chkNameChange, chkOther, txtNewAddress, txtNewPhone, txtNewCounty911,
        txtUpdatedName, txtComments, chkAddLTT, chkDelLTT, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;

-- DeleteRequest
CREATE TABLE DeleteRequest (
    RequestID serial PRIMARY KEY,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean NOT NULL DEFAULT false);
CREATE FUNCTION GetDeleteRequestList(DealerID varchar) RETURNS SETOF DeleteRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM DeleteRequest WHERE txtDealerID = $1 ORDER BY RequestID DESC $$;
CREATE FUNCTION GetDeleteRequestForm(RequestID int) RETURNS SETOF DeleteRequest LANGUAGE sql STABLE AS
    $$ SELECT * FROM DeleteRequest WHERE RequestID = $1 $$;
CREATE FUNCTION InsertDeleteRequestForm(
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean,
    OUT RequestID int, OUT rowcount int) LANGUAGE sql AS $$
    INSERT INTO DeleteRequest VALUES (DEFAULT, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11)
    RETURNING RequestID, 1 $$;
CREATE FUNCTION UpdateDeleteRequestForm(RequestID int,
    txtAccountName varchar, txtAccountNo varchar, txtSubmittedBy varchar, txtEmail varchar,
    txtDealerID varchar, IP varchar, CreatedDate varchar, txtEffectiveDate varchar,
    txtContact varchar, txtComments varchar, ReadByRep boolean,
    OUT rowcount int) LANGUAGE sql AS $$
    WITH u AS (UPDATE DeleteRequest SET (
        txtAccountName, txtAccountNo, txtSubmittedBy, txtEmail, txtDealerID, IP, CreatedDate,
        txtEffectiveDate, txtContact, txtComments, ReadByRep)
        = ($2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12)
        WHERE RequestID = $1 AND txtDealerID = $6 RETURNING 1)
    SELECT count(*)::int FROM u $$;


CREATE TABLE States (StateShortName varchar(2) PRIMARY KEY);
INSERT INTO States VALUES ('AK'), ('AL'), ('AR'), ('AZ'), ('CA'), ('CO'), ('CT'), ('DC'), ('DE'), ('FL'),
    ('GA'), ('HI'), ('IA'), ('ID'), ('IL'), ('IN'), ('KS'), ('KY'), ('LA'), ('MA'), ('MD'), ('ME'), ('MI'),
    ('MN'), ('MO'), ('MS'), ('MT'), ('NC'), ('ND'), ('NE'), ('NH'), ('NJ'), ('NM'), ('NV'), ('NY'), ('OH'),
    ('OK'), ('OR'), ('PA'), ('RI'), ('SC'), ('SD'), ('TN'), ('TX'), ('UT'), ('VA'), ('VT'), ('WA'), ('WI'),
    ('WV'), ('WY');
