/*
 * Opens the protocols list view model over a test view, logged in with LogInAs(2), and checks that
 * a refresh from 1.1.2024 lists exactly the seed protocol with its client name and two examinees,
 * and selects it.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The protocols list opens and lists the seeded protocol.
    /// </summary>
    public class ExamDataTests : IClassFixture<TestDatabase>
    {
        private class ExamDataTestView : TestView<Core.Data.Exam>, IExamDataView
        {
        }

        public ExamDataTests(TestDatabase database)
        {
            database.LogInAs(2);
        }

        [Fact]
        public void TheProtocolsListOpensWithTheSeededProtocol()
        {
            var viewModel = new ExamDataViewModel(DataFormExecuteType.Ordinary, new ExamDataTestView());
            viewModel.BeginDate = new DateTime(2024, 1, 1);
            // Refresh reloads DataCollection from BeginDate; the single row must also become
            // SelectedItem, the very object held in the list.
            viewModel.Refresh();
            var protocol = viewModel.DataCollection.Cast<ExamView>().Single();
            Assert.Equal("1", protocol.ProtocolNumber);
            Assert.Equal("ГБПОУ МО «Подольский колледж»", protocol.ExamClientName);
            Assert.Equal(2, protocol.CountExamineeExam);
            Assert.Same(protocol, viewModel.SelectedItem);
        }
    }
}
