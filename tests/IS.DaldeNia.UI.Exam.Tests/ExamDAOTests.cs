/*
 * Checks the protocol data-access classes against a seeded database. It covers how the next
 * protocol number is built and which existing protocols count toward it, the per-client maximum
 * and existence check, the filtered protocol lists, the removal of imported and local protocols,
 * and the exam register. The constructor trims the database back to the seed protocol before every
 * test, and AddExam writes extra protocols by plain SQL. Each test therefore sees the seed plus
 * what it adds, and its later checks depend on the rows it added just before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The rules of protocol numbering and of the protocol list (ExamDAO, ExamViewDAO, InspectorateDAO).
    /// The seed holds protocol 1, number "1", of exam client 1, inspectorate 2, inspector 2, 15.03.2024.
    /// </summary>
    public class ExamDAOTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Shared by every test of the class through IClassFixture, so rows one test leaves behind
        /// are seen by the next unless something removes them.
        /// </summary>
        private readonly TestDatabase _database;

        public ExamDAOTests(TestDatabase database)
        {
            _database = database;
            // xUnit builds a new instance for each test, so this runs before every test. Rows
            // referring to the added protocols go before the protocols themselves, leaving
            // protocol 1 and its examinee rows as seeded.
            _database.Execute("delete from ExamineeExamSet where Exam_Id > 1; delete from ExamSet where Id > 1");
        }

        private void AddExam(string number, long inspectorateId, long? inspectorId, long? clientId, string date,
            bool isActive = true, string institutionGuid = null, long? institutionId = null)
        {
            // Absent ids and guid become the SQL word null; the guid is quoted only when given,
            // and the date is passed as text such as 2024-05-01.
            _database.Execute(string.Format(
                "insert into ExamSet (ProtocolNumber, Inspectorate_Id, Inspector_Id, ExamClient_Id, ProtocolDate, IsActive, Institution_Guid, Institution_Id) values ('{0}', {1}, {2}, {3}, '{4}', {5}, {6}, {7})",
                number, inspectorateId, inspectorId?.ToString() ?? "null", clientId?.ToString() ?? "null", date, isActive ? "true" : "false",
                institutionGuid == null ? "null" : "'" + institutionGuid + "'", institutionId?.ToString() ?? "null"));
        }

        [Fact]
        public void NumbersFollowTheInspectorateYearAndClient()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamDAO(unitOfWork);
                // region 50, inspectorate code 1, 2024: the prefix 500012024, then five digits
                Assert.Equal("50001202400001", dao.GetExamNumber(2024, 2, 1, 50));
                // Of the protocols added here, only 00007 counts for 2024. 00009 is of 2023, 00011
                // is of inspectorate 1, the text number is not numeric, and 00020 has an
                // institution guid and no inspector. So the next number is 7 + 1 = 00008, and 2023
                // gives 9 + 1 = 00010.
                AddExam("50001202400007", 2, 2, null, "2024-05-01");
                AddExam("50001202300009", 2, 2, null, "2023-05-01");
                AddExam("50001202400011", 1, 1, null, "2024-05-01");
                AddExam("Автозаполнение", 2, 2, null, "2024-05-01");
                AddExam("50001202400020", 2, null, null, "2024-05-01", institutionGuid: "6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e");
                Assert.Equal("50001202400008", dao.GetExamNumber(2024, 2, 1, 50));
                Assert.Equal("50001202300010", dao.GetExamNumber(2023, 2, 1, 50));

                // The seed's "1" is the highest number of client 1 so far.
                Assert.Equal(1, dao.GetMaxProtocolNumber(1));
                // The non-numeric number is skipped while the inactive "12" still counts, so the
                // maximum becomes 12; client 2, with no protocols, gives 0.
                AddExam("Автозаполнение", 2, 2, 1, "2024-05-01");
                AddExam("12", 2, 2, 1, "2024-05-01", isActive: false);
                Assert.Equal(12, dao.GetMaxProtocolNumber(1));
                Assert.Equal(0, dao.GetMaxProtocolNumber(2));

                // Number and client are matched together, and a null client matches only protocols
                // without one. So the seed's "1" of client 1 is not found for null. 00020, which
                // differs from 00007 by its institution guid and missing inspector, is not found
                // either.
                Assert.True(dao.Exists("1", 1));
                Assert.False(dao.Exists("1", 2));
                Assert.False(dao.Exists("1", null));
                Assert.True(dao.Exists("50001202400007", null));
                Assert.False(dao.Exists("50001202400020", null));
            }
        }

        [Fact]
        public void TheListFiltersByInspectorateClientAndPeriod()
        {
            AddExam("2", 1, 2, null, "2024-04-01");   // drawn up by the main office for inspector 2
            AddExam("3", 1, 1, null, "2024-04-02");   // the main office's own
            // Inactive, so no list below shows "4"; "5" falls in 2025, outside the period unless
            // its end is null.
            AddExam("4", 2, 2, 2, "2024-04-03", isActive: false);
            AddExam("5", 2, 2, 2, "2025-01-10");
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamViewDAO(unitOfWork);
                var inspectorates = new InspectorateDAO(unitOfWork);
                // The zero inspectorate has code 0; its Id is passed to every list query below.
                var zero = inspectorates.GetZeroInspectorate();
                Assert.Equal(0, zero.Code);
                // Inspectorate 2's inspector has Id 2; an unknown inspectorate gives null rather
                // than an exception.
                Assert.Equal(2, inspectorates.GetInspectorInInspectorate(2).Id);
                Assert.Null(inspectorates.GetInspectorInInspectorate(99));

                Func<IEnumerable<ExamView>, string[]> numbers = rows => rows.Select(row => row.ProtocolNumber).ToArray();
                var from = new DateTime(2024, 1, 1);
                var to = new DateTime(2024, 12, 31);
                // Rows come latest date first. With 2, 2, false the list holds the seed and "2",
                // which belongs to inspectorate 1 but to inspector 2; "3" of inspector 1 is left
                // out.
                Assert.Equal(new[] { "2", "1" }, numbers(dao.Get(2, 2, false, zero.Id, from, to)));
                // A null end date lifts the upper bound and brings in "5" of 2025.
                Assert.Equal(new[] { "5", "2", "1" }, numbers(dao.Get(2, 2, false, zero.Id, from, null)));
                // With 1, 1, true both protocols of inspectorate 1 appear and the seed of
                // inspectorate 2 does not.
                Assert.Equal(new[] { "3", "2" }, numbers(dao.Get(1, 1, true, zero.Id, from, to)));
                // A null first argument with true lists every active protocol of the period; with
                // false and inspector 2, only that inspector's two.
                Assert.Equal(new[] { "3", "2", "1" }, numbers(dao.Get(null, 1, true, zero.Id, from, to)));
                Assert.Equal(new[] { "2", "1" }, numbers(dao.Get(null, 2, false, zero.Id, from, to)));
                // Bounds that both fall on 15.03.2024 still include the seed protocol of that day.
                Assert.Equal(new[] { "1" }, numbers(dao.Get(2, 2, false, zero.Id, new DateTime(2024, 3, 15), new DateTime(2024, 3, 15, 23, 59, 59))));

                // No inspectorate filter here: every active protocol of 2024 is listed.
                Assert.Equal(new[] { "3", "2", "1" }, numbers(dao.GetAllByDateTime(from, to)));
                var clients = new List<Exam_ExamClient> { new Exam_ExamClient { Id = 1 }, new Exam_ExamClient { Id = 2 } };
                // Client 2 has "4" and "5", but only the active "5" is listed; null dates leave
                // the period open.
                Assert.Equal(new[] { "5" }, numbers(dao.Get(clients[1], null, null)));
                // A list of clients unites their protocols, and an empty list gives none rather
                // than all.
                Assert.Equal(new[] { "5", "1" }, numbers(dao.Get(clients, null, null)));
                Assert.Empty(dao.Get(new List<Exam_ExamClient>(), null, null));
            }
        }

        [Fact]
        public void ProtocolsAreDeactivatedOrDeletedWithTheirRows()
        {
            const string guid = "0a1b2c3d-0000-4000-8000-000000000001";
            // An imported protocol, known by its institution guid and institution id 501, with no
            // inspector.
            AddExam("77", 2, null, 1, "2024-06-01", institutionGuid: guid, institutionId: 501);
            AddExam("8", 2, 2, null, "2024-06-02");
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamDAO(unitOfWork);
                // Found by institution id and guid together; 502 with the same guid gives null.
                var imported = dao.GetByInstitutionId(501, new Guid(guid));
                Assert.Equal("77", imported.ProtocolNumber);
                Assert.Null(dao.GetByInstitutionId(502, new Guid(guid)));
                // Two rows under password x1: one refers to the imported protocol by institution
                // id and guid, the other by its local Id.
                _database.Execute(string.Format("insert into ExamineeExamSet (Examinee_Id, TypeExam_Id, ExamineePassword, InstitutionExam_Id, Institution_Guid) values (1, 6, 'x1', 501, '{0}');"
                    + "insert into ExamineeExamSet (Examinee_Id, TypeExam_Id, ExamineePassword, Exam_Id) values (1, 11, 'x1', {1})", guid, imported.Id));

                // Deleting the imported protocol removes both kinds of row too, while deactivating
                // "8" only clears its IsActive flag.
                dao.DeleteInstitutionProtocol(imported.Id);
                var own = unitOfWork.ExecuteQuery<Core.Data.Exam>("select * from ExamSet where ProtocolNumber = '8'").Single();
                dao.Deactivate(own.Id);
            }
            // A fresh unit of work reads what the calls above wrote, though the test never saves
            // explicitly; the seed protocol's five rows are untouched.
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal(0, unitOfWork.ExecuteQuery<long>("select count(*) from ExamSet where ProtocolNumber = '77'").Single());
                Assert.Equal(0, unitOfWork.ExecuteQuery<long>("select count(*) from ExamineeExamSet where ExamineePassword = 'x1'").Single());
                Assert.False(unitOfWork.ExecuteQuery<bool>("select IsActive from ExamSet where ProtocolNumber = '8'").Single());
                Assert.Equal(5, unitOfWork.ExecuteQuery<long>("select count(*) from ExamineeExamSet where Exam_Id = 1").Single());
            }
        }

        [Fact]
        public void TheRegisterHasALinePerExamineeOfAProtocol()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamRegisterDAO(unitOfWork);
                // A one-day period, with start equal to end, still takes the seed protocol of
                // 15.03.2024; lines come one per examinee, sorted by full name.
                var lines = dao.GetRegisterData(new DateTime(2024, 3, 15), new DateTime(2024, 3, 15));
                Assert.Equal(new[] { "Васильева Ольга Игоревна", "Смирнов Дмитрий Сергеевич" }, lines.Select(line => line.ExamineeFIO).ToArray());
                var smirnov = lines[1];
                Assert.Equal(1, smirnov.InspectorateCode);
                Assert.Equal("1", smirnov.ProtocolNumber);
                Assert.Equal("ГБПОУ МО «Подольский колледж»", smirnov.EducationalInstitutionName);
                Assert.Equal("сдан", smirnov.ResultPDD);
                Assert.Equal("Первично", smirnov.ResalePDD);
                Assert.Equal("сдан", smirnov.ResultB_EM);
                Assert.Equal("сдан", smirnov.ResultPracticeBView);
                // B(ЭМ) has a result while B_BE is null: a line has no result for an exam type the
                // examinee has no row of.
                Assert.Null(smirnov.ResultB_BE);
                Assert.Equal("не сдан", lines[0].ResultPracticeDView);
                Assert.Empty(dao.GetRegisterData(new DateTime(2024, 3, 16), new DateTime(2024, 12, 31)));

                // Counts per exam type over 2024, ordered by type id. Type 6 is counted twice
                // because both seeded examinees have it; each other type is counted once.
                var carriedOut = dao.ExamsCarriedOut(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
                Assert.Equal(new[] { "6:2", "11:1", "20:1", "22:1" }, carriedOut.Select(row => row.TypeExam_Id + ":" + row.CountAll).ToArray());
            }
        }
    }
}
