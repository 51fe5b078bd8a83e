/*
 * Checks the exam-row queries on rows added by SQL beside the seed. It covers lookups by password,
 * protocol, institution protocol and pgu id, the examinee's history, the guard against entering
 * one examinee under a second password, and updates that write without a save call. AddExam makes
 * a bare protocol with a fixed Id. AddRow ties each row either to such a protocol or, when none is
 * given, to an institution protocol under Guid1.
 */
using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The rules of the exam rows (ExamineeExamDAO, ExamineeExamViewDAO). The seed holds protocol 1 of
    /// 15.03.2024 with examinee 1 (password 27419305: ПДД, B(ЭМ), B(Пр)) and examinee 2 (63028417: ПДД,
    /// D(Пр)). Each test adds a protocol and rows of its own, under passwords of its own.
    /// </summary>
    public class ExamineeExamDAOTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// The institution guid of every row AddRow attaches to an institution protocol.
        /// </summary>
        private const string Guid1 = "6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e";
        private readonly TestDatabase _database;

        public ExamineeExamDAOTests(TestDatabase database)
        {
            _database = database;
        }

        private void AddExam(long id, string date)
        {
            // Only the Id, date and active flag are set; number, inspectorate and client stay
            // empty.
            _database.Execute(string.Format("insert into ExamSet (Id, ProtocolDate, IsActive) values ({0}, '{1}', true)", id, date));
        }

        /// <summary>
        /// An exam row of protocol <paramref name="examId"/>, or of the institution's protocol <paramref name="institutionExamId"/> when it has none.
        /// </summary>
        private void AddRow(string password, long typeExamId, long? examId, long? examineeId = 1, bool isActive = true,
            string pguId = null, long? institutionExamineeId = null, long institutionExamId = 7)
        {
            // A local row leaves the institution columns null. An institution row gets a null
            // Exam_Id and an Institution_Id of "70" followed by its type id, e.g. 706 for type 6.
            _database.Execute(string.Format(
                "insert into ExamineeExamSet (ExamineePassword, TypeExam_Id, Exam_Id, Examinee_Id, IsActive, PguId, InstitutionExam_Id, InstitutionExaminee_Id, Institution_Guid, Institution_Id)"
                + " values ('{0}', {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9})",
                password, typeExamId, examId?.ToString() ?? "null", examineeId?.ToString() ?? "null", isActive ? "true" : "false",
                pguId == null ? "null" : "'" + pguId + "'", examId.HasValue ? "null" : institutionExamId.ToString(), institutionExamineeId?.ToString() ?? "null",
                examId.HasValue ? "null" : "'" + Guid1 + "'", examId.HasValue ? "null" : "70" + typeExamId));
        }

        [Fact]
        public void RowsAreFoundByPasswordProtocolAndInstitution()
        {
            AddExam(10, "2024-04-01");
            AddRow("P1", 6, 10);
            // Inactive, so the password lookups and the lookup of protocol 10 below skip it.
            AddRow("P1", 2, 10, isActive: false);
            AddRow("P1", 6, null, examineeId: null, institutionExamineeId: 40);
            AddRow("P1", 20, null, examineeId: null, institutionExamineeId: 40);
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamineeExamDAO(unitOfWork);
                // active rows only: the local one and the institution's two
                Assert.Equal(3, dao.GetByPassword("P1").Count);
                // Null institution arguments select only the local row; institution protocol 7
                // with Guid1 selects its two rows, and 8 selects none.
                Assert.Equal(new long?[] { 6 }, dao.GetByPassword("P1", null, null).Select(e => e.TypeExam_Id));
                Assert.Equal(2, dao.GetByPassword("P1", 7, new Guid(Guid1)).Count);
                Assert.Empty(dao.GetByPassword("P1", 8, new Guid(Guid1)));

                // Null arguments find nothing rather than every local row.
                Assert.Empty(dao.GetExamineeExamByInstitutionId(null, null));
                Assert.Equal(2, dao.GetExamineeExamByInstitutionId(7, new Guid(Guid1)).Count);
                Assert.Single(dao.GetExamineeExamByExamId(10));
                Assert.Equal(5, dao.GetExamineeExamByExamId(1).Count);
                // the practical exams (group 3) are not theory
                Assert.Equal(new long?[] { 6, 11, 6 }, dao.GetExamineeExamByExamIdOnlyTheory(1).Select(e => e.TypeExam_Id));

                // P1 has three active rows but appears once in the list.
                var passwords = dao.GetAllActivePasswords();
                Assert.Equal(passwords.Distinct().Count(), passwords.Count);
                Assert.Contains("P1", passwords);
                Assert.Contains("27419305", passwords);

                // examinee 1 is in protocol 1 under 27419305: a new entry of it there under another password is refused
                Assert.Equal(3, dao.GetExamineeExamWithOtherExamineePassword(1, "NEW", 1).Count);
                Assert.Empty(dao.GetExamineeExamWithOtherExamineePassword(1, "27419305", 1));
                Assert.Empty(dao.GetExamineeExamWithOtherExamineePassword(10, "NEW", 2));
            }
            using (var unitOfWork = new UnitOfWork())
            {
                var views = new ExamineeExamViewDAO(unitOfWork);
                // One view per password of protocol 1, for its two examinees.
                Assert.Equal(new[] { "63028417", "27419305" }, views.Get(1, null, null).Select(v => v.ExamineePassword));
                Assert.Equal(2, views.Get(10, 7, new Guid(Guid1)).Count);
                // A view joins the type names of its rows. The institution rows of types 6 and 20
                // give "ПДД, B(Пр)", while the local view drops the inactive type 2 row, and an
                // unknown password gives null.
                Assert.Equal("ПДД, B(Пр)", views.GetByPassword("P1", 7, new Guid(Guid1)).TypeExamNamesString);
                Assert.Equal("ПДД", views.GetByPassword("P1", null, null).TypeExamNamesString);
                Assert.Null(views.GetByPassword("P9", null, null));
            }
        }

        [Fact]
        public void PguIdAndHistoryComeFromTheExamineesRows()
        {
            AddExam(11, "2024-04-02");
            // Examinee 2 gets two rows in protocol 11, only one with a pgu id; the institution row
            // is known by institution examinee 41.
            AddRow("P2", 27, 11, examineeId: 2, pguId: "111");
            AddRow("P2", 28, 11, examineeId: 2, pguId: "");
            AddRow("P3", 27, null, examineeId: null, institutionExamineeId: 41, pguId: "222", institutionExamId: 8);
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamineeExamDAO(unitOfWork);
                // The empty pgu id of type 28 is not returned. Examinee 99 has no rows, so 41 with
                // Guid1 supplies "222", and without the guid nothing is found.
                Assert.Equal("111", dao.GetPguId(2, null, null));
                Assert.Equal("222", dao.GetPguId(99, 41, new Guid(Guid1)));
                Assert.Null(dao.GetPguId(1, 41, null));

                // The search is confined to the given protocol.
                Assert.Single(new ExamineeExamViewDAO(unitOfWork).GetInExamByPguId(11, "111"));
                Assert.Empty(new ExamineeExamViewDAO(unitOfWork).GetInExamByPguId(1, "111"));

                // the history of examinee card 2 (password 63028417): its rows in local protocols
                Assert.Equal(new long?[] { 28, 27, 22, 6 }, dao.GetByPasswordOfExaminee("63028417").Select(e => e.TypeExam_Id));
                // A password no row carries yields no history. Above, 63028417 led to examinee 2,
                // whose protocol-11 rows, entered under P2, come before those of protocol 1.
                Assert.Empty(dao.GetByPasswordOfExaminee("00000000"));
            }
        }

        [Fact]
        public void ChangesByPasswordAndByIdsAreSavedAtOnce()
        {
            AddExam(12, "2024-04-03");
            AddRow("P4", 6, 12);
            AddRow("P4", 2, 12);
            _database.Execute("insert into EPGUCertificateIssueStatementSet (Id, PguId) values (50, '500')");
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamineeExamDAO(unitOfWork);
                // Each call writes without a SaveChanges, as the next unit of work shows. The
                // charge note goes on both P4 rows, operation 1 and statement 50 get protocol 123
                // of 06.05.2024, and Deactivate clears both rows.
                dao.AddChargeNoteByPassword("P4", "18810000000000000001");
                dao.UpdateOperationAndPguByIds(1, 50, new DateTime(2024, 5, 6), "123");
                // Null ids touch no operation or statement: the checks below still find 123 on
                // operation 1 and statement 50.
                dao.UpdateOperationAndPguByIds(null, null, new DateTime(2024, 5, 7), "124");
                dao.Deactivate("P4");
            }
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal(2, unitOfWork.ExecuteQuery<long>("select count(*) from ExamineeExamSet where ExamineePassword = 'P4' and not IsActive and ChargeNote = '18810000000000000001'").Single());
                Assert.Equal(1, unitOfWork.ExecuteQuery<long>("select count(*) from OperationSet where Id = 1 and ExamProtocolNumber = '123' and ExamProtocolDate = '2024-05-06'").Single());
                Assert.Equal(1, unitOfWork.ExecuteQuery<long>("select count(*) from EPGUCertificateIssueStatementSet where Id = 50 and ExamProtocolNumber = '123' and ExamProtocolDate = '2024-05-06'").Single());
                // Deactivated rows no longer come back by password.
                Assert.Empty(new ExamineeExamDAO(unitOfWork).GetByPassword("P4"));
            }
        }
    }
}
