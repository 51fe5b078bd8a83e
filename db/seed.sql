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

insert into PhysicalPersonTypeSet (Id, Name) values
    (1, 'Частное лицо'),
    (2, 'Индивидуальный предприниматель');

insert into ActivityTypeSet (Id, Name) values
    (1, 'Сельское хозяйство'),
    (2, 'Строительство'),
    (99, 'Прочие организации');

insert into AddressSet (Id, ZipCode, RegionName, Region_Id, RegionDistrict, City, Street, HouseNumber, ApartmentNumber) values
    (1, '142100', 'Московская обл.', 50, 'Подольский р-н', 'г. Подольск', 'ул. Кирова', '12', '45'),
    (2, '142110', 'Московская обл.', 50, 'Подольский р-н', 'г. Подольск', 'ул. Садовая', '3', '7');

insert into PhysicalPersonSet (Id, Surname, Firstname, Middlename, BirthDate, Birthplace, Sex, Number, Version, IsActive, HasNoGostax,
        PhysicalPersonType_Id, ActivityType_Id, Citizenship_Id, IdentityDocumentType_Id, IdentityDocumentNumber, IdentityDocumentIssued, IdentityDocumentIssueDate,
        EmpoweredIdentityDocumentType_Id, Address_Id, Inspectorate_Id, CreatedInspectorate_Id) values
    (1, 'Смирнов', 'Дмитрий', 'Сергеевич', '1998-04-17', 'г. Подольск Московской обл.', true, 5000101, 1, true, false,
        1, 99, 643, 1, '4618 123456', 'ГУ МВД России по Московской области', '2018-05-10', 1, 1, 2, 2),
    (2, 'Васильева', 'Ольга', 'Игоревна', '2001-09-02', 'г. Климовск Московской обл.', false, 5000102, 1, true, false,
        1, 99, 643, 1, '4621 654321', 'ГУ МВД России по Московской области', '2021-10-01', 1, 2, 2, 2);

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

-- Exam types: Groupp 1 theory of a category ("Эксплуатация машин"; for A and ТМ, Эл.пр. the one theory exam;
-- 101 and 108 the other ticket sets of AI and AIII) and its safety exam ("Безопасная эксплуатация"),
-- 2 the road rules, 3 the practical exams.
insert into TypeExamSet (Id, Name, Groupp) values
    (1, 'AI', '1'),
    (2, 'B (Безопасная эксплуатация)', '1'),
    (3, 'C (Безопасная эксплуатация)', '1'),
    (4, 'D (Безопасная эксплуатация)', '1'),
    (5, 'E (Безопасная эксплуатация)', '1'),
    (6, 'ПДД', '2'),
    (7, 'AII', '1'),
    (8, 'AIII', '1'),
    (9, 'AIV', '1'),
    (10, 'F (Безопасная эксплуатация)', '1'),
    (11, 'B (Эксплуатация машин)', '1'),
    (12, 'C (Эксплуатация машин)', '1'),
    (13, 'D (Эксплуатация машин)', '1'),
    (14, 'E (Эксплуатация машин)', '1'),
    (15, 'F (Эксплуатация машин)', '1'),
    (16, 'AI(Пр)', '3'),
    (17, 'AII(Пр)', '3'),
    (18, 'AIII(Пр)', '3'),
    (19, 'AIV(Пр)', '3'),
    (20, 'B(Пр)', '3'),
    (21, 'C(Пр)', '3'),
    (22, 'D(Пр)', '3'),
    (23, 'E(Пр)', '3'),
    (24, 'F(Пр)', '3'),
    (25, 'Эл.пр.', '1'),
    (26, 'Эл.пр.(Пр)', '3'),
    (27, 'ТМ', '1'),
    (28, 'ТМ(Пр)', '3'),
    (101, 'AI', '1'),
    (108, 'AIII', '1');

-- Operation types: 11, 13, 17, 19 and 38 issue a certificate (OperationTypeValue, the reports count them).
insert into OperationTypeSet (Id, Name) values
    (11, 'Выдача удостоверения взамен утраченного (похищенного)'),
    (13, 'Замена удостоверения в связи с истечением срока действия'),
    (17, 'Замена удостоверения в связи с изменением сведений, указанных в нём'),
    (19, 'Выдача удостоверения тракториста-машиниста (тракториста)'),
    (30, 'Приём экзаменов на право управления самоходными машинами (комплекс)'),
    (38, 'Выдача удостоверения на основании иностранного удостоверения'),
    (40, 'Выдача временного удостоверения'),
    (41, 'Выдача временного удостоверения в связи с изменением сведений');

insert into SpecialDocumentTypeSet (Id, Name) values
    (1, 'Бланк удостоверения тракториста-машиниста (тракториста)'),
    (2, 'Ламинационный пакет');

insert into ActionTypeSet (Id, Name, SpecialDocumentType_Id) values
    (1, 'Выдача удостоверения тракториста-машиниста (тракториста)', 1),
    (2, 'Выдача ламинационного пакета', 2);

insert into PaymentGroupSet (Id, Name) values
    (1, 'Плата за бланк'),
    (2, 'Прочие платежи'),
    (3, 'Государственная пошлина');

insert into PaidActionTypeSet (Id, Name, Price, KBK, ActionType_Id, PaymentGroup_Id, IsActive) values
    (1, 'Госпошлина за выдачу удостоверения тракториста-машиниста', 2000.00, '81810807142011000110', 1, 3, true),
    (2, 'Стоимость бланка удостоверения', 500.00, '81811302992020000130', 1, 1, true),
    (3, 'Стоимость ламинационного пакета', 30.00, '81811302992020000130', 2, 2, true);

insert into SubtypeSet (Id, Name, SpecialDocumentType_Id) values
    (13, 'Удостоверение тракториста-машиниста (тракториста) образца 2015 года', 1),
    (14, 'Удостоверение тракториста-машиниста (тракториста) образца 1999 года', 1),
    (20, 'Ламинационный пакет 80 мкм', 2);

insert into SpecialDocumentBlockSet (Id, Serie, Subtype_Id, SpecialDocumentType_Id, Inspectorate_Id) values
    (1, '50 СА', 13, 1, 2),
    (2, 'ЛП', 20, 2, 2);

insert into SpecialDocumentSet (Number, SpecialDocumentBlock_Id) values
    (120, 1), (121, 1), (122, 1), (123, 1), (124, 1),
    (1, 2), (2, 2), (3, 2);

insert into EPGUServiceTypeSet (Name, ServiceCode, ServiceGroup, RegionCode) values
    ('Выдача удостоверения тракториста-машиниста (тракториста)', 'CertificateIssueNew', 4, 50),
    ('Замена удостоверения тракториста-машиниста (тракториста)', 'CertificateReplace', 4, 50),
    ('Выдача удостоверения тракториста-машиниста (тракториста)', 'CertificateIssueNew', 4, 71);

-- A protocol of the college with its two examinees; the first passed everything, the second failed practice.
insert into ExamSet (Id, ProtocolDate, ProtocolNumber, InspectorateName, InspectorFIO, InspectorPost, IsActive, ExamDate, ExamPlace,
        Status, Inspectorate_Id, Inspector_Id, ExamClient_Id) values
    (1, '2024-03-15', '1', 'Государственная инспекция гостехнадзора г. Подольска', 'Кузнецов Алексей Николаевич', 'Инспектор', true,
        '2024-03-15', 'г. Подольск, ул. Кирова, 65', 'Экзамен завершен', 2, 2, 1);

insert into ExamineeExamSet (Examinee_Id, Exam_Id, TypeExam_Id, Category, IsActive, ExamineePassword, StartDate, EndDate, TicketNumber,
        Answers, RightAnswers, Resale, Passed, HandMadePassed, IsNotEnded, HasStarted, MarkedForSpending, Allowed) values
    (1, 1, 6, 'ПДД', true, '27419305', '2024-03-15 10:00', '2024-03-15 10:20', 4, '1#2#3#1#2#1#3#2#1#1#2#3#1#1#2#3#2#1#3#2', '1#2#3#1#2#1#3#2#1#2#2#3#1#1#2#3#2#1#3#2', 'Первично', true, null, false, true, true, true),
    (1, 1, 11, 'B', true, '27419305', '2024-03-15 10:30', '2024-03-15 10:50', 7, '2#2#1#3#1#2#2#1', '2#2#1#3#1#2#2#1', 'Первично', true, null, false, true, true, true),
    (1, 1, 20, 'B', true, '27419305', null, null, null, null, null, 'Первично', null, true, null, null, null, true),
    (2, 1, 6, 'ПДД', true, '63028417', '2024-03-15 11:00', '2024-03-15 11:25', 9, '3#1#2#2#1#1#3#2#2#1#1#3#2#1#2#3#1#2#2#3', '3#1#2#2#1#1#3#2#2#1#1#3#2#1#2#3#1#2#2#3', 'Первично', true, null, false, true, true, true),
    (2, 1, 22, 'D', true, '63028417', null, null, null, null, null, 'Первично', null, false, null, null, null, true);

-- A certificate issued to the first person card.
insert into OperationSet (Id, OperationType_Id, Person_Id, OperationDate, Inspector_Id, Inspectorate_Id, EndDate, B, C, E, Note) values
    (1, 19, 1, '2019-07-02', 2, 2, '2029-07-02', true, true, true, 'Выдано по результатам экзамена');

insert into EPGUCertificateIssueStatementSet (Id, PguId, CustomClaimNumber, StatementDate, IssueReason, PhysicalSurname, PhysicalFirstname,
        PhysicalMiddlename, PhysicalBirthDate, EducationInstitushionId, Inspectorate_Id) values
    (1, '3118742905', '50-2024-000731', '2024-04-02 09:41', 'Первичное получение', 'Орлов', 'Никита', 'Андреевич', '2006-02-11', 1, 2);

insert into EPGUEducationDocumentSet (Type, Serie, Number, IssueDate, Issued, Qualification, Categories, EPGUCertificateIssueStatement_Id) values
    ('Свидетельство о профессии рабочего, должности служащего', '50', '004598', '2024-03-29', 'ГБПОУ МО «Подольский колледж»', 'Тракторист категории C', 'C', 1);

insert into EPGUStatementStatusSet (Object_Id, StatusCode, StatusChangeDate, Note, Inspector) values
    ('3118742905', 3, '2024-04-02 10:15', 'Заявление принято к рассмотрению', 2);

insert into DbVersionSet (Guid, Version) values
    ('6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e', 1);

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

-- === certs ===
insert into BankSet (BIK, Name, CorrespondentAccount) values
    ('004525987', 'ГУ Банка России по ЦФО//УФК по Московской области г. Москва', '40102810845370000004'),
    ('044525225', 'ПАО Сбербанк', '30101810400000000225');

-- The state fees of the exam parts an "exam acceptance" operation (type 30) charges: theory, road rules, practice.
insert into ActionTypeSet (Id, Name, SpecialDocumentType_Id) values
    (3, 'Приём экзаменов на право управления самоходными машинами', null);

insert into PaidActionTypeSet (Id, Name, Price, KBK, ActionType_Id, PaymentGroup_Id, IsActive) values
    (4, 'Госпошлина за приём теоретического экзамена', 300.00, '81810807142011000110', 3, 3, true),
    (5, 'Госпошлина за приём экзамена по правилам дорожного движения', 300.00, '81810807142011000110', 3, 3, true),
    (6, 'Госпошлина за приём практического экзамена', 1300.00, '81810807142011000110', 3, 3, true);

select setval(pg_get_serial_sequence('ActionTypeSet', 'id'), (select max(Id) from ActionTypeSet));
select setval(pg_get_serial_sequence('PaidActionTypeSet', 'id'), (select max(Id) from PaidActionTypeSet));
