-- Members (utilities and dealers), their contacts (the portal's users) and the links between them.

-- A member: a utility (Name is the utility's name, UtilityId its code such as '1001') or a dealer.
CREATE TABLE Members (
    MemberID serial PRIMARY KEY,
    COOP_ID int,
    Name varchar(100) NOT NULL,
    UtilityId varchar(10) NOT NULL,
    isDealer boolean NOT NULL DEFAULT false
);

-- A contact signs in with Email and Password (the salted hash of MemberInfo.PasswordHash).
CREATE TABLE Members_Contacts (
    MC_ID serial PRIMARY KEY,
    Type varchar(50) NOT NULL DEFAULT '',
    Industry varchar(50) NOT NULL DEFAULT '',
    Salutation varchar(20) NOT NULL DEFAULT '',
    FirstName varchar(50) NOT NULL DEFAULT '',
    LastName varchar(50) NOT NULL DEFAULT '',
    Title varchar(100) NOT NULL DEFAULT '',
    MailingAddress1 varchar(100) NOT NULL DEFAULT '',
    MailingAddress2 varchar(100) NOT NULL DEFAULT '',
    MailingCity varchar(50) NOT NULL DEFAULT '',
    MailingState varchar(20) NOT NULL DEFAULT '',
    MailingZip varchar(20) NOT NULL DEFAULT '',
    MailingCountry varchar(50) NOT NULL DEFAULT '',
    Phone varchar(30) NOT NULL DEFAULT '',
    Mobile varchar(30) NOT NULL DEFAULT '',
    Fax varchar(30) NOT NULL DEFAULT '',
    Email varchar(100) NOT NULL,
    Password varchar(200) NOT NULL DEFAULT '',
    ExpirationDate timestamp(3) NOT NULL DEFAULT localtimestamp + interval '1 year',
    DateCreated timestamp(3) NOT NULL DEFAULT localtimestamp,
    Del_Flag boolean NOT NULL DEFAULT false,
    LansaraCookie varchar(100) NOT NULL DEFAULT '',
    ENewsSubscription boolean NOT NULL DEFAULT false,
    -- A password reset link's token and until when it holds; a new password ends it.
    ResetToken varchar(100),
    ResetExpires timestamp(3)
);

CREATE TABLE Members_MembersContacts (
    MemberID int NOT NULL REFERENCES Members (MemberID),
    MC_ID int NOT NULL REFERENCES Members_Contacts (MC_ID),
    PRIMARY KEY (MemberID, MC_ID)
);

-- The signed-in contact with its members, the first by name being the one the session starts with.
CREATE VIEW MemberInfoView AS
SELECT m.MemberID, mc.MC_ID AS MemberContactId, mc.FirstName, mc.LastName, mc.Email AS EmailAddress,
       m.Name AS UtilityName, m.UtilityId, m.isDealer, mc.Password
  FROM Members_Contacts mc
  JOIN Members_MembersContacts mmc ON mmc.MC_ID = mc.MC_ID
  JOIN Members m ON m.MemberID = mmc.MemberID;

CREATE FUNCTION GetMemberInfo(email varchar, password varchar)
RETURNS TABLE (MemberID int, MemberContactId int, FirstName varchar, LastName varchar, EmailAddress varchar,
               UtilityName varchar, UtilityId varchar, isDealer boolean)
LANGUAGE sql STABLE AS $$
    SELECT v.MemberID, v.MemberContactId, v.FirstName, v.LastName, v.EmailAddress, v.UtilityName, v.UtilityId, v.isDealer
      FROM MemberInfoView v WHERE v.EmailAddress = $1 AND v.Password = $2 ORDER BY v.UtilityName, v.MemberID
$$;

CREATE FUNCTION GetMemberInfoByMcId(MC_ID varchar)
RETURNS TABLE (MemberID int, MemberContactId int, FirstName varchar, LastName varchar, EmailAddress varchar,
               UtilityName varchar, UtilityId varchar, isDealer boolean)
LANGUAGE sql STABLE AS $$
    SELECT v.MemberID, v.MemberContactId, v.FirstName, v.LastName, v.EmailAddress, v.UtilityName, v.UtilityId, v.isDealer
      FROM MemberInfoView v WHERE v.MemberContactId = $1::int ORDER BY v.UtilityName, v.MemberID
$$;

CREATE FUNCTION GetMemberPassword(email varchar) RETURNS TABLE (Password varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.Password FROM Members_Contacts c WHERE c.Email = $1
$$;

CREATE FUNCTION SetMemberResetToken(email varchar) RETURNS varchar
LANGUAGE sql AS $$
    UPDATE Members_Contacts c SET ResetToken = gen_random_uuid()::varchar, ResetExpires = localtimestamp + interval '1 hour'
     WHERE c.Email = $1 RETURNING c.ResetToken
$$;

CREATE FUNCTION SetMemberPassword(membercontactid int, password varchar, OUT rowcount int)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE Members_Contacts SET Password = $2, ResetToken = NULL, ResetExpires = NULL WHERE MC_ID = $1;
    GET DIAGNOSTICS rowcount = ROW_COUNT;
END
$$;

CREATE FUNCTION GetUtilityIdByMemberId(memberid int) RETURNS varchar
LANGUAGE sql STABLE AS $$
    SELECT UtilityId FROM Members WHERE MemberID = $1
$$;

CREATE FUNCTION GetIsDealerByMemberId(memberid int) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT isDealer FROM Members WHERE MemberID = $1
$$;

-- Column order is the one MemberContactEdit.Fetch reads by position.
CREATE FUNCTION GetMemberContactEdit(MemberContactId int)
RETURNS TABLE (MC_ID int, Type varchar, Industry varchar, Salutation varchar, FirstName varchar, LastName varchar,
               Title varchar, MailingAddress1 varchar, MailingAddress2 varchar, MailingCity varchar,
               MailingState varchar, MailingZip varchar, MailingCountry varchar, Phone varchar, Mobile varchar,
               Fax varchar, Email varchar, ExpirationDate timestamp(3), DateCreated timestamp(3), Del_Flag boolean,
               LansaraCookie varchar, ENewsSubscription boolean)
LANGUAGE sql STABLE AS $$
    SELECT c.MC_ID, c.Type, c.Industry, c.Salutation, c.FirstName, c.LastName, c.Title, c.MailingAddress1,
           c.MailingAddress2, c.MailingCity, c.MailingState, c.MailingZip, c.MailingCountry, c.Phone, c.Mobile,
           c.Fax, c.Email, c.ExpirationDate, c.DateCreated, c.Del_Flag, c.LansaraCookie, c.ENewsSubscription
      FROM Members_Contacts c WHERE c.MC_ID = $1
$$;

CREATE FUNCTION UpdateMemberContact(MemberContactId int, Type varchar, Industry varchar, Salutation varchar,
    FirstName varchar, LastName varchar, Title varchar, MailingAddress1 varchar, MailingAddress2 varchar,
    MailingCity varchar, MailingState varchar, MailingZip varchar, MailingCountry varchar, Phone varchar,
    Mobile varchar, Fax varchar, Email varchar, ExpirationDate timestamp, DateCreated timestamp,
    LansaraCookie varchar, DelFlag int, ENewsSubscription int, OUT rowcount int)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE Members_Contacts c
       SET Type = $2, Industry = $3, Salutation = $4, FirstName = $5, LastName = $6, Title = $7,
           MailingAddress1 = $8, MailingAddress2 = $9, MailingCity = $10, MailingState = $11, MailingZip = $12,
           MailingCountry = $13, Phone = $14, Mobile = $15, Fax = $16, Email = $17, ExpirationDate = $18,
           DateCreated = $19, LansaraCookie = $20, Del_Flag = $21 <> 0, ENewsSubscription = $22 <> 0
     WHERE c.MC_ID = $1;
    GET DIAGNOSTICS rowcount = ROW_COUNT;
END
$$;
