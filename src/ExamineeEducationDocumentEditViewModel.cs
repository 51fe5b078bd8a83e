/*
 * Edits a document record attached to an examinee. The constructor binds the model to the examinee
 * the caller passes in, and Save blocks saving until the document type is filled in.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam
{
    public class ExamineeEducationDocumentEditViewModel:AbstractEditViewModel<ExamineeEducationDocument,ExamineeEducationDocumentDAO,IEditView>
    {
        /// <summary>
        /// Each read calls the DAO again rather than caching the list.
        /// </summary>
        public List<EducationDocumentType> listEducationDocumentType
        {
            get
            {
                return GetDAO<EducationDocumentTypeDAO>().GetAll();
            }
        }

        public ExamineeEducationDocumentEditViewModel(ExecuteType executeType, ExamineeEducationDocument item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            _executeType = executeType;
            // properties[0] must hold a boxed long examinee id; any other type throws on the cast.
            Model.Examinee_Id = (long)properties[0];
            if (executeType ==ExecuteType.Add)
            {
                Model.IsActive = true;
            }
        }

        protected override bool Save(bool exit)
        {
            // A null, empty or whitespace-only Type shows a message and returns false without
            // reaching base.Save, so nothing is written.
            if (string.IsNullOrWhiteSpace(Model.Type))
            {
                _view.ShowMessage("Поле \"Тип документа\" обязательно для заполнения");
                return false;
            }
            return base.Save(exit);
        }
    }
}
