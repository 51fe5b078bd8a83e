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
