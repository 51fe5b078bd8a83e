-- Schema of the exam module (PostgreSQL 15). It stands in for the original SQL Server database:
-- one table <Entity>Set per entity, columns named as the entity's properties, foreign keys <Navigation>_Id,
-- views vw<Name>; identifiers are unquoted so the given mixed-case SQL matches.

-- T-SQL forms that the given SQL uses.
create or replace function isnull(value anyelement, replacement anyelement) returns anyelement
    language sql immutable as 'select coalesce(value, replacement)';

create or replace function bool_eq_int(a boolean, b integer) returns boolean
    language sql immutable as 'select a = (b <> 0)';
create or replace function bool_ne_int(a boolean, b integer) returns boolean
    language sql immutable as 'select a <> (b <> 0)';
create operator = (leftarg = boolean, rightarg = integer, function = bool_eq_int, negator = <>);
create operator <> (leftarg = boolean, rightarg = integer, function = bool_ne_int, negator = =);

create table InspectorateSet (
    Id bigserial primary key,
    Code integer not null,
    Name text not null,
    LongPrintName text,
    ShortPrintName text,
    BossName text,
    InitialBossName text,
    INN text,
    KPP text,
    OGRN text
);

create table InspectorSet (
    Id bigserial primary key,
    FullName text not null,
    InitialsName text,
    Post text,
    Inspectorate_Id bigint not null references InspectorateSet (Id),
    Rights text
);

create table EducationalInstitutionTypeSet (
    Id bigserial primary key,
    Name text not null
);

create table EducationalInstitutionSet (
    Id bigserial primary key,
    Name text,
    Inspectorate_Id bigint not null references InspectorateSet (Id),
    EducationalInstitutionType_Id bigint references EducationalInstitutionTypeSet (Id)
);

-- === domain model ===
-- Reference lists of the person register.
create table CountrySet (
    Id bigserial primary key,
    Name text not null
);

create table RegionSet (
    Id bigserial primary key,
    Name text not null
);

create table IdentityDocumentTypeSet (
    Id bigserial primary key,
    Name text not null,
    Code text
);

create table EducationDocumentTypeSet (
    Id bigserial primary key,
    Name text not null
);

create table OkatoSet (
    Id bigserial primary key,
    Code text not null,
    Name text,
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create table OptionSet (
    Id bigserial primary key,
    Inspectorate_Id bigint references InspectorateSet (Id),
    Code bigint not null,
    ValueData text
);

create table RegionOptionSet (
    Id bigserial primary key,
    Name text,
    ValueData text
);

-- Person register.
create table AddressSet (
    Id bigserial primary key,
    ZipCode text,
    RegionName text,
    Region_Id bigint references RegionSet (Id),
    RegionDistrict text,
    City text,
    CityDistrict text,
    RuralSettlement text,
    Village text,
    Street text,
    HouseNumber text,
    Building text,
    ApartmentNumber text
);

create table PhysicalPersonSet (
    Id bigserial primary key,
    Surname text,
    Firstname text,
    Middlename text,
    Name text,
    BirthDate timestamp,
    Birthplace text,
    Sex boolean,
    Number bigint,
    Version integer not null default 1,
    IsActive boolean not null default true,
    HasNoGostax boolean not null default false,
    PhysicalPersonType_Id bigint,
    ActivityType_Id bigint,
    Citizenship_Id bigint references CountrySet (Id),
    IdentityDocumentType_Id bigint references IdentityDocumentTypeSet (Id),
    IdentityDocumentNumber text,
    IdentityDocumentIssued text,
    IdentityDocumentIssueDate timestamp,
    EmpoweredIdentityDocumentType_Id bigint references IdentityDocumentTypeSet (Id),
    Address_Id bigint references AddressSet (Id),
    Inspectorate_Id bigint not null references InspectorateSet (Id),
    CreatedInspectorate_Id bigint references InspectorateSet (Id)
);

-- Licence withdrawals reported by the traffic police.
create table GibddDeprivationSet (
    Id bigserial primary key,
    Surname text,
    Firstname text,
    Middlename text,
    BirthDate timestamp,
    DeprivationDate timestamp,
    DeprivationEndDate timestamp
);

-- Exam clients (schools, inspections) and their users.
create table Exam_ExamClientSet (
    Id bigserial primary key,
    Name text not null,
    FullName text,
    Address text,
    Password text,
    BeginDate timestamp not null,
    EndDate timestamp,
    UsersCount integer not null default 0,
    IsActive boolean not null default true,
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create table Exam_RoleSet (
    Id bigserial primary key,
    Name text not null,
    ExamClient_Id bigint references Exam_ExamClientSet (Id),
    BeginDate timestamp
);

create table Exam_UserSet (
    Id bigserial primary key,
    Login text,
    ExamClient_Id bigint references Exam_ExamClientSet (Id),
    Role_Id bigint references Exam_RoleSet (Id),
    IsActive boolean not null default true
);

-- Examinees.
create table ExamineeSet (
    Id bigserial primary key,
    FirstName text,
    Name text,
    LastName text,
    BirthDate timestamp,
    BirthPlace text,
    RegistrationAddress text,
    PhoneNumber text,
    Email text,
    Number bigint,
    Login text,
    Password text,
    Group_Id bigint,
    Blocked boolean not null default false,
    IsActive boolean not null default true,
    IdentityDocumentType_Id bigint references IdentityDocumentTypeSet (Id),
    IdentityDocumentNumber text,
    IdentityDocumentIssued text,
    IdentityDocumentIssueDate timestamp,
    EducationDocumentType_Id bigint references EducationDocumentTypeSet (Id),
    EducationDocumentTypeName text,
    EducationDocumentSerie text,
    EducationDocumentNumber text,
    EducationDate timestamp,
    EducationDocumentQualification text,
    EducationDocumentCategories text,
    Institution text,
    EducationalInstitution_Id bigint references EducationalInstitutionSet (Id),
    Profession text,
    MedicalCertificateNumber text,
    MedicalCertificateIssued text,
    MedicalCertificateIssueDate timestamp,
    MedicalAttest text,
    DriverLicenseSerie text,
    DriverLicenseNumber text,
    DriverLicenseIssued text,
    DriverLicenseIssueDate timestamp,
    CertificateSerie text,
    CertificateNumber text,
    CertificateIssued text,
    CertificateIssueDate timestamp,
    CertificateCategory text,
    ExamClient_Id bigint references Exam_ExamClientSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id),
    Inspection_Id bigint,
    Institution_Id bigint,
    Institution_Guid uuid
);

create table ExamineeEducationDocumentSet (
    Id bigserial primary key,
    Type text,
    Serie text,
    Number text,
    IssueDate timestamp,
    Issued text,
    Qualification text,
    Categories text,
    IsActive boolean not null default true,
    Examinee_Id bigint references ExamineeSet (Id),
    Institution_Id bigint,
    Institution_Guid uuid,
    InstitutionExaminee_Id bigint
);

-- Exam types, protocols and the examinees' exams in them.
create table TypeExamSet (
    Id bigserial primary key,
    Name text not null,
    Groupp text
);

create table ExamSet (
    Id bigserial primary key,
    ProtocolDate timestamp,
    ProtocolNumber text,
    InspectorateName text,
    InspectorFIO text,
    InspectorPost text,
    IsActive boolean not null default true,
    ExamDate timestamp,
    ExamPlace text,
    InstitutionName text,
    Status text,
    Inspectorate_Id bigint references InspectorateSet (Id),
    Inspector_Id bigint references InspectorSet (Id),
    ExamClient_Id bigint references Exam_ExamClientSet (Id),
    User_Id bigint,
    ExamStarter_Id bigint,
    StartedByClient boolean,
    Inspection_Id bigint,
    Institution_Id bigint,
    Institution_Guid uuid
);

create table ExamineeExamSet (
    Id bigserial primary key,
    Examinee_Id bigint references ExamineeSet (Id),
    Exam_Id bigint references ExamSet (Id),
    TypeExam_Id bigint references TypeExamSet (Id),
    Category text,
    IsActive boolean not null default true,
    ExamineePassword text,
    PasswordForExam text,
    StartDate timestamp,
    EndDate timestamp,
    CurrentNumber integer,
    TicketNumber integer,
    Questions text,
    Answers text,
    RightAnswers text,
    TextQuestions text,
    TextAnswers text,
    Resale text,
    PracticeResale text,
    Passed boolean,
    HandMadePassed boolean,
    IsNotEnded boolean,
    HasStarted boolean,
    MarkedForSpending boolean,
    Allowed boolean,
    AllowedNote text,
    ChargeNote text,
    PguId text,
    EPGU_Id bigint,
    Operation_Id bigint,
    OperationExam_Id bigint,
    Inspection_Id bigint,
    InspectionExam_Id bigint,
    InspectionExaminee_Id bigint,
    Institution_Id bigint,
    Institution_Guid uuid,
    InstitutionExam_Id bigint,
    InstitutionExaminee_Id bigint
);

-- Passed as the code reads it: the hand-made result when there is one, else the automatic one.
create view vwExamineeView as
select e.Id, e.FirstName, e.Name, e.LastName, e.BirthDate, e.Number,
       c.FullName as ExamClientName, i.Name as InspectorateName,
       (select string_agg(replace(replace(t.Name, ' (Безопасная эксплуатация)', '(БЭ)'), ' (Эксплуатация машин)', '(ЭМ)')
                          || ' - ' || case coalesce(ee.HandMadePassed, ee.Passed) when true then 'сдан' when false then 'не сдан' else 'не завершен' end,
                          ', ' order by t.Id)
        from ExamineeExamSet ee join TypeExamSet t on t.Id = ee.TypeExam_Id
        where ee.Examinee_Id = e.Id and ee.IsActive and ee.Exam_Id = last.Exam_Id) as LastExamSostString,
       e.IsActive, e.ExamClient_Id, e.Inspectorate_Id, e.Institution_Id, e.Institution_Guid
from ExamineeSet e
left join Exam_ExamClientSet c on c.Id = e.ExamClient_Id
left join InspectorateSet i on i.Id = e.Inspectorate_Id
left join lateral (
    select ee.Exam_Id from ExamineeExamSet ee join ExamSet x on x.Id = ee.Exam_Id
    where ee.Examinee_Id = e.Id and ee.IsActive
    order by x.ProtocolDate desc nulls last, x.Id desc limit 1) last on true;

create view vwExam_UserView as
select u.Id, u.Login, c.FullName as ExamClientName, r.Name as RoleName, u.IsActive, u.ExamClient_Id
from Exam_UserSet u
left join Exam_ExamClientSet c on c.Id = u.ExamClient_Id
left join Exam_RoleSet r on r.Id = u.Role_Id;

-- Person cards; a withdrawal reported for the same name and birth date marks the person.
create view vwPersonView as
select p.Id, p.Surname, p.Firstname as Name, p.Middlename, p.BirthDate, p.Number, i.Code as InspectorateCode,
       exists (select 1 from GibddDeprivationSet g
               where upper(g.Surname) = upper(p.Surname) and upper(g.Firstname) = upper(p.Firstname)
                 and upper(coalesce(g.Middlename, '')) = upper(coalesce(p.Middlename, '')) and g.BirthDate = p.BirthDate) as IsDeprivation,
       true as IsPhysical, p.Inspectorate_Id
from PhysicalPersonSet p
left join InspectorateSet i on i.Id = p.Inspectorate_Id
where p.IsActive;

-- All person cards with the full name, for the search by name and birth date.
create view vwPersonCommon as
select p.Id, concat_ws(' ', p.Surname, p.Firstname, p.Middlename) as Name, p.BirthDate, p.Inspectorate_Id
from PhysicalPersonSet p
where p.IsActive;
