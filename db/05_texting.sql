-- Texting: the utilities' keywords and settings, the campaigns sent (with the numbers of list
-- campaigns and the provider's errors), the outage-texting registrations, and the procedures of the
-- texting page, service and reports.

-- Keywords compare without regard to case, as under SQL Server's default collation.
CREATE EXTENSION IF NOT EXISTS citext;

CREATE TABLE TextingKeyword (
    TextingKeywordID serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    Keyword citext NOT NULL,
    Description varchar(200),
    Active boolean NOT NULL DEFAULT true
);

CREATE TABLE TextingSettings (
    UtilityId varchar(10) PRIMARY KEY,
    EnableOutageStatusNotifications boolean
);

CREATE TABLE UtilitySettings (
    UtilitySettingsId uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    UtilityId varchar(10) NOT NULL,
    Type varchar(50) NOT NULL,
    Setting varchar(50) NOT NULL,
    Value varchar(500),
    Label varchar(100)
);

CREATE TABLE TextingCampaign (
    TextingCampaignID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    UtilityID varchar(10) NOT NULL,
    Type varchar(10) NOT NULL,
    KeyWord varchar(50),
    Message varchar(1000),
    SendDate timestamp(3),
    CreatedBy varchar(100),
    CreateDate timestamp(3) NOT NULL DEFAULT localtimestamp
);

-- The numbers a List campaign texts.
CREATE TABLE TextingCampaignNumber (
    TextingCampaignNumberID serial PRIMARY KEY,
    TextingCampaignID uuid NOT NULL REFERENCES TextingCampaign ON DELETE CASCADE,
    UtilityID varchar(10) NOT NULL,
    Phone varchar(30),
    Account varchar(50),
    Name varchar(100)
);

-- Numbers the provider could not text for a campaign.
CREATE TABLE TextingError (
    TextingErrorID serial PRIMARY KEY,
    TextingCampaignID uuid NOT NULL REFERENCES TextingCampaign ON DELETE CASCADE,
    Phone varchar(30) NOT NULL,
    Error varchar(200) NOT NULL,
    ErrorDate timestamp(3) NOT NULL DEFAULT localtimestamp
);

-- A consumer's registration for outage texts: its phones (comma-separated) and the problem codes
-- found ('In Progress?' while the registration is under way).
CREATE TABLE OutageTextingRegistration (
    OutageTextingRegistrationID serial PRIMARY KEY,
    UtilityID varchar(10) NOT NULL,
    Account varchar(50) NOT NULL,
    Name varchar(100),
    PhoneList varchar(200) NOT NULL DEFAULT '',
    ProblemCodes varchar(20) NOT NULL DEFAULT '',
    RegistrationDate timestamp(3) NOT NULL DEFAULT localtimestamp
);

-- The center's time moved by the utility's offset in hours (UtilitySettings TimeZone/Offset);
-- unchanged for a utility without one.
CREATE FUNCTION ConvertTimeToSite(StartTime timestamp, UtilityID varchar) RETURNS timestamp
LANGUAGE sql STABLE AS $$
    SELECT $1 + COALESCE((SELECT CAST(s.Value AS int) FROM UtilitySettings s
                           WHERE s.UtilityId = $2 AND s.Type = 'TimeZone' AND s.Setting = 'Offset' LIMIT 1), 0) * INTERVAL '1 hour';
$$;

-- Returns the new campaign's id.
CREATE FUNCTION InsertTextingCampaign(UtilityID varchar, Type varchar, KeyWord varchar, Message varchar, SendDate timestamp, "User" varchar)
RETURNS uuid
LANGUAGE sql AS $$
    INSERT INTO TextingCampaign (UtilityID, Type, KeyWord, Message, SendDate, CreatedBy)
    VALUES ($1, $2, $3, $4, $5, $6)
    RETURNING TextingCampaignID;
$$;

CREATE FUNCTION InsertTextingCampaignNumber(UtilityID varchar, TextingCampaignID uuid, Phone varchar, Account varchar, Name varchar)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO TextingCampaignNumber (TextingCampaignID, UtilityID, Phone, Account, Name) VALUES ($2, $1, $3, $4, $5);
$$;

-- The errors of the utility's campaigns under the keyword sent in the range.
CREATE FUNCTION TextingErrorReport(UtilityId varchar, Keyword varchar, StartTime timestamp, EndTime timestamp)
RETURNS TABLE ("Send Date" timestamp, Message varchar, Phone varchar, Error varchar, "Error Date" timestamp)
LANGUAGE sql STABLE AS $$
    SELECT c.SendDate, c.Message, e.Phone, e.Error, e.ErrorDate
      FROM TextingError e
      JOIN TextingCampaign c ON c.TextingCampaignID = e.TextingCampaignID
     WHERE c.UtilityID = $1 AND upper(c.KeyWord) = upper($2) AND c.SendDate BETWEEN $3 AND $4
     ORDER BY c.SendDate, e.Phone;
$$;

-- The utility's outage-texting registrations; the page fills Opted In from the provider's list.
CREATE FUNCTION OutageTextingRegistrationAudit(UtilityID varchar)
RETURNS TABLE (Account varchar, Name varchar, "Phone List" varchar, "Opted In" varchar, "Problem Codes" varchar, Registered timestamp)
LANGUAGE sql STABLE AS $$
    SELECT r.Account, r.Name, r.PhoneList, CAST('' AS varchar), r.ProblemCodes, r.RegistrationDate
      FROM OutageTextingRegistration r
     WHERE r.UtilityID = $1
     ORDER BY r.Account;
$$;

-- The utility's campaigns sent in the range, with the count of numbers of list campaigns.
CREATE FUNCTION ReportTextingOutgoing1(UtilityId varchar, StartTime timestamp, EndTime timestamp)
RETURNS TABLE ("Send Date" timestamp, Type varchar, Keyword varchar, Message varchar, "Sent By" varchar, Numbers int)
LANGUAGE sql STABLE AS $$
    SELECT c.SendDate, c.Type, c.KeyWord, c.Message, c.CreatedBy,
           CAST((SELECT count(*) FROM TextingCampaignNumber n WHERE n.TextingCampaignID = c.TextingCampaignID) AS int)
      FROM TextingCampaign c
     WHERE c.UtilityID = $1 AND c.SendDate BETWEEN $2 AND $3
     ORDER BY c.SendDate;
$$;
