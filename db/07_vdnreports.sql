-- Interactive call reports (VDNCallReports): report definitions with their parameters, column tips
-- and comments, the connections reports run on, the selector lists, the run log and the report
-- generators over the calls of the VDNs.

-- A connection a report runs on, held as a connection string.
CREATE TABLE ReportConnection (
    Connection varchar(50) PRIMARY KEY,
    ConnectionString varchar(500) NOT NULL,
    Timeout int NOT NULL DEFAULT 30,
    PersistSecurityInfo varchar(1) NOT NULL DEFAULT '0'
);
INSERT INTO ReportConnection VALUES
    ('LANSARALinkData', 'Data Source=127.0.0.1,14330;Initial Catalog=LANSARALinkData;User ID=web;Password=web', 300, '0');

-- A report: Generator is the procedure giving its rows (GetOptinList: the texting opt-in list),
-- NextLevel the report a row drills down to, RequiredParms the parameter groups it needs (";" between
-- alternatives, "," inside one), OptinCheck "phone column:opt-in column[:audit column]".
-- UtilityID NULL: every utility may run it.
CREATE TABLE ReportDefinition (
    ReportName varchar(50) PRIMARY KEY,
    DisplayName varchar(100) NOT NULL,
    Category varchar(50) NOT NULL,
    Description varchar(500) NOT NULL DEFAULT '',
    Generator varchar(100) NOT NULL,
    NextLevel varchar(50) NOT NULL DEFAULT '',
    MinRows int NOT NULL DEFAULT 0,
    CommentColumn varchar(200) NOT NULL DEFAULT '',
    CommentColumnKey varchar(200) NOT NULL DEFAULT '',
    RequiredParms varchar(200) NOT NULL DEFAULT '',
    OptinCheck varchar(200) NOT NULL DEFAULT '',
    Connection varchar(50) NOT NULL DEFAULT 'LANSARALinkData',
    UtilityID varchar(10)
);

-- The parameters (the page's verbs) a report takes, in the order of its saved parameter string.
CREATE TABLE ReportParameter (
    ReportName varchar(50) NOT NULL REFERENCES ReportDefinition (ReportName),
    Parameter varchar(50) NOT NULL,
    Position int NOT NULL,
    PRIMARY KEY (ReportName, Parameter)
);

CREATE TABLE ReportColumnDefinition (
    ColumnName varchar(100) PRIMARY KEY,
    Description varchar(500) NOT NULL
);

-- Comments shown in a report's comment column, found by the value of its key column.
CREATE TABLE ReportComment (
    ReportName varchar(50) NOT NULL,
    CommentColumn varchar(100) NOT NULL,
    CommentKey varchar(100) NOT NULL,
    Comment varchar(1000) NOT NULL,
    PRIMARY KEY (ReportName, CommentColumn, CommentKey)
);

CREATE TABLE InteractiveReportLog (
    InteractiveReportLogID serial PRIMARY KEY,
    ReportName varchar(50) NOT NULL,
    SubmittedBy varchar(200),
    Submitted timestamp(3) NOT NULL DEFAULT localtimestamp
);

-- The selectors' lists (ListName is the page's verb); UtilityID NULL: a list item of every utility.
CREATE TABLE ReportSelectorList (
    ReportSelectorListID serial PRIMARY KEY,
    ListName varchar(20) NOT NULL,
    UtilityID varchar(10),
    Value varchar(50) NOT NULL,
    Text varchar(100) NOT NULL
);

-- One call to a VDN of a utility.
CREATE TABLE VDNCall (
    CallID serial PRIMARY KEY,
    UtilityID varchar(10) NOT NULL,
    CallStart timestamp(0) NOT NULL,
    Phone varchar(30) NOT NULL DEFAULT '',
    VDN int NOT NULL,
    Answered boolean NOT NULL DEFAULT true,
    TalkSeconds int NOT NULL DEFAULT 0
);
CREATE INDEX VDNCall_Utility ON VDNCall (UtilityID, CallStart);

CREATE FUNCTION GetReportDefinitions()
RETURNS TABLE (ReportName varchar, Description varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.ReportName, d.Description FROM ReportDefinition d ORDER BY d.ReportName
$$;

CREATE FUNCTION GetColumnDefinitions()
RETURNS TABLE (ColumnName varchar, Description varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.ColumnName, c.Description FROM ReportColumnDefinition c ORDER BY c.ColumnName
$$;

CREATE FUNCTION GetReportDefinition(ReportName varchar)
RETURNS TABLE (DisplayName varchar, Generator varchar, NextLevel varchar, MinRows int, CommentColumn varchar,
               CommentColumnKey varchar, RequiredParms varchar, OptinCheck varchar, Connection varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.DisplayName, d.Generator, d.NextLevel, d.MinRows, d.CommentColumn, d.CommentColumnKey,
           d.RequiredParms, d.OptinCheck, d.Connection
      FROM ReportDefinition d WHERE d.ReportName = $1
$$;

CREATE FUNCTION GetReportParameterList(ReportName varchar)
RETURNS TABLE (Parameter varchar)
LANGUAGE sql STABLE AS $$
    SELECT p.Parameter FROM ReportParameter p WHERE p.ReportName = $1 ORDER BY p.Position
$$;

-- The parts of the connection string of a connection.
CREATE FUNCTION GetConnectionString(Connection varchar)
RETURNS TABLE (Server varchar, Database varchar, UserId varchar, Password varchar, Timeout int,
               PersistSecurityInfo varchar)
LANGUAGE sql STABLE AS $$
    SELECT substring(c.ConnectionString FROM 'Data Source=([^;]*)')::varchar,
           substring(c.ConnectionString FROM 'Initial Catalog=([^;]*)')::varchar,
           substring(c.ConnectionString FROM 'User ID=([^;]*)')::varchar,
           substring(c.ConnectionString FROM 'Password=([^;]*)')::varchar,
           c.Timeout, c.PersistSecurityInfo
      FROM ReportConnection c WHERE c.Connection = $1
$$;

CREATE FUNCTION GetReportComments(ReportName varchar, CommentColumn varchar)
RETURNS TABLE (CommentKey varchar, Comment varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.CommentKey, c.Comment FROM ReportComment c WHERE c.ReportName = $1 AND c.CommentColumn = $2
$$;

CREATE FUNCTION AddInteractiveReportLogEntry(ReportName varchar, SubmittedBy varchar, OUT rowcount int)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO InteractiveReportLog (ReportName, SubmittedBy) VALUES ($1, $2);
    GET DIAGNOSTICS rowcount = ROW_COUNT;
END
$$;

-- The phones registered for outage texts (the OUTAGE and OUTAGESTATUS keywords) of a utility
-- ('0001': of every utility).
CREATE FUNCTION GetTextingPhoneNumbers(UtilityId varchar, Keyword varchar)
RETURNS TABLE (UtilityId varchar, Phone varchar)
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT r.UtilityID, trim(p.Phone)::varchar
      FROM OutageTextingRegistration r, unnest(string_to_array(r.PhoneList, ',')) p(Phone)
     WHERE ($1 = '0001' OR r.UtilityID = $1) AND upper($2) IN ('OUTAGE', 'OUTAGESTATUS') AND trim(p.Phone) <> ''
     ORDER BY 1, 2
$$;

-- The items (Value, Text) of a selector list seen from a utility ('0001' sees every utility's):
-- the utilities (UTILITYID, from the members), the texting keywords (KEYWORD, valued as Signup stores
-- them: digits as "*"), the report categories
-- (CATEGORY), the reports of a category ('' for all) (REPORTNAME), or a list of ReportSelectorList.
CREATE FUNCTION GetReportSelectorList(ListName varchar, UtilityID varchar = '0001', Category varchar = '')
RETURNS TABLE (Value varchar, Text varchar)
LANGUAGE sql STABLE AS $$
    SELECT i.Value, i.Text FROM (
        SELECT DISTINCT ON (m.UtilityId) m.UtilityId::varchar AS Value, (m.UtilityId || ' - ' || m.Name)::varchar AS Text
          FROM Members m
         WHERE upper($1) = 'UTILITYID' AND NOT m.isDealer AND ($2 = '0001' OR m.UtilityId = $2)
         ORDER BY m.UtilityId, m.MemberID) i
    UNION ALL
    SELECT DISTINCT regexp_replace(k.Keyword, '\d+', '*', 'g')::varchar, k.Keyword::varchar FROM TextingKeyword k
     WHERE upper($1) = 'KEYWORD' AND k.Active AND ($2 = '0001' OR k.UtilityId = $2)
    UNION ALL
    SELECT DISTINCT d.Category, d.Category FROM ReportDefinition d
     WHERE upper($1) = 'CATEGORY' AND ($2 = '0001' OR d.UtilityID IS NULL OR d.UtilityID = $2)
    UNION ALL
    SELECT d.ReportName, d.DisplayName FROM ReportDefinition d
     WHERE upper($1) = 'REPORTNAME' AND ($2 = '0001' OR d.UtilityID IS NULL OR d.UtilityID = $2)
       AND COALESCE($3, '') IN ('', d.Category)
    UNION ALL
    SELECT l.Value, l.Text FROM ReportSelectorList l
     WHERE l.ListName = upper($1) AND ($2 = '0001' OR l.UtilityID IS NULL OR l.UtilityID = $2)
    ORDER BY 2
$$;

-- Whether a call time passes an Include filter: Datepart names the parts it filters ("yy mm dm dw hh")
-- and Range lists their values as "years-months-days of month-days of week (Sunday 1)-hours".
CREATE FUNCTION VDNCallIncluded(CallStart timestamp, Datepart varchar, Range varchar) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT bool_and(position(p.part IN COALESCE($2, '')) = 0
                    OR p.value::text = ANY (string_to_array(split_part(COALESCE($3, ''), '-', p.n), ',')))
      FROM (VALUES ('yy', 1, extract(year FROM $1)::int), ('mm', 2, extract(month FROM $1)::int),
                   ('dm', 3, extract(day FROM $1)::int), ('dw', 4, extract(dow FROM $1)::int + 1),
                   ('hh', 5, extract(hour FROM $1)::int)) p(part, n, value)
$$;

-- The calls of a utility ('0001': of all) from StartTime up to EndTime that pass the Include filter,
-- to the VDNs of DispVDN ("5000-5099" or one VDN; '' for all).
CREATE FUNCTION VDNCallsSelected(UtilityID varchar, StartTime varchar, EndTime varchar, IncludeDatepart varchar,
                                 IncludeRange varchar, DispVDN varchar)
RETURNS SETOF VDNCall
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM VDNCall c
     WHERE ($1 = '0001' OR c.UtilityID = $1)
       AND c.CallStart >= $2::timestamp AND c.CallStart < $3::timestamp
       AND VDNCallIncluded(c.CallStart, $4, $5)
       AND (COALESCE($6, '') = '' OR c.VDN BETWEEN split_part($6, '-', 1)::int
                                               AND COALESCE(NULLIF(split_part($6, '-', 2), ''), split_part($6, '-', 1))::int)
$$;

-- Generator: the calls counted by interval ("interval": hh, dw, dm, mm, yy or ymdh); the page names
-- the Interval column after the interval.
CREATE FUNCTION CallCountsByInterval(UtilityID varchar, StartTime varchar, EndTime varchar, "interval" varchar = 'dw',
                                     IncludeDatepart varchar = '', IncludeRange varchar = '----', DispVDN varchar = '')
RETURNS TABLE ("Interval" varchar, "Calls" bigint, "Answered" bigint, "Abandoned" bigint, "Average Talk Seconds" int)
LANGUAGE sql STABLE AS $$
    SELECT k.Label, count(*), count(*) FILTER (WHERE k.Answered), count(*) FILTER (WHERE NOT k.Answered),
           COALESCE(round(avg(k.TalkSeconds) FILTER (WHERE k.Answered)), 0)::int
      FROM (SELECT c.Answered, c.TalkSeconds,
                   (CASE lower($4) WHEN 'hh' THEN extract(hour FROM c.CallStart)::text
                                   WHEN 'dw' THEN to_char(c.CallStart, 'FMDay')
                                   WHEN 'dm' THEN extract(day FROM c.CallStart)::text
                                   WHEN 'mm' THEN to_char(c.CallStart, 'FMMonth')
                                   WHEN 'yy' THEN extract(year FROM c.CallStart)::text
                                   ELSE to_char(c.CallStart, 'YYYY-MM-DD HH24:00') END)::varchar AS Label,
                   CASE lower($4) WHEN 'hh' THEN extract(hour FROM c.CallStart)
                                  WHEN 'dw' THEN extract(dow FROM c.CallStart)
                                  WHEN 'dm' THEN extract(day FROM c.CallStart)
                                  WHEN 'mm' THEN extract(month FROM c.CallStart)
                                  WHEN 'yy' THEN extract(year FROM c.CallStart)
                                  ELSE extract(epoch FROM date_trunc('hour', c.CallStart)) END AS SortKey
              FROM VDNCallsSelected($1, $2, $3, $5, $6, $7) c) k
     GROUP BY k.Label, k.SortKey
     ORDER BY k.SortKey
$$;

-- Generator: the calls one by one, of a phone containing SearchPhone ('' for all). "interval",
-- Keyword and DrillFrom serve the page (drill up, opt-in marking), which fills the Opted In column.
CREATE FUNCTION CallList(UtilityID varchar, StartTime varchar, EndTime varchar, "interval" varchar = NULL,
                         IncludeDatepart varchar = '', IncludeRange varchar = '----', DispVDN varchar = '',
                         Keyword varchar = '', SearchPhone varchar = '', DrillFrom varchar = '')
RETURNS TABLE ("Call Start / Call ID" varchar, "Phone" varchar, "VDN" int, "Answered" varchar, "Seconds Talked" int,
               "Opted In" varchar)
LANGUAGE sql STABLE AS $$
    SELECT (to_char(c.CallStart, 'YYYY-MM-DD HH24:MI') || ' / ' || c.CallID)::varchar, c.Phone, c.VDN,
           (CASE WHEN c.Answered THEN 'Yes' ELSE 'No' END)::varchar, c.TalkSeconds, ''::varchar
      FROM VDNCallsSelected($1, $2, $3, $5, $6, $7) c
     WHERE COALESCE($9, '') = '' OR c.Phone LIKE '%' || $9 || '%'
     ORDER BY c.CallStart, c.CallID
$$;

INSERT INTO ReportDefinition (ReportName, DisplayName, Category, Description, Generator, NextLevel, CommentColumn,
                              CommentColumnKey, RequiredParms, OptinCheck) VALUES
    ('CallsByInterval', 'Calls by Interval', 'Calls', 'Calls, answered and abandoned, counted by hour, day or month: click a row for its calls',
     'CallCountsByInterval', 'CallList', '', '', 'SINGLE YEAR', ''),
    ('CallList', 'Call List', 'Calls', 'The calls one by one, with the texting opt-in of the caller''s phone for a keyword',
     'CallList', '', 'Note', 'Phone', 'SINGLE YEAR;PHONE', 'Phone:Opted In'),
    ('OptInList', 'Texting Opt-ins', 'Texting', 'The phones opted in for texting under a keyword',
     'GetOptinList', '', '', '', 'KEYWORD', '');

INSERT INTO ReportParameter (ReportName, Parameter, Position) VALUES
    ('CallsByInterval', 'DATERANGE', 1), ('CallsByInterval', 'UTILITYID', 2), ('CallsByInterval', 'INTERVAL', 3),
    ('CallsByInterval', 'INCLUDE', 4), ('CallsByInterval', 'DISPVDN', 5),
    ('CallList', 'DATERANGE', 1), ('CallList', 'UTILITYID', 2), ('CallList', 'INTERVAL', 3), ('CallList', 'INCLUDE', 4),
    ('CallList', 'DISPVDN', 5), ('CallList', 'KEYWORD', 6), ('CallList', 'SEARCHPHONE', 7), ('CallList', 'DRILLFROM', 8),
    ('OptInList', 'UTILITYID', 1), ('OptInList', 'KEYWORD', 2), ('OptInList', 'SEARCHPHONE', 3);

INSERT INTO ReportColumnDefinition (ColumnName, Description) VALUES
    ('Calls', 'Calls that reached the VDNs'),
    ('Answered', 'Calls an agent answered'),
    ('Abandoned', 'Calls the caller hung up before an answer'),
    ('Average Talk Seconds', 'Mean talk time of the answered calls'),
    ('Call Start / Call ID', 'When the call began and its call ID'),
    ('Seconds Talked', 'Talk time of the call'),
    ('Opted In', 'Y when the phone is opted in for texting under the keyword (one per phone)'),
    ('Note', 'Notes kept about the caller''s phone');

INSERT INTO ReportSelectorList (ListName, UtilityID, Value, Text) VALUES
    ('CUSTOMERTYPE', NULL, 'R', 'Residential'), ('CUSTOMERTYPE', NULL, 'C', 'Commercial'),
    ('MONITORTYPE', NULL, 'BURG', 'Burglary'), ('MONITORTYPE', NULL, 'FIRE', 'Fire'), ('MONITORTYPE', NULL, 'MED', 'Medical'),
    ('DISPVDN', NULL, '5000-5099', '5000-5099 Outage lines'), ('DISPVDN', NULL, '5100-5199', '5100-5199 Billing lines');
