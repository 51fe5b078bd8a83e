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
