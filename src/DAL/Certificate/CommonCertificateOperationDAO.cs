using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Certificate
{
    /// <summary>
    /// Operations with tractor driver's certificates (rows of OperationSet).
    /// </summary>
    public class CommonCertificateOperationDAO : AbstractDAO<CommonCertificateOperation>
    {
        /// <summary>
        /// The operation types that issue a certificate.
        /// </summary>
        private static readonly long[] IssueTypes = { 11, 13, 17, 19, 38 };

        public CommonCertificateOperationDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The certificate of the person card with this register number that was in force before
        /// <paramref name="onDate"/> (now when null): the latest certificate issue before that moment, of
        /// any inspectorate or of the current one, and, with <paramref name="notExpired"/>, only when its
        /// end date has not passed. Null when there is none.
        /// </summary>
        public ActiveCertificateView GetActiveCertificateBeforeView(long personNumber, bool allInspectorates = true, bool notExpired = true, DateTime? onDate = null)
        {
            return UnitOfWork.ExecuteQuery<ActiveCertificateView>(
                "select o.Id, p.Number, o.Person_Id, o.OperationType_Id, o.OperationDate, o.EndDate, o.AI, o.AII, o.AIII, o.AIV, o.B, o.C, o.D, o.E, o.F, o.Note, o.SpecialNotes"
                + " from OperationSet o join PhysicalPersonSet p on p.Id = o.Person_Id"
                + " where p.Number = {0} and o.OperationType_Id = any({1}) and o.OperationDate < {2}"
                + " and ({3} or o.Inspectorate_Id = {4}) and (not {5} or o.EndDate is null or o.EndDate >= {2})"
                + " order by o.OperationDate desc, o.Id desc",
                personNumber, IssueTypes, onDate ?? DateTime.Now, allInspectorates, Current.Inspectorate_Id, notExpired).FirstOrDefault();
        }

        /// <summary>
        /// The operations with these ids ("15,16"), in that order.
        /// </summary>
        public List<CommonCertificateOperation> GetForExamineeExam(string operationIds)
        {
            var ids = operationIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => long.Parse(id.Trim())).ToArray();
            return UnitOfWork.ExecuteQuery<CommonCertificateOperation>(
                "select * from OperationSet where Id = any({0}) order by array_position({0}, Id)", ids).ToList();
        }

        /// <summary>
        /// Drops the operation from this unit of work without deleting it: a new one is not inserted, a
        /// stored one is no longer written.
        /// </summary>
        public void DeleteFromLocal(CommonCertificateOperation operation)
        {
            UnitOfWork.Detach(operation);
        }

        /// <summary>
        /// Saves the operation with what hangs on it (paid actions, blanks, education documents) and
        /// everything else pending in this unit of work; the operation has its Id afterwards. The date,
        /// inspector and inspectorate are the given ones, else the operation's own, else now and the
        /// current ones. With <paramref name="closePrevious"/> the certificate the person card
        /// (<paramref name="personNumber"/>) held until now ends the day before. With
        /// <paramref name="checkOnly"/> nothing is written. False, with the reason in
        /// <paramref name="message"/>, when the operation can not be saved.
        /// </summary>
        public bool SaveCertificateOperation(CommonCertificateOperation operation, long personNumber, bool checkOnly, ref string message,
                                             bool closePrevious, DateTime? operationDate, long? inspectorId, long? inspectorateId)
        {
            operation.OperationDate = operationDate ?? operation.OperationDate ?? DateTime.Now;
            operation.Inspector_Id = inspectorId ?? operation.Inspector_Id ?? Current.Inspector_Id;
            operation.Inspectorate_Id = inspectorateId ?? operation.Inspectorate_Id ?? Current.Inspectorate_Id;
            if (operation.Person_Id == null || operation.OperationType_Id == null)
            {
                message += (operation.Person_Id == null ? "Не указано лицо операции." : "Не указан тип операции.") + Environment.NewLine;
                return false;
            }
            if (checkOnly)
            {
                return true;
            }
            if (closePrevious)
            {
                var previous = GetActiveCertificateBeforeView(personNumber, true, true, operation.OperationDate);
                if (previous != null && previous.Id != operation.Id)
                {
                    GetById(previous.Id).EndDate = operation.OperationDate.Value.Date.AddDays(-1);
                }
            }
            try
            {
                UnitOfWork.SaveChanges();
            }
            catch (ApplicationException ex)
            {
                message += "Не удалось сохранить операцию: " + ex.Message + Environment.NewLine;
                return false;
            }
            return true;
        }
    }
}
