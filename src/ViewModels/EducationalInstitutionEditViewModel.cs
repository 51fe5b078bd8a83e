/*
 * Edits one educational institution. When the view model is created with ExecuteType.Create, the
 * new model gets Current.Inspectorate_Id and also the inspectorate entity loaded by that id; other
 * execute types keep the item's own inspectorate. EIType replaces the chosen type with the
 * instance the type DAO loads by its Id, and null clears it.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    class EducationalInstitutionEditViewModel : AbstractEditViewModel<EducationalInstitution, EducationalInstitutionDAO, IEditView>
    {
        public EducationalInstitutionEditViewModel(ExecuteType executeType, EducationalInstitution item, IEditView view) : base(executeType, item, view) 
        {
            if (executeType == ExecuteType.Create)
            {
                Model.Inspectorate_Id = Current.Inspectorate_Id;
                var idao = GetDAO<InspectorateDAO>();
                Model.Inspectorate = idao.GetById(Current.Inspectorate_Id);
            }
        }
        public EducationalInstitutionType EIType
        {
            get
            {
                return Model.EducationalInstitutionType;
            }
            set
            {
                // Указываем значение атрибута EIType - тип учебного заведения
                Model.EducationalInstitutionType = (value != null) ? GetDAO<EducationalInstitutionTypeDAO>().GetById(value.Id) : null;
                OnPropertyChanged(() => EIType);
            }
        }
    }
}
