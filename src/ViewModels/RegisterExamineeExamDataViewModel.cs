/*
 * Holds the exam register rows for a date range. The constructor sets a default period and loads
 * the rows at once. RefreshCollection reloads DataCollection through ExamRegisterDAO in a
 * short-lived unit of work, and Print hands the loaded rows to the report manager. BuildToolBar
 * puts the refresh and print commands on a single bar and raises ToolbarCreated so a host can show
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Журнал учёта кандидатов в трактористы-машинисты: экзаменуемые протоколов за период с результатами
    /// экзаменов; печать журнала (ExamProtocolReportManager.PrintRegisterExam).
    /// </summary>
    public class RegisterExamineeExamDataViewModel : BaseViewModel, IDataViewModel
    {
        private readonly IView _view;

        public RegisterExamineeExamDataViewModel(IView view)
        {
            _view = view;
            // The default period runs from the first of January of the current year through today.
            BeginDate = new DateTime(DateTime.Today.Year, 1, 1);
            EndDate = DateTime.Today;
            DataCollection = new RangeListCollectionView(new List<ExamRegisterData>());
            Bars = new ObservableCollection<BarModel>();
            RefreshCommand = new MyCommand(RefreshCollection, true) { Caption = "Обновить" };
            PrintCommand = new MyCommand(Print, true) { Caption = "Печать журнала" };
            // Must stay after DataCollection is created, because the load fills that collection.
            RefreshCollection();
        }

        public event EventHandler ToolbarCreated;

        public RangeListCollectionView DataCollection { get; private set; }

        public ObservableCollection<BarModel> Bars { get; private set; }

        public MyCommand RefreshCommand { get; private set; }

        public MyCommand PrintCommand { get; private set; }

        /// <summary>
        /// Changing BeginDate or EndDate does not reload anything; the rows change only when
        /// RefreshCollection runs.
        /// </summary>
        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public void BuildToolBar()
        {
            // The guard makes repeated calls harmless: the bar is built and ToolbarCreated is
            // raised only on the first call.
            if (Bars.Count == 0)
            {
                var bar = new BarModel();
                bar.Commands.Add(RefreshCommand);
                bar.Commands.Add(PrintCommand);
                Bars.Add(bar);
                ToolbarCreated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Строки журнала за период с BeginDate по EndDate (день EndDate целиком).
        /// </summary>
        public void RefreshCollection()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // The rows go into the existing DataCollection, which is never reassigned, so
                // anything bound to it keeps its reference. The unit of work is disposed once the
                // query returns.
                CollectionHelper.Refresh(DataCollection, new ExamRegisterDAO(unitOfWork).GetRegisterData(BeginDate, EndDate));
            }
        }

        private void Print()
        {
            // Prints the rows the view holds now, not the result of a fresh query, so a period
            // changed without refreshing is not reflected in the printout.
            var rows = DataCollection.Cast<ExamRegisterData>().ToList();
            if (rows.Count == 0)
            {
                _view.ShowMessage("Нет записей журнала за выбранный период.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ExamProtocolReportManager.PrintRegisterExam(rows, ClientOptionManager.TemplatesType);
        }
    }
}
