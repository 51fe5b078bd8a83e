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
create table PhysicalPersonTypeSet (
    Id bigserial primary key,
    Name text not null
);

create table ActivityTypeSet (
    Id bigserial primary key,
    Name text not null
);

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
    PhysicalPersonType_Id bigint references PhysicalPersonTypeSet (Id),
    ActivityType_Id bigint references ActivityTypeSet (Id),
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
-- Groupp is text (the code compares it with "3"); the given SQL compares it with a number, which T-SQL
-- does by converting the text to int.
create or replace function text_eq_int(a text, b integer) returns boolean
    language sql immutable as 'select a::integer = b';
create or replace function text_ne_int(a text, b integer) returns boolean
    language sql immutable as 'select a::integer <> b';
create operator = (leftarg = text, rightarg = integer, function = text_eq_int, negator = <>);
create operator <> (leftarg = text, rightarg = integer, function = text_ne_int, negator = =);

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
    StatusNote text,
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

-- The short name of an exam type, as the exam lists show it: "B (Безопасная эксплуатация)" is "B(БЭ)".
create or replace function fnTypeExamShortName(name text) returns text
    language sql immutable as $$select replace(replace(name, ' (Безопасная эксплуатация)', '(БЭ)'), ' (Эксплуатация машин)', '(ЭМ)')$$;

-- Passed as the code reads it: the hand-made result when there is one, else the automatic one. The last
-- exam's results follow its protocol date and ", ": the retake hints show the part before the first ", ".
create view vwExamineeView as
select e.Id, e.FirstName, e.Name, e.LastName, e.BirthDate, e.Number,
       c.FullName as ExamClientName, i.Name as InspectorateName,
       (select coalesce(to_char(last.ProtocolDate, 'DD.MM.YYYY'), '') || ', ' || string_agg(fnTypeExamShortName(t.Name) || ' - ' || case coalesce(ee.HandMadePassed, ee.Passed) when true then 'сдан' when false then 'не сдан' else 'не завершен' end,
                          ', ' order by t.Id)
        from ExamineeExamSet ee join TypeExamSet t on t.Id = ee.TypeExam_Id
        where ee.Examinee_Id = e.Id and ee.IsActive and ee.Exam_Id = last.Exam_Id) as LastExamSostString,
       e.IsActive, e.ExamClient_Id, e.Inspectorate_Id, e.Institution_Id, e.Institution_Guid
from ExamineeSet e
left join Exam_ExamClientSet c on c.Id = e.ExamClient_Id
left join InspectorateSet i on i.Id = e.Inspectorate_Id
left join lateral (
    select ee.Exam_Id, x.ProtocolDate from ExamineeExamSet ee join ExamSet x on x.Id = ee.Exam_Id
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

create view vwExamView as
select x.Id, x.ProtocolNumber, x.ProtocolDate, x.Status, x.ExamDate, x.ExamPlace,
       c.FullName as ExamClientName, i.Name as InspectorateName, x.InspectorFIO,
       (select count(distinct ee.ExamineePassword)::integer from ExamineeExamSet ee
        where ee.IsActive and (ee.Exam_Id = x.Id or (ee.InstitutionExam_Id = x.Institution_Id and ee.Institution_Guid = x.Institution_Guid))) as CountExamineeExam,
       x.IsActive, x.Inspectorate_Id, x.Inspector_Id, x.ExamClient_Id, x.Institution_Id, x.Institution_Guid
from ExamSet x
left join Exam_ExamClientSet c on c.Id = x.ExamClient_Id
left join InspectorateSet i on i.Id = x.Inspectorate_Id;

-- Reference lists of operations, blanks and payments.
create table OperationTypeSet (
    Id bigserial primary key,
    Name text not null
);

create table SpecialDocumentTypeSet (
    Id bigserial primary key,
    Name text not null
);

create table ActionTypeSet (
    Id bigserial primary key,
    Name text not null,
    SpecialDocumentType_Id bigint references SpecialDocumentTypeSet (Id)
);

create table PaymentGroupSet (
    Id bigserial primary key,
    Name text not null
);

create table PaidActionTypeSet (
    Id bigserial primary key,
    Name text,
    Price numeric(12, 2),
    KBK text,
    ActionType_Id bigint references ActionTypeSet (Id),
    PaymentGroup_Id bigint references PaymentGroupSet (Id),
    IsActive boolean not null default true
);

create table SubtypeSet (
    Id bigserial primary key,
    Name text not null,
    SpecialDocumentType_Id bigint references SpecialDocumentTypeSet (Id)
);

create table SpecialDocumentBlockSet (
    Id bigserial primary key,
    Serie text,
    Subtype_Id bigint references SubtypeSet (Id),
    SpecialDocumentType_Id bigint references SpecialDocumentTypeSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create table SpecialDocumentSet (
    Id bigserial primary key,
    Number bigint,
    SpecialDocumentBlock_Id bigint references SpecialDocumentBlockSet (Id)
);

-- Operations with persons; certificate operations (CommonCertificateOperation, CertificateIssueOperation)
-- are rows of it too.
create table OperationSet (
    Id bigserial primary key,
    OperationType_Id bigint references OperationTypeSet (Id),
    Person_Id bigint references PhysicalPersonSet (Id),
    OperationDate timestamp,
    Inspector_Id bigint references InspectorSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id),
    EndDate timestamp,
    AI boolean not null default false,
    AII boolean not null default false,
    AIII boolean not null default false,
    AIV boolean not null default false,
    B boolean not null default false,
    C boolean not null default false,
    D boolean not null default false,
    E boolean not null default false,
    F boolean not null default false,
    SpecialNotes text,
    ReasonIssued text,
    CertificateFinally text,
    IsNational boolean not null default false,
    Note text,
    EPGUStatement_Id bigint,
    PguId text,
    ExamProtocolDate timestamp,
    ExamProtocolNumber text,
    MedicalCertificateNumber text,
    MedicalCertificateIssued text,
    MedicalCertificateIssueDate timestamp
);

create table PaidActionSet (
    Id bigserial primary key,
    Price numeric(12, 2),
    PaidActionType_Id bigint not null references PaidActionTypeSet (Id),
    KBK text,
    PaidSum numeric(12, 2),
    Operation_Id bigint references OperationSet (Id),
    PaymentDate timestamp
);

create table OperationSpecialDocumentSet (
    Id bigserial primary key,
    SpecialDocumentType_Id bigint not null references SpecialDocumentTypeSet (Id),
    SpecialDocument_Id bigint references SpecialDocumentSet (Id),
    Operation_Id bigint references OperationSet (Id)
);

create table EducationDocumentSet (
    Id bigserial primary key,
    Type text,
    Number text,
    IssueDate timestamp,
    Issued text,
    PhysicalPerson_Id bigint references PhysicalPersonSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create table EducationDocumentCertificateIssueOperationSet (
    Id bigserial primary key,
    EducationDocument_Id bigint references EducationDocumentSet (Id),
    Operation_Id bigint references OperationSet (Id)
);

-- Certificate issues in force: the issues of a certificate (types 11, 13, 17, 19, 38) that have not expired.
create view vwActiveCertificateView as
select o.Id, p.Number, o.Person_Id, o.OperationType_Id, o.OperationDate, o.EndDate,
       o.AI, o.AII, o.AIII, o.AIV, o.B, o.C, o.D, o.E, o.F, o.Note, o.SpecialNotes
from OperationSet o
join PhysicalPersonSet p on p.Id = o.Person_Id
where o.OperationType_Id in (11, 13, 17, 19, 38) and (o.EndDate is null or o.EndDate >= current_date);

-- The register of certificates in force, with their categories ("AI,B,C") and the holder.
create view vwRegisterCertificate as
select o.Id,
       concat_ws(',', case when o.AI then 'AI' end, case when o.AII then 'AII' end, case when o.AIII then 'AIII' end,
                 case when o.AIV then 'AIV' end, case when o.B then 'B' end, case when o.C then 'C' end,
                 case when o.D then 'D' end, case when o.E then 'E' end, case when o.F then 'F' end) as Categories,
       concat_ws(' ', p.Surname, p.Firstname, p.Middlename) as Fullname, p.BirthDate,
       coalesce(o.Inspectorate_Id, p.Inspectorate_Id) as Inspectorate_Id
from OperationSet o
join PhysicalPersonSet p on p.Id = o.Person_Id
where o.OperationType_Id in (11, 13, 17, 19, 38) and (o.EndDate is null or o.EndDate >= current_date);

-- The operations of a period (start inclusive, end exclusive), of one inspectorate and one inspector when
-- they are given; the ids come as text so that an untyped null argument resolves.
create or replace function fnReportOperationGetOperationSub(inspectorateId text, startDate timestamp, endDate timestamp, inspectorId text)
    returns table (Id bigint, OperationType_Id bigint, EPGUStatement_Id bigint, OperationDate timestamp,
                   Person_Id bigint, Inspectorate_Id bigint, Inspector_Id bigint)
    language sql stable as $$
    select o.Id, o.OperationType_Id, o.EPGUStatement_Id, o.OperationDate, o.Person_Id, o.Inspectorate_Id, o.Inspector_Id
    from OperationSet o
    where o.OperationDate >= $2 and o.OperationDate < $3
      and (inspectorateId is null or o.Inspectorate_Id = inspectorateId::bigint)
      and (inspectorId is null or o.Inspector_Id = inspectorId::bigint)
$$;

-- Statements for a certificate from the public services portal.
create table EPGUCertificateIssueStatementSet (
    Id bigserial primary key,
    PguId text,
    CustomClaimNumber text,
    StatementDate timestamp,
    IssueReason text,
    PhysicalSurname text,
    PhysicalFirstname text,
    PhysicalMiddlename text,
    PhysicalBirthDate timestamp,
    EducationInstitushionId bigint references Exam_ExamClientSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create table EPGUEducationDocumentSet (
    Id bigserial primary key,
    Type text,
    Serie text,
    Number text,
    IssueDate timestamp,
    Issued text,
    Qualification text,
    Categories text,
    EPGUCertificateIssueStatement_Id bigint references EPGUCertificateIssueStatementSet (Id)
);

create table EPGUServiceTypeSet (
    Id bigserial primary key,
    Name text,
    ServiceCode text,
    ServiceGroup integer not null,
    RegionCode integer not null
);

create table EPGUStatementStatusSet (
    Id bigserial primary key,
    Object_Id text,
    StatusCode integer not null,
    StatusChangeDate timestamp not null,
    Note text,
    Inspector bigint references InspectorSet (Id)
);

-- Statements not yet taken into an active exam row; EducationInstitushionId is the exam client.
create view vwEPGUCertificateIssueStatementView as
select s.Id, s.PhysicalSurname, s.PhysicalFirstname, s.PhysicalMiddlename, s.PhysicalBirthDate,
       s.CustomClaimNumber, s.StatementDate, s.PguId, s.EducationInstitushionId
from EPGUCertificateIssueStatementSet s
where not exists (select 1 from ExamineeExamSet ee where ee.PguId = s.PguId and ee.IsActive);

-- Charges and payments of the state payments system GIS GMP; BillSupplierBillID is the id it gave a charge.
create table GISGMPChargeSet (
    Id bigserial primary key,
    SrvCode text,
    BillSupplierBillID text,
    BillBillDate timestamp,
    BillBillFor text,
    BillTotalAmount numeric(12, 2),
    BillVersion text,
    BillSupplierOrgInfoINN text,
    BillSupplierOrgInfoKPP text,
    BillSupplierOrgInfoName text,
    BillSupplierOrgInfoOGRN text,
    BillSupplierOrgInfoAccountBankBIK text,
    BillSupplierOrgInfoAccountBankName text,
    BillSupplierOrgInfoAccountAccount text,
    BillSupplierOrgInfoCorrespondentAccountBank text,
    BudgetIndexPaymentType text,
    BudgetIndexPurpose text,
    BudgetIndexStatus text,
    BudgetIndexTaxDocDate text,
    BudgetIndexTaxDocNumber text,
    BudgetIndexTaxPeriod text,
    ChangeStatus text,
    OKATO text,
    TreasureBranch text,
    UnifiedPayerIdentifier text,
    IsSended boolean not null default false,
    PguId text,
    Operation_Id bigint references OperationSet (Id),
    Person_Id bigint references PhysicalPersonSet (Id),
    Inspectorate_Id bigint references InspectorateSet (Id)
);

create view vwGISGMPChargeView as
select c.Id, c.BillSupplierBillID, c.BillBillDate, c.BillBillFor, c.BillTotalAmount, c.IsSended, c.PguId, c.Person_Id, c.Inspectorate_Id
from GISGMPChargeSet c;

create table GISGMPPaymentSet (
    Id bigserial primary key,
    PguId text,
    Person_Id bigint references PhysicalPersonSet (Id),
    Amount numeric(12, 2),
    PaymentDate timestamp
);

-- The examinees of protocols: the active exam rows of one examinee under one password in one protocol
-- (local by Exam_Id, or imported by InstitutionExam_Id and Institution_Guid).
create view vwExamineeExamView as
select min(ee.Id) as Id,
       e.FirstName as ExamineeFirstName, e.Name as ExamineeName, e.LastName as ExamineeLastName, e.BirthDate as ExamineeBirthDate,
       ee.ExamineePassword,
       string_agg(fnTypeExamShortName(t.Name), ', ' order by t.Id) as TypeExamNamesString,
       string_agg(fnTypeExamShortName(t.Name) || ' - '
                  || case coalesce(ee.HandMadePassed, ee.Passed) when true then 'Сдан' when false then 'Не сдан' else 'Не сдавал' end,
                  ', ' order by t.Id) as PassedString,
       string_agg(t.Name, ', ' order by t.Id) filter (where ee.Allowed) as Allowed,
       string_agg(t.Name, ', ' order by t.Id) filter (where not ee.Allowed) as NotAllowed,
       string_agg(t.Name, ', ' order by t.Id) as TypeExamNames,
       string_agg(t.Name, ', ' order by t.Id) filter (where not coalesce(ee.HandMadePassed, ee.Passed)) as NotPassed,
       string_agg(ee.Id::text, ',' order by ee.Id) as ExamineeExamIds,
       string_agg(ee.Institution_Id::text, ',' order by ee.Id) as InstitutionExamineeExamIds,
       (select string_agg(concat_ws(', ', nullif(d.Issued, ''), nullif(d.Qualification, '')), ', ' order by d.Id)
        from ExamineeEducationDocumentSet d where d.Examinee_Id = e.Id and d.IsActive) as ExamineeEducationDocuments,
       e.IdentityDocumentNumber as ExamineeIdentityDocumentNumber, e.IdentityDocumentType_Id as ExamineeIdentityDocumentTypeId,
       e.MedicalCertificateNumber, e.MedicalCertificateIssued, e.MedicalCertificateIssueDate,
       max(ee.PguId) as PguId,
       (select s.StatusCode from EPGUStatementStatusSet s where s.Object_Id = max(ee.PguId)
        order by s.StatusChangeDate desc, s.Id desc limit 1) as StatusCode,
       max(ee.EPGU_Id) as EPGU_Id, max(ee.Operation_Id) as Operation_Id,
       (select o.Person_Id from OperationSet o where o.Id = max(ee.Operation_Id)) as Person_Id,
       ee.Exam_Id, ee.Examinee_Id, max(x.Inspectorate_Id) as Inspectorate_Id,
       ee.InstitutionExam_Id, ee.InstitutionExaminee_Id, ee.Institution_Guid
from ExamineeExamSet ee
join TypeExamSet t on t.Id = ee.TypeExam_Id
left join ExamineeSet e on e.Id = ee.Examinee_Id
    or (ee.Examinee_Id is null and e.Institution_Id = ee.InstitutionExaminee_Id and e.Institution_Guid = ee.Institution_Guid)
left join ExamSet x on x.Id = ee.Exam_Id
    or (ee.Exam_Id is null and x.Institution_Id = ee.InstitutionExam_Id and x.Institution_Guid = ee.Institution_Guid)
where ee.IsActive
group by e.Id, ee.Exam_Id, ee.Examinee_Id, ee.InstitutionExam_Id, ee.InstitutionExaminee_Id, ee.Institution_Guid, ee.ExamineePassword;

-- The version of the exchange format with the institutions' exam program; a file is taken in only when
-- it was written with the same version. DbVersionSet holds the installation's id and version.
create table DbVersionSet (
    Guid uuid primary key,
    Version integer not null
);

create view vwExamSyncVersion as
select max(Version) as SyncVersion from DbVersionSet;

-- === sync ===
-- What the sync classes' SQL (SyncFile, SyncFileManager, Sync/SyncMethods) reads beyond the model's
-- tables and views (DbVersionSet and vwExamSyncVersion are the model's).

-- rowversion: one counter for the database (@@DBTS); the rows of the tables sent to the sync web
-- service take its next value whenever they are written.
create sequence RowVersionSequence;

create or replace function stamp_rowversion() returns trigger
    language plpgsql as $$
begin
    new.RowVersion := nextval('RowVersionSequence');
    return new;
end $$;

alter table ExamSet add column RowVersion bigint;
alter table ExamineeSet add column RowVersion bigint;
alter table ExamineeExamSet add column RowVersion bigint;
create trigger ExamSet_RowVersion before insert or update on ExamSet for each row execute function stamp_rowversion();
create trigger ExamineeSet_RowVersion before insert or update on ExamineeSet for each row execute function stamp_rowversion();
create trigger ExamineeExamSet_RowVersion before insert or update on ExamineeExamSet for each row execute function stamp_rowversion();

-- MIN_ACTIVE_ROWVERSION(): the lowest rowversion not yet committed. The counter is not transactional,
-- so this is the next value (@@DBTS + 1), which SQL Server gives when no write is in progress.
create or replace function min_active_rowversion() returns bigint
    language sql volatile as
    'select case when is_called then last_value + 1 else last_value end from RowVersionSequence';


-- === people: exam clients, users, examinees ===
-- Groups of examinees of an exam client (the inspection's group is "ГОСТЕХНАДЗОР").
create table Exam_GroupSet (
    Id bigserial primary key,
    Name text not null,
    ExamClient_Id bigint not null references Exam_ExamClientSet (Id)
);
alter table ExamineeSet add foreign key (Group_Id) references Exam_GroupSet (Id);

-- Values typed into editors, remembered for auto-completion per kind, per inspector or for everyone (null).
create table AutoCompleteSet (
    Id bigserial primary key,
    Inspector_Id bigint references InspectorSet (Id),
    Type integer not null,
    Value text not null
);

-- === entries: examinee exam entries ===
-- The protocol a statement's examinee passed the exams in, as "Обновить дату и номер протокола" writes it
-- into the statements (ExamineeExamDAO.UpdateOperationAndPguByIds), like ExamProtocolDate/Number of an operation.
alter table EPGUCertificateIssueStatementSet add column if not exists ExamProtocolDate timestamp;
alter table EPGUCertificateIssueStatementSet add column if not exists ExamProtocolNumber text;

-- === certs ===
-- The bank directory: a bank by its BIK with its correspondent account (for a department of the Federal
-- Treasury, the single treasury account).
create table BankSet (
    Id bigserial primary key,
    BIK text not null,
    Name text,
    CorrespondentAccount text
);

-- Administrative violations of persons recorded by the inspectorates.
create table AdministrativeViolationSet (
    Id bigserial primary key,
    Surname text,
    Firstname text,
    Middlename text,
    BirthDate timestamp,
    ViolationDate timestamp,
    Article text,
    Note text,
    Inspectorate_Id bigint references InspectorateSet (Id)
);
