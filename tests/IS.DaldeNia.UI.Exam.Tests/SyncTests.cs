using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.SyncDB;
using IS.DaldeNia.Stubs.SqlServer;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// Sync by file and by the web service: the SQL Server stand-in, the file export and import, and the
    /// upload and download through the sync service stand-in.
    /// </summary>
    public class SyncTests : IClassFixture<TestDatabase>
    {
        public SyncTests(TestDatabase database)
        {
            database.LogInAs(2);
        }

        [Fact]
        public void StandInRunsTheInstitutionMergeAsInsertThenUpdate()
        {
            var institution = Guid.NewGuid();
            using (var connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString()))
            {
                connection.Open();
                // The MERGE that SyncFileManager.ImportFromFile builds for a row of ExamineeSet.
                var merge = new SqlCommand(string.Format(Consts.GetMergeExamInsertCommand(connection, "ExamineeSet"), "ExamineeSet",
                    "@p0 AS [Id],@p1 AS [LastName],@p2 AS [BirthDate],'" + institution + "' AS Institution_Guid,@p0 AS Institution_Id,2 AS Inspectorate_Id",
                    "o.[LastName] = n.[LastName],o.[BirthDate] = n.[BirthDate]",
                    "[LastName],[BirthDate],Institution_Guid,Institution_Id,Inspectorate_Id",
                    "n.[LastName],n.[BirthDate],n.Institution_Guid,n.Institution_Id,n.Inspectorate_Id", "ExamineeSet"), connection);
                foreach (var row in new[] { new object[] { 41L, "Орлов", DBNull.Value }, new object[] { 41L, "Орлова", new DateTime(2001, 5, 17) } })
                {
                    merge.Parameters.Clear();
                    merge.Parameters.AddWithValue("@p0", row[0]);
                    merge.Parameters.AddWithValue("@p1", row[1]);
                    merge.Parameters.AddWithValue("@p2", row[2]);
                    merge.ExecuteNonQuery();
                }
            }
            using (var unitOfWork = new UnitOfWork())
            {
                var examinee = unitOfWork.ExecuteQuery<Examinee>("select * from ExamineeSet where Institution_Guid = {0}", institution).Single();
                Assert.Equal("Орлова", examinee.LastName);
                Assert.Equal(new DateTime(2001, 5, 17), examinee.BirthDate);
                Assert.Equal(41L, examinee.Institution_Id);
                Assert.Equal(2L, examinee.Inspectorate_Id);
            }
        }
    }
}
