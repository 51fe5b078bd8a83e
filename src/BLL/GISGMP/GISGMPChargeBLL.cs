using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.GISGMP
{
    /// <summary>
    /// Rules of the charges sent to GIS GMP.
    /// </summary>
    public class GISGMPChargeBLL
    {
        /// <summary>
        /// The inspectorate's setting that holds the BIK of its bank.
        /// </summary>
        private const long BikOptionCode = 4;

        private readonly UnitOfWork _context;

        /// <summary>
        /// The rules work for any user; <paramref name="userRights"/> are the current user's rights,
        /// which none of them depends on.
        /// </summary>
        public GISGMPChargeBLL(List<string> userRights, UnitOfWork context)
        {
            _context = context;
        }

        /// <summary>
        /// The correspondent account that goes with the inspectorate's settlement account: the account
        /// of its bank (the BIK of the inspectorate's settings) in the bank directory. Not valid, with
        /// the reason, when the account is not 20 digits, there is no BIK or the bank is not in the
        /// directory.
        /// </summary>
        public GISGMPCheckResult GetCorrespondentBankAccount(string account)
        {
            if (account == null || account.Length != 20 || !account.All(char.IsDigit))
            {
                return GISGMPCheckResult.Fail(string.Format("Номер счета \"{0}\" должен состоять из 20 цифр.", account));
            }
            var bik = _context.ExecuteQuery<string>("select ValueData from OptionSet where Inspectorate_Id = {0} and Code = {1} order by Id",
                Current.Inspectorate_Id, BikOptionCode).FirstOrDefault();
            if (string.IsNullOrWhiteSpace(bik))
            {
                return GISGMPCheckResult.Fail("Заполните БИК в опциях!");
            }
            var correspondentAccount = _context.ExecuteQuery<string>("select CorrespondentAccount from BankSet where BIK = {0} order by Id", bik.Trim())
                .FirstOrDefault();
            if (string.IsNullOrWhiteSpace(correspondentAccount))
            {
                return GISGMPCheckResult.Fail(string.Format("Банк с БИК {0} отсутствует в справочнике банков или у него не указан корреспондентский счет.", bik));
            }
            return new GISGMPCheckResult { IsValidate = true, Data = correspondentAccount };
        }
    }

    /// <summary>
    /// The outcome of a GIS GMP rule: valid with its data, or not valid with the reason.
    /// </summary>
    public class GISGMPCheckResult
    {
        public bool IsValidate { get; set; }
        public string Data { get; set; }
        public string Message { get; set; }

        public static GISGMPCheckResult Fail(string message)
        {
            return new GISGMPCheckResult { IsValidate = false, Message = message };
        }
    }
}
