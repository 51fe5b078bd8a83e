-- Reference data of the exam module: the inspectorates and inspectors the settings name, and the
-- reference lists the screens pick from.

insert into InspectorateSet (Id, Code, Name, LongPrintName, ShortPrintName, BossName, InitialBossName, INN, KPP, OGRN) values
    (1, 0, 'Главная инспекция', 'Главная государственная инспекция гостехнадзора', 'Главная инспекция', 'Иванов Иван Иванович', 'И.И. Иванов', '5000000001', '500001001', '1025000000001'),
    (2, 1, 'Инспекция г. Подольска', 'Государственная инспекция гостехнадзора г. Подольска', 'Инспекция г. Подольска', 'Петров Пётр Петрович', 'П.П. Петров', '5036000002', '503601001', '1025003000002');

insert into InspectorSet (Id, FullName, InitialsName, Post, Inspectorate_Id, Rights) values
    (1, 'Сидоров Сидор Сидорович', 'С.С. Сидоров', 'Главный инспектор', 1, 'IN,UP'),
    (2, 'Кузнецов Алексей Николаевич', 'А.Н. Кузнецов', 'Инспектор', 2, 'IN,UP');

insert into EducationalInstitutionTypeSet (Id, Name) values
    (1, 'Общеобразовательная школа'),
    (2, 'Профессиональное училище'),
    (3, 'Колледж, техникум'),
    (4, 'Высшее учебное заведение'),
    (5, 'Учебный центр');

insert into EducationalInstitutionSet (Name, Inspectorate_Id, EducationalInstitutionType_Id) values
    ('ГБПОУ МО «Подольский колледж»', 2, 3);

-- === domain model ===
insert into CountrySet (Id, Name) values
    (643, 'Россия'),
    (112, 'Беларусь'),
    (398, 'Казахстан'),
    (417, 'Киргизия'),
    (804, 'Украина'),
    (860, 'Узбекистан');

-- Id is the region code.
insert into RegionSet (Id, Name) values
    (33, 'Владимирская область'),
    (40, 'Калужская область'),
    (50, 'Московская область'),
    (62, 'Рязанская область'),
    (69, 'Тверская область'),
    (71, 'Тульская область'),
    (77, 'Москва');

-- Code is the document type code of the outside registers (GIS GMP).
insert into IdentityDocumentTypeSet (Id, Name, Code) values
    (1, 'Паспорт гражданина Российской Федерации', '21'),
    (2, 'Свидетельство о рождении', '03'),
    (3, 'Военный билет', '07'),
    (4, 'Паспорт иностранного гражданина', '10'),
    (5, 'Вид на жительство в Российской Федерации', '12'),
    (6, 'Временное удостоверение личности гражданина Российской Федерации', '14');

insert into EducationDocumentTypeSet (Id, Name) values
    (1, 'Аттестат об основном общем образовании'),
    (2, 'Аттестат о среднем общем образовании'),
    (3, 'Диплом о среднем профессиональном образовании'),
    (4, 'Диплом о высшем образовании'),
    (5, 'Свидетельство о профессии рабочего, должности служащего'),
    (6, 'Свидетельство об обучении');

insert into OkatoSet (Code, Name, Inspectorate_Id) values
    ('46000000000', 'Московская область', 1),
    ('46460000000', 'г. Подольск', 2);

-- Settings of an inspectorate: 4 BIK, 16 account, 30 bank name.
insert into OptionSet (Inspectorate_Id, Code, ValueData) values
    (2, 4, '004525987'),
    (2, 16, '03100643000000014800'),
    (2, 30, 'ГУ Банка России по ЦФО//УФК по Московской области г. Москва');

-- Settings of the region; Id says which.
insert into RegionOptionSet (Id, Name, ValueData) values
    (49, 'Работа с заявлениями ЕПГУ', '1'),
    (61, 'Отделение федерального казначейства', 'УФК по Московской области'),
    (109, 'Замена латинских букв в ФИО', '1'),
    (210, 'Полное редактирование записей учебных заведений', '1'),
    (221, 'Данные идентификатора плательщика ГИС ГМП', '1'),
    (226, 'Предупреждения при сохранении экзаменуемого', '1');

insert into AddressSet (Id, ZipCode, RegionName, Region_Id, RegionDistrict, City, Street, HouseNumber, ApartmentNumber) values
    (1, '142100', 'Московская обл.', 50, 'Подольский р-н', 'г. Подольск', 'ул. Кирова', '12', '45'),
    (2, '142110', 'Московская обл.', 50, 'Подольский р-н', 'г. Подольск', 'ул. Садовая', '3', '7');

insert into PhysicalPersonSet (Id, Surname, Firstname, Middlename, BirthDate, Birthplace, Sex, Number, Version, IsActive, HasNoGostax,
        Citizenship_Id, IdentityDocumentType_Id, IdentityDocumentNumber, IdentityDocumentIssued, IdentityDocumentIssueDate,
        EmpoweredIdentityDocumentType_Id, Address_Id, Inspectorate_Id, CreatedInspectorate_Id) values
    (1, 'Смирнов', 'Дмитрий', 'Сергеевич', '1998-04-17', 'г. Подольск Московской обл.', true, 5000101, 1, true, false,
        643, 1, '4618 123456', 'ГУ МВД России по Московской области', '2018-05-10', 1, 1, 2, 2),
    (2, 'Васильева', 'Ольга', 'Игоревна', '2001-09-02', 'г. Климовск Московской обл.', false, 5000102, 1, true, false,
        643, 1, '4621 654321', 'ГУ МВД России по Московской области', '2021-10-01', 1, 2, 2, 2);

insert into GibddDeprivationSet (Surname, Firstname, Middlename, BirthDate, DeprivationDate, DeprivationEndDate) values
    ('Смирнов', 'Дмитрий', 'Сергеевич', '1998-04-17', '2023-06-01', '2025-06-01');

insert into Exam_ExamClientSet (Id, Name, FullName, Address, Password, BeginDate, UsersCount, IsActive, Inspectorate_Id) values
    (1, 'podolsk1', 'ГБПОУ МО «Подольский колледж»', 'г. Подольск, ул. Кирова, 65', '48201736', '2023-01-09', 2, true, 2),
    (2, 'podolsk2', 'АНО ДПО «Автошкола Подольск»', 'г. Подольск, ул. Ленина, 107', '90517324', '2023-03-01', 1, true, 2);

-- Rows without a client are the default roles a new client gets.
insert into Exam_RoleSet (Id, Name, ExamClient_Id, BeginDate) values
    (1, 'Администратор', null, null),
    (2, 'Экзаменатор', null, null),
    (3, 'Администратор', 1, '2023-01-09'),
    (4, 'Экзаменатор', 1, '2023-01-09'),
    (5, 'Администратор', 2, '2023-03-01'),
    (6, 'Экзаменатор', 2, '2023-03-01');

insert into Exam_UserSet (Login, ExamClient_Id, Role_Id, IsActive) values
    ('kolledzh_admin', 1, 3, true),
    ('kolledzh_exam', 1, 4, true),
    ('avtoshkola_admin', 2, 5, true);

insert into ExamineeSet (Id, FirstName, Name, LastName, BirthDate, BirthPlace, RegistrationAddress, Number, Login, Password, Blocked, IsActive,
        IdentityDocumentType_Id, IdentityDocumentNumber, IdentityDocumentIssued, IdentityDocumentIssueDate,
        EducationDocumentTypeName, Institution, MedicalCertificateNumber, MedicalCertificateIssued, MedicalCertificateIssueDate,
        ExamClient_Id, Inspectorate_Id) values
    (1, 'Смирнов', 'Дмитрий', 'Сергеевич', '1998-04-17', 'г. Подольск Московской обл.', ',142100,Московская обл.,Подольский р-н,г. Подольск,,,ул. Кирова,12,,45',
        1, '1-1', '27419305', false, true, 1, '4618 123456', 'ГУ МВД России по Московской области', '2018-05-10',
        'Диплом о среднем профессиональном образовании', 'ГБПОУ МО «Подольский колледж»', '112', 'ГБУЗ МО «Подольская ГКБ»', '2024-02-12', 1, 2),
    (2, 'Васильева', 'Ольга', 'Игоревна', '2001-09-02', 'г. Климовск Московской обл.', ',142110,Московская обл.,Подольский р-н,г. Подольск,,,ул. Садовая,3,,7',
        2, '2-1', '63028417', false, true, 1, '4621 654321', 'ГУ МВД России по Московской области', '2021-10-01',
        'Свидетельство о профессии рабочего, должности служащего', 'ГБПОУ МО «Подольский колледж»', '118', 'ГБУЗ МО «Подольская ГКБ»', '2024-02-14', 1, 2),
    (3, 'Козлов', 'Артём', 'Викторович', '2005-12-20', 'г. Подольск Московской обл.', null,
        1, '1-2', '51846203', false, true, 1, '4620 777888', 'ГУ МВД России по Московской области', '2020-01-15',
        null, null, null, null, null, 2, 2);

insert into ExamineeEducationDocumentSet (Type, Serie, Number, IssueDate, Issued, Qualification, Categories, IsActive, Examinee_Id) values
    ('Диплом о среднем профессиональном образовании', '115024', '0012345', '2018-06-30', 'ГБПОУ МО «Подольский колледж»', 'Тракторист-машинист сельскохозяйственного производства', 'B, C, E', true, 1),
    ('Свидетельство о профессии рабочего, должности служащего', '50', '004512', '2024-01-31', 'ГБПОУ МО «Подольский колледж»', 'Водитель погрузчика', 'D', true, 2);

-- Identity values continue after the ids given above.
do $$
declare t record;
begin
    for t in select c.table_name from information_schema.columns c
             where c.table_schema = 'public' and c.column_name = 'id' and c.column_default like 'nextval%'
    loop
        execute format('select setval(pg_get_serial_sequence(%L, ''id''), coalesce((select max(id) from %I), 0) + 1, false)', t.table_name, t.table_name);
    end loop;
end $$;
