-- Member area pages: FAQs, metric reports, RTF information pages and the utilities' communications.

-- FAQ sections (SortOrder orders them) and their questions.
CREATE TABLE FaqType (
    FaqTypeID serial PRIMARY KEY,
    FAQTypeName varchar(100) NOT NULL,
    FaqTypeDescription varchar(500),
    SortOrder int NOT NULL DEFAULT 0
);

CREATE TABLE FAQ (
    FAQID serial PRIMARY KEY,
    FAQTypeID int NOT NULL REFERENCES FaqType (FaqTypeID),
    FAQuestion varchar(500) NOT NULL,
    FAQAnswer text,
    FAQCreatedDate timestamp(3) NOT NULL DEFAULT localtimestamp,
    Del_Flag boolean NOT NULL DEFAULT false
);

-- Monthly metric reports of a cooperative (Members.COOP_ID); ReportStrongName is the file's path.
CREATE TABLE MetricReports (
    ReportID serial PRIMARY KEY,
    Coop_ID int NOT NULL,
    ReportMonth int NOT NULL,
    ReportYear int NOT NULL,
    ReportStrongName varchar(300) NOT NULL,
    CreatedDate timestamp(3) NOT NULL DEFAULT localtimestamp,
    Del_Flag boolean NOT NULL DEFAULT false
);

-- A utility's information pages: RTF text per site-map node, in page and sub-page order.
CREATE TABLE RtfInfo (
    RtfInfoId serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    NodeKey varchar(50) NOT NULL,
    TabText varchar(100),
    RtfText text,
    RtfPage int NOT NULL DEFAULT 0,
    SubPage int NOT NULL DEFAULT 0,
    PlainText text,
    LastChangeDate timestamp(3) NOT NULL DEFAULT localtimestamp,
    LastChangeUserName varchar(50),
    UpdateId int,
    DataSyncSourceSiteId int,
    msrepl_tran_version uuid NOT NULL DEFAULT gen_random_uuid()
);

-- Messages and outages (Type MESSAGE or OUTAGE) posted for a utility.
CREATE TABLE Communications (
    CommunicationId serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    Type varchar(10) NOT NULL,
    Posted timestamp(0) NOT NULL DEFAULT localtimestamp,
    Subject varchar(200) NOT NULL,
    Message text
);

CREATE FUNCTION GetCommunicationsByType(UtilityId varchar, Type varchar)
RETURNS TABLE (Posted timestamp(0), Subject varchar, Message text) LANGUAGE sql AS $$
    SELECT c.Posted, c.Subject, c.Message FROM Communications c
    WHERE c.UtilityId = GetCommunicationsByType.UtilityId AND c.Type = GetCommunicationsByType.Type
    ORDER BY c.Posted DESC, c.CommunicationId DESC
$$;
