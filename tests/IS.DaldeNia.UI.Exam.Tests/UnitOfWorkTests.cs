/*
 * Checks the UnitOfWork rules the screens rely on, each test against the class's shared database
 * from TestDatabase. Within one unit of work, a row must resolve to a single object whether it is
 * reached by DAO lookup, LINQ, raw SQL or navigation. SaveChanges must insert related new objects
 * and fill their keys, ExecuteQuery must accept null arguments, and database errors must arrive
 * wrapped in ApplicationException. The rename made in SaveChangesWritesWhatChangedAndFillsNewIds
 * is committed, so it stays in the shared database for the other tests of the class.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The unit-of-work rules every screen rests on.
    /// </summary>
    public class UnitOfWorkTests : IClassFixture<TestDatabase>
    {
        [Fact]
        public void TheSameRowIsTheSameObject()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var byId = new InspectorateDAO(unitOfWork).GetById(2);
                // Inspectorate Id 2 is the seeded one with Code 1; all four routes must return the
                // same instance the first lookup loaded.
                Assert.Same(byId, unitOfWork.DbSet<Inspectorate>().Single(x => x.Code == 1));
                Assert.Same(byId, unitOfWork.ExecuteQuery<Inspectorate>("select * from InspectorateSet where Id = {0}", 2L).Single());
                Assert.Same(byId, new EducationalInstitutionDAO(unitOfWork).GetById(1).Inspectorate);
                // A missing Id yields null rather than an exception.
                Assert.Null(new InspectorateDAO(unitOfWork).GetById(999));
            }
        }

        [Fact]
        public void SaveChangesWritesWhatChangedAndFillsNewIds()
        {
            long typeId, institutionId;
            using (var unitOfWork = new UnitOfWork())
            {
                var institution = new EducationalInstitutionDAO(unitOfWork).Create();
                institution.Name = "Автошкола";
                institution.Inspectorate = new InspectorateDAO(unitOfWork).GetById(2);
                // The new type is created after the institution that refers to it.
                var type = new EducationalInstitutionTypeDAO(unitOfWork).Create();
                type.Name = "Автошкола ДОСААФ";
                institution.EducationalInstitutionType = type;
                // This loaded row is changed without any explicit update call; SaveChanges must
                // detect the change on its own.
                new EducationalInstitutionDAO(unitOfWork).GetById(1).Name = "Переименовано";
                unitOfWork.SaveChanges();
                typeId = type.Id;
                institutionId = institution.Id;
                // New objects have Id 0 until saved, so a nonzero Id shows that SaveChanges filled
                // the generated key.
                Assert.NotEqual(0, typeId);
                Assert.NotEqual(0, institutionId);
            }
            // A second unit of work reads from the database, not from the first one's loaded
            // objects.
            using (var unitOfWork = new UnitOfWork())
            {
                var institution = new EducationalInstitutionDAO(unitOfWork).GetById(institutionId);
                Assert.Equal(typeId, institution.EducationalInstitutionType_Id);
                Assert.Equal("Автошкола ДОСААФ", institution.EducationalInstitutionType.Name);
                Assert.Equal("Переименовано", new EducationalInstitutionDAO(unitOfWork).GetById(1).Name);
                Assert.Equal("Инспекция г. Подольска", new EducationalInstitutionDAO(unitOfWork).GetById(1).Inspectorate.Name);
            }
        }

        [Fact]
        public void ExecuteQueryTakesNullArguments()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                const string sql = "select count(*) from EducationalInstitutionTypeSet where Name = isnull({0}, Name) and Id <= {1}";
                // With a null name, Name = Name holds for every row with a name, so the count
                // covers the types with Id up to 3: 3. The count also reads into both int and
                // long.
                Assert.Equal(3, unitOfWork.ExecuteQuery<int>(sql, null, 3L).Single());
                Assert.Equal(1L, unitOfWork.ExecuteQuery<long>(sql, "Колледж, техникум", 3L).Single());
                // max over no rows gives SQL null, which reads into long? as null.
                Assert.Null(unitOfWork.ExecuteQuery<long?>("select max(Id) from EducationalInstitutionTypeSet where Name = {0}", "нет такого").Single());
            }
        }

        [Fact]
        public void DatabaseErrorsComeAsApplicationException()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // The new institution has no inspectorate, so the insert breaks the NOT NULL rule
                // on the inspectorate_id column; PostgreSQL reports the unquoted column name in
                // lowercase.
                var institution = new EducationalInstitutionDAO(unitOfWork).Create();
                institution.Name = "Без инспекции";
                var error = Assert.Throws<ApplicationException>(() => unitOfWork.SaveChanges());
                Assert.Contains("inspectorate_id", error.InnerException.Message);
                // A failed save leaves the new object's Id at 0.
                Assert.Equal(0, institution.Id);
                // Errors from raw SQL, such as a missing table, are wrapped in the same way.
                Assert.Throws<ApplicationException>(() => unitOfWork.ExecuteQuery<int>("select * from NoSuchSet"));
            }
        }
    }
}
