using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// An editor of one record: Model, loaded into the view model's own unit of work (a new one when
    /// no record is given), validated and saved by the OK button, which then ends the session.
    /// </summary>
    public abstract class AbstractEditViewModel<TModel, TDAO, TView> : BaseViewModel, IAbstractEditViewModel<TModel>
        where TModel : DomainObject, new()
        where TDAO : AbstractDAO<TModel>
        where TView : IEditView
    {
        private readonly Dictionary<Type, object> _daos = new Dictionary<Type, object>();
        private TModel _model;
        protected TView _view;
        protected ExecuteType _executeType;
        protected UnitOfWork _context;

        protected AbstractEditViewModel()
        {
            _context = new UnitOfWork();
            LoadData();
        }

        protected AbstractEditViewModel(ExecuteType executeType, TModel item, TView view)
        {
            _context = new UnitOfWork();
            _executeType = executeType;
            _view = view;
            ReloadAndFill(item);
            LoadData();
        }

        public event Action<TModel> ExecutionFinished;
        public event EventHandler ExecutionCancelled;

        public TModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged(() => Model);
            }
        }

        public ExecuteType ExecuteType
        {
            get { return _executeType; }
        }

        public bool IsReadOnly { get; protected set; }

        /// <summary>
        /// Set while a caller asks for validation explicitly.
        /// </summary>
        protected bool UseExplicitValidation { get; set; }

        protected TDAO Client
        {
            get { return GetDAO<TDAO>(); }
        }

        public virtual ICommand SaveCommand
        {
            get { return new RelayCommand(SaveAndExit); }
        }

        public virtual ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel); }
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

        /// <summary>
        /// Fills the lists the form picks from.
        /// </summary>
        protected virtual void LoadData()
        {
        }

        /// <summary>
        /// Makes Model the stored copy of <paramref name="item"/> in this unit of work, or a new record
        /// when there is none; only viewing makes the form read-only.
        /// </summary>
        protected virtual void ReloadAndFill(TModel item)
        {
            if (item == null)
            {
                Model = Client.Create();
            }
            else if (item.Id == 0)
            {
                _context.Add(item);
                Model = item;
            }
            else
            {
                Model = Client.GetById(item.Id);
            }
            IsReadOnly = _executeType == ExecuteType.View || _executeType == ExecuteType.Show;
        }

        protected virtual bool IsValidate()
        {
            return true;
        }

        protected virtual void SaveChanges()
        {
            _context.SaveChanges();
        }

        /// <summary>
        /// Validates and saves; with <paramref name="exit"/> the session ends, otherwise the form stays open.
        /// </summary>
        protected virtual bool Save(bool exit)
        {
            if (!IsValidate())
            {
                return false;
            }
            try
            {
                SaveChanges();
            }
            catch (ApplicationException ex)
            {
                _view.ShowMessage("Невозможно сохранить запись: " + ExceptionHelper.GetFullMessage(ex), MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (exit)
            {
                RaiseExecutionFinishedEvent(Model);
            }
            return true;
        }

        public void Save()
        {
            SaveAndExit();
        }

        protected virtual void SaveAndExit()
        {
            if (!IsReadOnly)
            {
                Save(true);
            }
        }

        public void Cancel()
        {
            ExecutionCancelled?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseExecutionFinishedEvent(TModel result)
        {
            ExecutionFinished?.Invoke(result);
        }

        protected string GetPropertyName(Expression<Func<TModel, object>> property)
        {
            return GetMemberName(property.Body);
        }
    }
}
