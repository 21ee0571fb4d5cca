-- Call reports (CRCLink): the call summaries, the outbound callback schedule and its rules, the
-- outage calls, the consumers' extra columns and the utilities' year-to-date metrics.

-- The consumer columns a utility fills as it likes (for 1883: address, city, zip, sub).
ALTER TABLE Consumer ADD C01 varchar(100), ADD C02 varchar(100), ADD C03 varchar(100), ADD C04 varchar(100);

-- One inbound call to a utility (CoopID) from Ani to Dnis.
CREATE TABLE CoopCallSummary (
    CoopCallSummaryID serial PRIMARY KEY,
    CoopID varchar(10) NOT NULL,
    Ani varchar(20),
    Dnis varchar(20),
    CallStartTime timestamp(3) NOT NULL,
    TalkTime int NOT NULL DEFAULT 0
);

-- One outbound call of a utility's mailbox; Data holds the account from position 26, Status 4 is
-- completed, Result the call's result code.
CREATE TABLE OutCallSchedule (
    OutCallScheduleID serial PRIMARY KEY,
    Mailbox varchar(10) NOT NULL,
    Memo varchar(200),
    Data varchar(100),
    Status int NOT NULL DEFAULT 0,
    Result int NOT NULL DEFAULT 0,
    StartDateTime timestamp(3) NOT NULL,
    UserDateTime timestamp(3) NOT NULL
);

-- The callback messages of a utility.
CREATE TABLE CallbackRule (
    CallbackRuleID serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    Message varchar(200) NOT NULL
);

-- One outage call of a consumer: LocalCallTime in the consumer's time, OnTime when power came back,
-- Source 'CB...' for callback requests.
CREATE TABLE OutageCall (
    OutageCallID serial PRIMARY KEY,
    UtilityId varchar(10) NOT NULL,
    ConsumerID uuid,
    ConsumerName varchar(100),
    Account varchar(50),
    Phone varchar(30),
    LocalCallTime timestamp(3) NOT NULL,
    OnTime timestamp(3) NOT NULL,
    Source varchar(10) NOT NULL,
    ServiceRepUserName varchar(50)
);

CREATE VIEW OutageCallView AS
SELECT OutageCallID, UtilityId, ConsumerID, ConsumerName, Account, Phone, LocalCallTime, OnTime, Source, ServiceRepUserName
  FROM OutageCall;

-- A utility's metrics by month ('01'..'12', and 'YTD' for the year's total).
CREATE TABLE UtilityMetricsYTD (
    UtilityID varchar(10) NOT NULL,
    Year int NOT NULL,
    Month varchar(3) NOT NULL,
    Received int, CsrAnswered int, IvrAnswered int, AustinToDunlap int, DunlapToAustin int, Overflow int,
    Greeting int, Incomplete int, AvgInitialDispatch numeric(9,2), InitialDispatchNumber int,
    AvgAnswerSpeed numeric(9,2), ANIMatch int, AnsweredCalls int, DispatchAnswered int,
    DispatchAvgAnswerSpeed numeric(9,2), DispatchReceived int, CSRAvgAnswerSpeed numeric(9,2),
    PRIMARY KEY (UtilityID, Year, Month)
);

-- The center's average answer speeds by month, for linemen and members.
CREATE TABLE AvgAnswerSpeed (
    Year int NOT NULL,
    Month varchar(3) NOT NULL,
    Lineman numeric(9,2),
    Member numeric(9,2),
    PRIMARY KEY (Year, Month)
);
