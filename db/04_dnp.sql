-- Disconnects for non-pay: the utilities' consumers, their billing notices, the consumer columns a
-- utility shows on the web, and the interface settings.

CREATE TABLE Consumer (
    ConsumerId uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    UtilityID varchar(10) NOT NULL,
    Account varchar(50) NOT NULL,
    Name varchar(100),
    Phone varchar(30),
    ServiceAddress varchar(200),
    Location varchar(100)
);
CREATE INDEX Consumer_Utility ON Consumer (UtilityID, Account);

-- One notice per consumer.
CREATE TABLE WebDnpBillingNotice (
    ConsumerId uuid PRIMARY KEY REFERENCES Consumer (ConsumerId) ON DELETE CASCADE,
    UtilityID varchar(10) NOT NULL,
    Notice varchar(1000),
    last_chg timestamp(3) NOT NULL DEFAULT localtimestamp,
    last_usr varchar(50)
);

-- Consumer columns (DataColumn) shown under a Label, in Position order, for a Display of a utility.
CREATE TABLE UtilityDataDisplay (
    UtilityDataDisplayID serial PRIMARY KEY,
    UtilityID varchar(10) NOT NULL,
    Display varchar(50) NOT NULL,
    DataColumn varchar(50) NOT NULL,
    Label varchar(50) NOT NULL,
    Position int NOT NULL DEFAULT 0
);

CREATE TABLE InterfaceSetting (
    InterfaceSettingID serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    InterfaceType varchar(20) NOT NULL,
    Setting varchar(50) NOT NULL,
    Value varchar(500),
    Enabled boolean NOT NULL DEFAULT true
);

-- Consumers of the utility matching every criterion given (account and phone by their start,
-- name anywhere, without regard to case); its rows have a named type, as result columns may not
-- share the parameters' names.
CREATE TYPE WebDnpMember AS (PrKey uuid, Account varchar, Name varchar, Phone varchar);
CREATE FUNCTION GetWebDnpFindMember(UtilityID varchar, Account varchar = NULL, Phone varchar = NULL, Name varchar = NULL)
RETURNS SETOF WebDnpMember
LANGUAGE sql STABLE AS $$
    SELECT c.ConsumerId, c.Account, c.Name, c.Phone
      FROM Consumer c
     WHERE c.UtilityID = $1
       AND ($2 IS NULL OR c.Account LIKE $2 || '%')
       AND ($3 IS NULL OR c.Phone LIKE $3 || '%')
       AND ($4 IS NULL OR c.Name ILIKE '%' || $4 || '%')
     ORDER BY c.Account;
$$;

CREATE FUNCTION GetWebDnpConsumerDetails(ConsumerId uuid)
RETURNS TABLE (PrKey uuid, Account varchar, Name varchar, Phone varchar, ServiceAddress varchar, Location varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.ConsumerId, c.Account, c.Name, c.Phone, c.ServiceAddress, c.Location
      FROM Consumer c
     WHERE c.ConsumerId = $1;
$$;

CREATE FUNCTION GetWebDnpBillingNoticeList(UtilityID varchar)
RETURNS TABLE (ConsumerId uuid, Account varchar, Name varchar, Notice varchar, last_chg timestamp(3), last_usr varchar)
LANGUAGE sql STABLE AS $$
    SELECT n.ConsumerId, c.Account, c.Name, n.Notice, n.last_chg, n.last_usr
      FROM WebDnpBillingNotice n
      JOIN Consumer c ON c.ConsumerId = n.ConsumerId
     WHERE n.UtilityID = $1
     ORDER BY c.Account;
$$;

-- Adds the notice of a consumer of the utility, or replaces the one it has.
CREATE FUNCTION InsertWebDnpBillingNotice(UtilityID varchar, ConsumerId uuid, Notice varchar, CreateUserName varchar, OUT rowcount int)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO WebDnpBillingNotice (ConsumerId, UtilityID, Notice, last_chg, last_usr)
    SELECT c.ConsumerId, c.UtilityID, $3, localtimestamp, $4
      FROM Consumer c
     WHERE c.ConsumerId = $2 AND c.UtilityID = $1
        ON CONFLICT ON CONSTRAINT WebDnpBillingNotice_pkey
        DO UPDATE SET Notice = excluded.Notice, last_chg = excluded.last_chg, last_usr = excluded.last_usr;
    GET DIAGNOSTICS rowcount = ROW_COUNT;
END;
$$;

-- Deletes the notice of a consumer of the utility.
CREATE FUNCTION DeleteWebDnpBillingNotice(ConsumerId uuid, UtilityID varchar, OUT rowcount int)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM WebDnpBillingNotice n WHERE n.ConsumerId = $1 AND n.UtilityID = $2;
    GET DIAGNOSTICS rowcount = ROW_COUNT;
END;
$$;
