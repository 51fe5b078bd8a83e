using System;
using System.IO;
using System.Linq;
using IS.DaldeNia.BLL.GISGMP;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.DAL.SpecialDocument;
using IS.DaldeNia.Platform.Core.Data.Consts;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The certificate, blank, EPGU and GIS GMP data the certificate jobs rest on: the DAOs' branches, the
    /// GIS GMP rules and the EPGU portal stand-in.
    /// </summary>
    public class CertificateDaoTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public CertificateDaoTests(TestDatabase database)
        {
            _database = database;
            database.LogInAs(2);
        }

        /// <summary>
        /// No insert in this test creates card 5000101, yet it has operation 1 as its active
        /// certificate. The date 1 January 2019 finds nothing for it, and the unknown card 999
        /// gives null.
        /// </summary>
        [Fact]
        public void TheActiveCertificateIsTheLatestIssueInForceBeforeTheDate()
        {
            // Person card 5000102 had a certificate that expired, issued by the main office.
            _database.Execute("insert into OperationSet (OperationType_Id, Person_Id, OperationDate, Inspectorate_Id, EndDate, D) values (13, 2, '2010-01-10', 1, '2020-01-10', true)");
            // The default call skips the expired operation inserted above for card 5000102.
            // Passing true, false finds it, with its D set; passing false, false does not.
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new CommonCertificateOperationDAO(unitOfWork);
                var active = dao.GetActiveCertificateBeforeView(5000101);
                Assert.Equal(1, active.Id);
                Assert.True(active.B.Value && active.C.Value && active.E.Value && !active.D.Value);
                Assert.Null(dao.GetActiveCertificateBeforeView(5000101, true, true, new DateTime(2019, 1, 1)));
                Assert.Null(dao.GetActiveCertificateBeforeView(5000102));
                Assert.True(dao.GetActiveCertificateBeforeView(5000102, true, false).D.Value);
                Assert.Null(dao.GetActiveCertificateBeforeView(5000102, false, false));
                Assert.Null(dao.GetActiveCertificateBeforeView(999));
            }
        }

        [Fact]
        public void OperationsAreSavedDetachedAndListedForPrinting()
        {
            // Person card 5000103 holds certificate 1001.
            _database.Execute("insert into PhysicalPersonSet (Id, Surname, Firstname, Number, Inspectorate_Id) values (1003, 'Орлов', 'Никита', 5000103, 2);"
                + "insert into OperationSet (Id, OperationType_Id, Person_Id, OperationDate, Inspectorate_Id, EndDate, B) values (1001, 19, 1003, '2020-02-03', 2, '2030-02-03', true)");
            // DeleteFromLocal detaches an operation from the unit of work. The created one never
            // gets an Id, and the note set on 1001 after detaching is not written; both are
            // checked below.
            long issueId;
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new CommonCertificateOperationDAO(unitOfWork);
                var dropped = dao.Create();
                dao.DeleteFromLocal(dropped);
                var stored = dao.GetById(1001);
                dao.DeleteFromLocal(stored);
                stored.SpecialNotes = "не сохраняется";

                var issue = new CertificateIssueOperationDAO(unitOfWork).Create();
                var message = string.Empty;
                // With no person the save returns false and puts its reason into message.
                Assert.False(dao.SaveCertificateOperation(issue, 5000103, false, ref message, true, null, null, null));
                Assert.Contains("Не указано лицо", message);

                // The new certificate ends the one in force the day before.
                issue.Person_Id = 1003;
                issue.OperationType_Id = 17;
                issue.E = true;
                // The save gives the new operation an Id and inspectorate 2, though the test sets
                // neither.
                Assert.True(dao.SaveCertificateOperation(issue, 5000103, false, ref message, true, new DateTime(2024, 5, 20), null, null));
                issueId = issue.Id;
                Assert.NotEqual(0, issueId);
                Assert.Equal(2, issue.Inspectorate_Id);
                Assert.Equal(0, dropped.Id);
            }
            // A second unit of work reads what the first one saved. The new issue is now card
            // 5000103's active certificate, and GetForExamineeExam takes both ids as one
            // comma-joined string.
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new CommonCertificateOperationDAO(unitOfWork);
                // The save date of 20 May 2024 minus one day gives the new end date of 1001.
                Assert.Equal(new DateTime(2024, 5, 19), dao.GetById(1001).EndDate);
                Assert.Null(dao.GetById(1001).SpecialNotes);
                Assert.Equal(issueId, dao.GetActiveCertificateBeforeView(5000103).Id);
                Assert.Equal(new[] { issueId, 1001L }, dao.GetForExamineeExam(issueId + ",1001").Select(o => o.Id));
            }
        }

        [Fact]
        public void BlanksOnHandAreTheUnusedOnesOfTheInspectorate()
        {
            // Get filters blanks by subtype, operation, two further arguments and a series prefix.
            // Changing one of them at a time turns the two blanks 120 and 121 into an empty
            // result.
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new SpecialDocumentDAO(unitOfWork);
                var certificate = new SubtypeDAO(unitOfWork).GetTypeCertificate();
                Assert.Equal(new[] { 13L, 14L }, certificate.Select(s => s.Id));
                var subtype = certificate[0];
                Assert.Equal(new[] { "50 СА 000120", "50 СА 000121" }, dao.Get(subtype, null, null, 2, null).Select(d => d.SerieNumber));
                Assert.Empty(dao.Get(subtype, null, 1, 10, null));
                Assert.Empty(dao.Get(subtype, null, null, 10, "ХХ"));
                Assert.Equal(3, dao.GetOnSpecialDocumentType(PlatformSpecialDocumentTypeConsts.LaminatingBag, null).Count);

                // Blank 120 used by operation 1 is no longer on hand, but still is for operation 1 itself.
                _database.Execute("insert into OperationSpecialDocumentSet (SpecialDocumentType_Id, SpecialDocument_Id, Operation_Id) select 1, Id, 1 from SpecialDocumentSet where Number = 120");
                // Once blank 120 is linked to operation 1, 121 is the first blank on hand; passing
                // operation 1 itself lists 120 again.
                Assert.Equal(121, dao.Get(subtype, null, null, 10, null).First().Number);
                var operation = new CommonCertificateOperationDAO(unitOfWork).GetById(1);
                Assert.Equal(120, dao.Get(subtype, operation, null, 10, "50 СА").First().Number);

                var certificateActions = ActionTypeDAO.GetActionTypeId(PlatformSpecialDocumentTypeConsts.Certificate);
                // The action types of certificates map to payment groups 3 and 1, in that order.
                Assert.Equal(new[] { 3L, 1L }, new PaidActionTypeDAO(unitOfWork).Get(certificateActions.Value).Select(a => a.PaymentGroup_Id.Value));
            }
        }

        [Fact]
        public void StatementsChargesPaymentsAndOperationsAreFound()
        {
            // Two payments share statement 3118742905 and one has another PguId, so SetPersonId
            // below has to touch just those two. The operation of type 30, three days old, for
            // person 2 is what the weekly lookup finds with ExamComplex; person 1 has none.
            _database.Execute("insert into GISGMPPaymentSet (PguId, Amount) values ('3118742905', 2000), ('3118742905', 500), ('другое', 1)");
            _database.Execute("insert into GISGMPChargeSet (SrvCode, PguId) values ('AAAA001bf60000000047', '3118742905')");
            _database.Execute("insert into OperationSet (OperationType_Id, Person_Id, OperationDate, Inspectorate_Id) values (30, 2, now() - interval '3 days', 2)");
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal("Первичное получение", new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId("3118742905").IssueReason);
                Assert.Null(new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId("0"));
                var views = new EPGUCertificateIssueStatementViewDAO(unitOfWork);
                Assert.Single(views.GetCertificateForAddToExam(1));
                Assert.Empty(views.GetCertificateForAddToExam(2));
                Assert.Single(views.GetCertificateForAddToExam(null));
                Assert.Equal(2, new EPGUServiceTypeDAO(unitOfWork).GetByGroupAndRegion(4, 50).Count);
                Assert.Equal("AAAA001bf60000000047", new GISGMPChargeDAO(unitOfWork).GetByPguId("3118742905").Single().SrvCode);

                // SetPersonId returns the two payments of the statement, and the count query
                // confirms that the third got no person.
                Assert.Equal(2, new GISGMPPaymentDAO(unitOfWork).SetPersonId(2, "3118742905").Count);
                Assert.Equal(2, unitOfWork.ExecuteQuery<long>("select count(*) from GISGMPPaymentSet where Person_Id = 2").Single());

                var operations = new OperationDAO(unitOfWork);
                Assert.Equal(19, operations.GetOperationType(1));
                Assert.Null(operations.GetOperationType(999));
                Assert.NotNull(operations.GetOperationByPersonAndTypeOperationForWeek(2, PlatformOperationTypeConsts.ExamComplex));
                Assert.Null(operations.GetOperationByPersonAndTypeOperationForWeek(1, PlatformOperationTypeConsts.ExamComplex));
            }
        }

        [Fact]
        public void GisGmpChargeDataIsDerivedAndChecked()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // A 20-digit code gives a valid correspondent account; a 10-digit one is refused.
                // Setting option 4 to another value brings that value into the message, and the
                // update after it restores the option for the tests that follow.
                var bll = new GISGMPChargeBLL(Platform.DAL.Common.Current.UserRights, unitOfWork);
                var correspondent = bll.GetCorrespondentBankAccount("03100643000000014800");
                Assert.True(correspondent.IsValidate);
                Assert.Equal("40102810845370000004", correspondent.Data);
                Assert.False(bll.GetCorrespondentBankAccount("0310064300").IsValidate);
                _database.Execute("update OptionSet set ValueData = '999999999' where Code = 4");
                Assert.Contains("999999999", bll.GetCorrespondentBankAccount("03100643000000014800").Message);
                _database.Execute("update OptionSet set ValueData = '004525987' where Code = 4");
            }
            // With "1" the identifier is 1, then the document type 21, then the digits padded with
            // zeros to 20, then the country: 1 + 21 + 0000000000 + 4618123456 + 643. With "2" it
            // is only the type and the ten digits. Spaces and "№" are dropped, and a blank number
            // gives an empty string.
            Assert.Equal("12100000000004618123456643", GISGMPHelper.GetPhysicalIdentifierDocument("46 18 123456", "21", 643, "1"));
            Assert.Equal("214618123456", GISGMPHelper.GetPhysicalIdentifierDocument("4618 № 123456", "21", 643, "2"));
            Assert.Equal(string.Empty, GISGMPHelper.GetPhysicalIdentifierDocument(" ", "21", 643, "1"));
            // The check digit: weights 1…10 give 10, so weights from 3 are taken.
            Assert.Equal("81800000000000000013", GISGMPHelper.GetSupplierBillID("81810807142011000110", 1));
            // The bill id keeps the first three characters and pads the number to 16 digits,
            // 0000000000000001, then adds a check digit modulo 11. For 818…01, weights 1 to 10
            // give 8+2+24+9 = 43, which leaves 10, so weights from 3 give 24+4+40+1 = 69, which
            // leaves 3. For 818…12 the first pass gives 8+2+24+8+18 = 60, which leaves 5.
            Assert.Equal("81800000000000000125", GISGMPHelper.GetSupplierBillID("818", 12));
        }

        [Fact]
        public void ThePortalStandInRecordsStatusesOfTheStatementsItHolds()
        {
            var note = "Проверка " + Guid.NewGuid();
            var answer = new PguAgent().SetStatus("3118743012", 54, note, "Кузнецов Алексей Николаевич", new byte[] { 1, 2, 3 }, "приглашение.pdf");
            Assert.Contains("«Приглашение на приём»", answer);
            var sent = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pgu", "sent.txt")).Last().Split(';');
            Assert.Equal(new[] { "3118743012", "54", note, "Кузнецов Алексей Николаевич", "приглашение.pdf", "3" }, sent.Skip(1));
            Assert.Contains("вместо «Приглашение на приём»", new PguAgent().SetStatus("3118743012", 3, "", "", null, null));
            Assert.Throws<InvalidOperationException>(() => new PguAgent().SetStatus("0000000000", 3, "", "", null, null));
            Assert.Throws<InvalidOperationException>(() => new PguAgent().SetStatus("3118743012", 99, "", "", null, null));
        }
    }
}
