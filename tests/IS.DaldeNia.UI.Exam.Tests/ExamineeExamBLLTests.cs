/*
 * Checks ExamineeExamBLL and ProtocolEditModel on EPGU statements. It covers building an examinee
 * card and its education documents from a statement, taking the statement in again, mapping
 * education categories to exam type ids, and telling a first attempt from a retake. The first test
 * writes the card through one unit of work and reads it back through new ones. The second edits a
 * seeded exam row by SQL before asking about retakes.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.Exam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// What an EPGU statement gives a protocol entry (ExamineeExamBLL). The seed holds statement 1 of
    /// Орлов Никита Андреевич, 11.02.2006, exam client 1 ("podolsk1"), with one education document
    /// (categories "C"); the exam client's examinees are numbered 1 and 2.
    /// </summary>
    public class ExamineeExamBLLTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public ExamineeExamBLLTests(TestDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void ExamineeAndDocumentsAreTakenFromTheStatement()
        {
            long examineeId;
            using (var unitOfWork = new UnitOfWork(false))
            {
                // Exam client 1 already numbers examinees 1 and 2, so the card built here gets
                // number 3 and login 3-1.
                var bll = new ExamineeExamBLL(null, unitOfWork, 50);
                var statement = (EPGUCertificateIssueStatement)unitOfWork.Find(typeof(EPGUCertificateIssueStatement), 1);
                var examinee = bll.GetExamineeByStatement(new ExamineeDAO(unitOfWork).Create(), statement, 1, 2);
                bll.AddEducationDocumentsToContext(examinee, statement, unitOfWork);
                unitOfWork.SaveChanges();
                examineeId = examinee.Id;
                Assert.Equal("Орлов Никита Андреевич", examinee.FirstName + " " + examinee.Name + " " + examinee.LastName);
                Assert.Equal(3, examinee.Number);
                Assert.Equal("3-1", examinee.Login);
                Assert.Matches("^[0-9]{8}$", examinee.Password);
                Assert.NotNull(examinee.Group_Id);
            }
            // Added after the first save, so the card holds only 004598 until the statement is
            // taken in again.
            _database.Execute("insert into EPGUEducationDocumentSet (Type, Number, Categories, EPGUCertificateIssueStatement_Id) values ('Свидетельство', '004600', 'D', 1)");
            using (var unitOfWork = new UnitOfWork(false))
            {
                var documents = new ExamineeEducationDocumentDAO(unitOfWork);
                Assert.Equal(new[] { "004598" }, documents.Get(examineeId).Select(d => d.Number));

                // taken in again: the card is kept and its documents are those of the statement now
                var bll = new ExamineeExamBLL(null, unitOfWork, 50);
                var statement = (EPGUCertificateIssueStatement)unitOfWork.Find(typeof(EPGUCertificateIssueStatement), 1);
                var examinee = bll.UpdateExamineeByStatement(new ExamineeDAO(unitOfWork).GetById(examineeId), statement);
                // The card's documents are removed before the statement's are added; the count of
                // two below checks that 004598 is not stored twice.
                bll.RemoveAllEducationDocumentsInExaminee(examineeId, unitOfWork);
                bll.AddEducationDocumentsToContext(examinee, statement, unitOfWork);
                unitOfWork.SaveChanges();
                Assert.Equal(new[] { "004598", "004600" }, documents.Get(examineeId).Select(d => d.Number).OrderBy(n => n));
                Assert.Equal(2, unitOfWork.ExecuteQuery<long>("select count(*) from ExamineeEducationDocumentSet where Examinee_Id = {0}", examineeId).Single());
            }
            // Restores the statement to its single seeded document.
            _database.Execute("delete from EPGUEducationDocumentSet where Number = '004600'");
        }

        [Fact]
        public void ExamTypesAndRetakesFollowTheStatement()
        {
            var model = new ProtocolEditModel();
            var statement = new EPGUCertificateIssueStatement();
            // Cyrillic С is the Latin C
            statement.EPGUEducationDocument.Add(new EPGUEducationDocument { Categories = "B, С" });
            statement.EPGUEducationDocument.Add(new EPGUEducationDocument { Categories = "AI" });
            // The categories of both documents are merged into one list of type ids, starting with
            // 6. The category string is sorted, space-joined with a trailing space, and the
            // Cyrillic С is read as C.
            Assert.Equal(new long[] { 6, 1, 16, 2, 11, 20, 3, 12, 21 }, model.GetListTypeIdsByStatement(statement));
            Assert.Equal("AI B C ", model.GetStringCategoriesByStatement(statement));

            var unknown = new EPGUCertificateIssueStatement();
            unknown.EPGUEducationDocument.Add(new EPGUEducationDocument { Categories = "водитель" });
            // Text that names no category yields no type ids, and isNoOneCategory50 is true for it
            // below.
            Assert.Empty(model.GetListTypeIdsByStatement(unknown));

            // Смирнов Дмитрий Сергеевич failed B(Пр) in protocol 1 of 15.03.2024 and passed ПДД
            _database.Execute("update ExamineeExamSet set HandMadePassed = false where Examinee_Id = 1 and TypeExam_Id = 20");
            using (var unitOfWork = new UnitOfWork(false))
            {
                var bll = new ExamineeExamBLL(null, unitOfWork, 71);
                Assert.True(bll.isNoOneCategory50(unknown));
                Assert.False(bll.isNoOneCategory50(statement));

                var smirnov = new EPGUCertificateIssueStatement
                {
                    PhysicalSurname = "СМИРНОВ", PhysicalFirstname = "Дмитрий", PhysicalMiddlename = "Сергеевич", PhysicalBirthDate = new System.DateTime(1998, 4, 17)
                };
                // The planned exams of the new entry, of types 20, 6 and 21, each with its
                // TypeExam loaded.
                var planned = unitOfWork.DbSet<TypeExam>().Where(t => t.Id == 20 || t.Id == 6 || t.Id == 21)
                    .Select(t => new ExamineeExam { TypeExam_Id = t.Id, TypeExam = t }).ToList();
                // Type 20 matches the failed row, so it is a retake. ПДД was passed and type 21
                // was never taken, so both are first attempts. The surname in capitals still
                // matches the stored one.
                Assert.Equal("Повторно", bll.GetResaleByStatement(smirnov, 20, planned));
                Assert.Equal("Первично", bll.GetResaleByStatement(smirnov, 6, planned));
                Assert.Equal("Первично", bll.GetResaleByStatement(smirnov, 21, planned));
                // With the birth date one day off, the person is no longer matched, so type 20 is
                // a first attempt again.
                smirnov.PhysicalBirthDate = new System.DateTime(1998, 4, 18);
                Assert.Equal("Первично", bll.GetResaleByStatement(smirnov, 20, planned));
            }
        }
    }
}
