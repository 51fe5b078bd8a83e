namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// The values typed into editors, remembered per kind (AutoCompleteTypeConsts) for auto-completion,
    /// for one inspector or for everyone.
    /// </summary>
    public class AutoCompleteDAO
    {
        private readonly UnitOfWork _unitOfWork;

        public AutoCompleteDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Remembers a value that is not empty; with <paramref name="isUnique"/>, only if it is not remembered yet.
        /// </summary>
        public void AddValue(long? inspectorId, string value, int type, bool isUnique)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            _unitOfWork.ExecuteQuery<long>("insert into AutoCompleteSet (Inspector_Id, Type, Value) select cast({0} as bigint), {1}, {2}"
                + " where not {3} or not exists (select 1 from AutoCompleteSet where Inspector_Id is not distinct from cast({0} as bigint) and Type = {1} and Value = {2}) returning Id",
                inspectorId, type, value.Trim(), isUnique);
        }
    }
}
