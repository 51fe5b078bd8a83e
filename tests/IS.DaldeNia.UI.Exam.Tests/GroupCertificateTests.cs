/*
 * Opens the group-certificate view model for exam 1 with a test view and checks the state it
 * builds on construction: the examinee list, the examinee exams, the subtype, the blanks on hand
 * and the laminate bag count. The test view counts calls of RefreshSpecialDocumentCollection, so
 * the test can check how often the view model asks for the blank list. The constructor logs in as
 * user 2 on the shared fixture database before each test.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// F: certificates for a group, through CertificateOperationOnGroupExamineeEditViewModel.
    /// </summary>
    public class GroupCertificateTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Stands for the group-certificate form.
        /// </summary>
        private class GroupView : TestView<CommonCertificateOperation>, ICertificateOnGroupExamineeDataView
        {
            /// <summary>
            /// Raised by RefreshSpecialDocumentCollection; after construction alone the test
            /// expects exactly 1.
            /// </summary>
            public int BlankListsShown;

            public void RefreshSpecialDocumentCollection()
            {
                BlankListsShown++;
            }
        }

        public GroupCertificateTests(TestDatabase database)
        {
            // Every test of this class runs as user 2 on the shared fixture database.
            database.LogInAs(2);
        }

        [Fact]
        public void TheGroupOpensWithTheProtocolsExamineesAndTheBlanksOnHand()
        {
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                // The exam is loaded and its unit of work is disposed before the view model
                // receives it.
                exam = (Core.Data.Exam)unitOfWork.Find(typeof(Core.Data.Exam), 1);
            }
            var view = new GroupView();
            // The exam and 19L are passed as the view model's properties, and a null item is given
            // for a SimpleIns execution.
            var viewModel = new CertificateOperationOnGroupExamineeEditViewModel(ExecuteType.SimpleIns, null, new object[] { 19L, exam }, view);

            Assert.Equal(new[] { "Васильева", "Смирнов" }, viewModel.ExamineeListBox.Select(item => item.Examinee.ExamineeFirstName));
            // The examinees are listed but none start out selected.
            Assert.DoesNotContain(viewModel.ExamineeListBox, item => item.IsSelected);
            Assert.Equal(2, viewModel.ExamineeExam.Count);
            Assert.Equal(13, viewModel.CurrentSubtype.Id);
            Assert.Equal("50 СА 000120", viewModel.SpecialDocumentCollection.Cast<SpecialDocument>().First().SerieNumber);
            Assert.Equal(1, view.BlankListsShown);
            Assert.Equal(3, viewModel.CountLamBag);
            Assert.Empty(view.Messages);
        }
    }
}
