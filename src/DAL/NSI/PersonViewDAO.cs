using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>
    /// Rows of the person register.
    /// </summary>
    public class PersonViewDAO : AbstractDAO<PersonView>
    {
        private const string ByName = "select * from vwPersonView where upper(Name) = upper({0}) and upper(Surname) = upper({1})"
            + " and BirthDate is not distinct from {2} and (cast({3} as text) is null or upper(Middlename) = upper({3}))";

        public PersonViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The persons of the inspectorate with this name, surname and birth date, and this patronymic
        /// unless it is null.
        /// </summary>
        public List<PersonView> GetPersonByFIOAndBirthdate(string name, string surname, DateTime? birthDate, string middlename, long inspectorateId)
        {
            return UnitOfWork.ExecuteQuery<PersonView>(ByName + " and Inspectorate_Id = {4} order by Id", name, surname, birthDate, middlename, inspectorateId).ToList();
        }

        /// <summary>
        /// The persons whose surname begins with <paramref name="surname"/>, the letter case aside; all when it is empty.
        /// </summary>
        public List<PersonView> GetBySurname(string surname)
        {
            return UnitOfWork.ExecuteQuery<PersonView>("select * from vwPersonView where starts_with(upper(Surname), upper(coalesce({0}, ''))) order by Surname, Name, Middlename, Id", surname).ToList();
        }

        /// <summary>
        /// The same search over all inspectorates.
        /// </summary>
        public List<PersonView> GetPersonByFIOAndBirthdateAllInspectorates(string name, string surname, DateTime? birthDate, string middlename)
        {
            return UnitOfWork.ExecuteQuery<PersonView>(ByName + " order by Id", name, surname, birthDate, middlename).ToList();
        }
    }
}
