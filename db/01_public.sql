-- Public web site: divisions and their news, newsletters, events, job openings and the home
-- page's landing list.

CREATE TABLE Divisions (
    DivisionID serial PRIMARY KEY,
    DivisionNameShort varchar(50) NOT NULL,
    DivisionNameFull varchar(100) NOT NULL,
    MemberOnly boolean NOT NULL DEFAULT false
);

CREATE TABLE News (
    NewsID serial PRIMARY KEY,
    DivisionID int NOT NULL REFERENCES Divisions (DivisionID),
    DateCreated timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
    HeadLine varchar(200) NOT NULL,
    Story text NOT NULL DEFAULT '',
    Image1 varchar(200) NOT NULL DEFAULT '',
    MemberOnly boolean NOT NULL DEFAULT false
);

CREATE TABLE Newsletters (
    NewsletterID serial PRIMARY KEY,
    Title varchar(200) NOT NULL,
    Link varchar(500) NOT NULL,
    Type varchar(50) NOT NULL,
    NewsDate timestamp NOT NULL
);

CREATE TABLE EventType (
    EventTypeID serial PRIMARY KEY,
    EventTypeName varchar(100) NOT NULL
);

CREATE TABLE Event (
    EventID serial PRIMARY KEY,
    EventTypeID int NOT NULL REFERENCES EventType (EventTypeID),
    EventName varchar(200) NOT NULL,
    EventDescription text NOT NULL DEFAULT '',
    EventLocation varchar(200) NOT NULL DEFAULT '',
    EventStartTime timestamp NOT NULL,
    EventEndTime timestamp NOT NULL,
    AllDay boolean NOT NULL DEFAULT false,
    EventLink varchar(500) NOT NULL DEFAULT '',
    EventLinkText varchar(200) NOT NULL DEFAULT ''
);

-- Every event, soonest first, for the events page's calendar.
CREATE FUNCTION GetEvents()
RETURNS TABLE (EventId int, EventName varchar, EventDescription text, EventLocation varchar,
               EventStartTime timestamp, EventEndTime timestamp, AllDay boolean)
LANGUAGE sql AS $$
    SELECT e.EventID, e.EventName, e.EventDescription, e.EventLocation, e.EventStartTime, e.EventEndTime, e.AllDay
    FROM Event e ORDER BY e.EventStartTime
$$;

CREATE TABLE EmploymentOpp (
    EmploymentID serial PRIMARY KEY,
    Date timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
    Link varchar(500) NOT NULL DEFAULT '',
    Title varchar(200) NOT NULL,
    Location varchar(100) NOT NULL,
    SortOrder int NOT NULL DEFAULT 0,
    OfferType varchar(50) NOT NULL,
    Info text NOT NULL DEFAULT '',
    StartTime timestamp,
    EndTime timestamp
);

CREATE TABLE LandingPage (
    LandingPageID serial PRIMARY KEY,
    LandingPageName varchar(100) NOT NULL,
    StartTime timestamp,
    EndTime timestamp
);
