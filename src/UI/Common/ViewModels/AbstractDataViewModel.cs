using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// A list whose rows are TItem and whose editor edits TEntity.
    /// </summary>
    public abstract class AbstractDataViewModel<TItem, TDAO, TView> : AbstractDataViewModel<TItem, TItem, TDAO, TView>
        where TItem : DomainObject, new()
        where TDAO : AbstractDAO<TItem>
        where TView : IDataView<TItem>
    {
        protected AbstractDataViewModel(DataFormExecuteType executeType, TView view) : base(executeType, view)
        {
        }
    }

    /// <summary>
    /// A list: its rows in DataCollection, the current row, the toolbar and the standard commands.
    /// The constructor neither loads data nor builds the toolbar: subclasses load, the form builds.
    /// </summary>
    public abstract class AbstractDataViewModel<TItem, TEntity, TDAO, TView> : BaseViewModel, IDataViewModel
        where TItem : DomainObject, new()
        where TEntity : DomainObject, new()
        where TDAO : AbstractDAO<TItem>
        where TView : IDataView<TEntity>
    {
        private readonly Dictionary<Type, object> _daos = new Dictionary<Type, object>();
        protected TView _view;
        protected DataFormExecuteType _executeType;
        protected UnitOfWork _context;

        protected AbstractDataViewModel(DataFormExecuteType executeType, TView view)
        {
            _executeType = executeType;
            _view = view;
            _context = new UnitOfWork();
            DataCollection = new RangeListCollectionView(new List<TItem>());
            Bars = new ObservableCollection<BarModel>();
            AddCommand = CreateCommand("Добавить", "Add", Add);
            EditCommand = CreateCommand("Изменить", "Edit", () => RunOnSelected(Edit));
            DeleteCommand = CreateCommand("Удалить", "Delete", () => RunOnSelected(Delete));
            ShowCommand = CreateCommand("Просмотр", "Show", () => RunOnSelected(Show));
            RefreshCommand = CreateCommand("Обновить", "Refresh", RefreshCollection);
        }

        public event EventHandler ToolbarCreated;

        /// <summary>
        /// The list asks the screen that hosts it to refresh.
        /// </summary>
        public event EventHandler RefreshParent;

        public TView View
        {
            get { return _view; }
        }

        public RangeListCollectionView DataCollection { get; private set; }

        public TItem SelectedItem
        {
            get { return DataCollection.CurrentItem as TItem; }
        }

        public ObservableCollection<BarModel> Bars { get; private set; }

        public MyCommand AddCommand { get; private set; }
        public MyCommand EditCommand { get; private set; }
        public MyCommand DeleteCommand { get; private set; }
        public MyCommand ShowCommand { get; private set; }
        public MyCommand RefreshCommand { get; private set; }

        /// <summary>
        /// The arguments handed on to the edit form.
        /// </summary>
        protected virtual object[] EditFormProperties
        {
            get { return null; }
        }

        protected TDAO Client
        {
            get { return GetDAO<TDAO>(); }
        }

        /// <summary>
        /// A DAO over this view model's unit of work.
        /// </summary>
        protected T GetDAO<T>()
        {
            object dao;
            if (!_daos.TryGetValue(typeof(T), out dao))
            {
                _daos[typeof(T)] = dao = Activator.CreateInstance(typeof(T), _context);
            }
            return (T)dao;
        }

        public void BuildToolBar()
        {
            if (Bars.Count == 0)
            {
                CreateToolBar();
                OnToolbarCreated();
            }
        }

        /// <summary>
        /// One bar with add, edit, delete, show and refresh.
        /// </summary>
        protected virtual void CreateToolBar()
        {
            Bars.Clear();
            var bar = new BarModel();
            Bars.Add(bar);
            bar.Commands.Add(AddCommand);
            bar.Commands.Add(EditCommand);
            bar.Commands.Add(DeleteCommand);
            bar.Commands.Add(ShowCommand);
            bar.Commands.Add(RefreshCommand);
        }

        protected void OnRefreshParent()
        {
            RefreshParent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the current inspector holds the right with this code.
        /// </summary>
        protected bool UserHasRights(string rightCode)
        {
            return Current.UserRights.Contains(rightCode);
        }

        protected void OnToolbarCreated()
        {
            ToolbarCreated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Add()
        {
            View.EditForm.Execute(ExecuteType.Add, null, RefreshCollectionById, EditFormProperties);
        }

        protected virtual void Edit()
        {
            OpenEditForm(ExecuteType.Edit);
        }

        protected virtual void Show()
        {
            OpenEditForm(ExecuteType.View);
        }

        /// <summary>
        /// Deletes the current row's entity, after the user agrees.
        /// </summary>
        protected virtual void Delete()
        {
            if (_view.ShowMessage("Удалить выбранную запись?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    unitOfWork.Remove(unitOfWork.Find(typeof(TEntity), SelectedItem.Id));
                    unitOfWork.SaveChanges();
                }
            }
            catch (ApplicationException ex)
            {
                _view.ShowMessage("Невозможно удалить запись: " + ExceptionHelper.GetFullMessage(ex), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            RefreshCollection(null);
        }

        protected void RefreshCollection()
        {
            RefreshCollection(SelectedItem);
        }

        /// <summary>
        /// Reloads the rows and keeps <paramref name="item"/> current.
        /// </summary>
        protected virtual void RefreshCollection(TItem item)
        {
            CollectionHelper.Refresh(DataCollection, Client.GetAll(), item);
        }

        /// <summary>
        /// Called back by the edit form with what it saved: reloads and makes that row current.
        /// </summary>
        protected virtual void RefreshCollectionById(DomainObject item)
        {
            RefreshCollection(null);
            var saved = item == null ? null : DataCollection.OfType<TItem>().FirstOrDefault(row => row.Id == item.Id);
            if (saved != null)
            {
                DataCollection.MoveCurrentTo(saved);
            }
        }

        /// <summary>
        /// Records of another inspectorate are not edited, deleted or opened, except by the main office.
        /// </summary>
        protected virtual bool CheckCanEdit(DomainObject operation)
        {
            var record = operation as IInspectorateDomainObject;
            if (record != null && !Current.IsMain && record.Inspectorate_Id != Current.Inspectorate_Id)
            {
                _view.ShowMessage("Редактирование, удаление записей и открытие операций других инспекций запрещено.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The edit, delete and show commands act on the current row only, once CheckCanEdit allows it.
        /// </summary>
        private void RunOnSelected(Action action)
        {
            if (SelectedItem != null && CheckCanEdit(SelectedItem))
            {
                action();
            }
        }

        private void OpenEditForm(ExecuteType executeType)
        {
            var entity = SelectedItem as TEntity ?? (TEntity)_context.Find(typeof(TEntity), SelectedItem.Id);
            View.EditForm.Execute(executeType, entity, RefreshCollectionById, EditFormProperties);
        }

        private MyCommand CreateCommand(string caption, string icon, Action execute)
        {
            return new MyCommand(execute, true)
            {
                Caption = caption,
                LargeGlyph = BarIconHelper.GetGlyph("Images/" + icon + "_32x32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("Images/" + icon + "_16x16.png")
            };
        }
    }
}
