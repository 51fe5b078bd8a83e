/*
 * Exercises the exam sync paths against the PostgreSQL database that TestDatabase creates for this
 * class. It covers three of them: a MERGE template from Consts run through the Stubs.SqlServer
 * connection, an upload and download through a separate sync service process reached from a second
 * application domain, and a protocol exported to a zipped file, rewritten by AsInstitutionFile as
 * an institution's reply and imported into a fresh database. CreateProtocol seeds the rows the
 * sync tests move. A fresh TestDatabase overwrites the static UnitOfWorkBase.ConnectionString, so
 * the tests that create one save that string first and restore it in finally. Test parallelization
 * is disabled for the assembly, so no two tests touch that shared state at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.SyncDB;
using IS.DaldeNia.Stubs.SqlServer;
using IS.DaldeNia.UI.Exam.Sync;
using Npgsql;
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
            // Makes seeded inspector 2 current before each test; the region code stays at its
            // default.
            database.LogInAs(2);
        }

        [Fact]
        public void StandInRunsTheInstitutionMergeAsInsertThenUpdate()
        {
            // A new Guid marks the rows this test writes, so the query below finds exactly the row
            // the MERGE produced.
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
                // Both rows carry Id 41. The first, with no birth date, is inserted; the second is
                // matched and updates LastName and BirthDate. Single below proves no second row
                // was inserted.
                foreach (var row in new[] { new object[] { 41L, "Орлов", DBNull.Value }, new object[] { 41L, "Орлова", new DateTime(2001, 5, 17) } })
                {
                    // The one command object is reused for every row, so each pass starts from an
                    // empty parameter list.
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
                // Institution_Id comes from @p0 (41), while Inspectorate_Id comes from the literal
                // 2 in the select list.
                Assert.Equal(41L, examinee.Institution_Id);
                Assert.Equal(2L, examinee.Inspectorate_Id);
            }
        }

        /// <summary>
        /// A protocol with one examinee and two exams (seeded exam types), one passed; its Id.
        /// </summary>
        private static long CreateProtocol(string number)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // The {1} argument fills both ProtocolDate and ExamDate. The returning clause
                // hands back the generated exam Id.
                var exam = unitOfWork.ExecuteQuery<long>("insert into ExamSet (ProtocolNumber, ProtocolDate, ExamDate, ExamPlace, Inspectorate_Id, Inspector_Id) values ({0}, {1}, {1}, 'г. Подольск', 2, 2) returning Id", number, new DateTime(2024, 3, 1)).Single();
                var examinee = unitOfWork.ExecuteQuery<long>("insert into ExamineeSet (LastName, FirstName, Name, BirthDate, Number, Inspectorate_Id) values ('Соколов', 'Сергей', 'Петрович', {0}, 7, 2) returning Id", new DateTime(1990, 1, 2)).Single();
                foreach (var passed in new[] { true, false })
                {
                    // The passed row uses exam type 2 and the failed one type 6, and their
                    // passwords differ ("pwTrue", "pwFalse"). EndDate and RightAnswers are set
                    // here so the download test can check that they return.
                    unitOfWork.ExecuteQuery<long>("insert into ExamineeExamSet (Exam_Id, Examinee_Id, TypeExam_Id, Category, ExamineePassword, StartDate, EndDate, Passed, RightAnswers) values ({0}, {1}, {2}, 'B', {3}, {4}, {5}, {6}, '1,2,3') returning Id",
                        exam, examinee, passed ? 2 : 6, "pw" + passed, new DateTime(2024, 3, 1, 10, 0, 0), new DateTime(2024, 3, 1, 10, 20, 0), passed).Single();
                }
                // The exam Id goes back to the caller; in the file import it reappears as the
                // imported protocol's Institution_Id.
                return exam;
            }
        }

        [Fact]
        public void ProtocolGoesUpToTheSyncServiceAndItsExamsComeBack()
        {
            // The protocol number is the key that both UploadTable and DownloadTable select by.
            var exam = CreateProtocol("С-77");
            // Dispose kills the service process and unloads the second domain, even when an
            // assertion fails.
            using (var service = new SyncServiceProcess())
            {
                var sync = service.CreateSyncMethods();
                // Each table in TablesToUpload must return 1 from UploadTable. Comparing the whole
                // sequences shows every table's result in one failure message.
                Assert.Equal(Consts.TablesToUpload.Select(table => 1), Consts.TablesToUpload.Select(table => sync.UploadTable(table, "С-77")));
                // The results are wiped in the local database, so the checks below pass only if
                // the download restores them from the service.
                new UnitOfWork().ExecuteQuery<int>("update ExamineeExamSet set Passed = null, EndDate = null, RightAnswers = null where Exam_Id = {0} returning 1", exam).ToList();

                // Both exam rows of the protocol come back. An unknown protocol number yields 0
                // rows, not an error.
                Assert.Equal(2, sync.DownloadTable("[dbo].[ExamineeExamSet]", "С-77"));
                Assert.Equal(0, sync.DownloadTable("[dbo].[ExamineeExamSet]", "С-78"));
            }
            using (var unitOfWork = new UnitOfWork())
            {
                var exams = unitOfWork.ExecuteQuery<ExamineeExam>("select * from ExamineeExamSet where Exam_Id = {0} order by Id", exam).ToList();
                // Ordering by Id keeps insertion order, so the passed row comes before the failed
                // one.
                Assert.Equal(new bool?[] { true, false }, exams.Select(e => e.Passed));
                Assert.All(exams, e => Assert.Equal(new DateTime(2024, 3, 1, 10, 20, 0), e.EndDate));
                Assert.All(exams, e => Assert.Equal("1,2,3", e.RightAnswers));
            }
        }

        [Fact]
        public void ProtocolExportedToAFileIsImportedIntoAnotherDatabase()
        {
            var source = UnitOfWorkBase.ConnectionString;
            // A uniquely named temporary folder keeps export and import files apart from other
            // runs; it is deleted with its contents in finally.
            var folder = Path.Combine(Path.GetTempPath(), "sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var institution = Guid.NewGuid();
            try
            {
                var exam = CreateProtocol("2024000012");
                var log = new SyncLog();
                // UploadTable returns the exported file's path. The collected log is attached to
                // the assertion message to show why no file appeared.
                var exported = new SyncFileManager(folder, log, 2, 2).UploadTable(exam);
                Assert.True(File.Exists(exported), string.Join(Environment.NewLine, log.Lines));
                var file = AsInstitutionFile(exported, institution);

                // Creating this TestDatabase points UnitOfWorkBase.ConnectionString at a new empty
                // database and logs in inspector 2, so the import writes there. Disposing it drops
                // that database.
                using (var fresh = new TestDatabase())
                {
                    var manager = new SyncFileManager(folder, log, 2, 2);
                    manager.ImportFromFile(file);
                    manager.Dispose();
                    Assert.True(log.Lines.Contains("Обмен данными завершен корректно"), string.Join(Environment.NewLine, log.Lines));
                    // After a clean import, the processed file must exist in the same folder under
                    // an "Archive" prefix.
                    Assert.True(File.Exists(Path.Combine(folder, "Archive" + Path.GetFileName(file))));
                    using (var unitOfWork = new UnitOfWork())
                    {
                        var protocol = unitOfWork.ExecuteQuery<Core.Data.Exam>("select * from ExamSet where Institution_Guid = {0}", institution).Single();
                        // The importer stores the sender's protocol Id as Institution_Id, keyed by
                        // the Guid taken from DbVersionSet.
                        Assert.Equal(exam, protocol.Institution_Id);
                        // The exported number "2024000012" is stored as "12" after import.
                        Assert.Equal("12", protocol.ProtocolNumber);
                        Assert.Equal(2L, protocol.Inspectorate_Id);
                        Assert.Equal(2L, protocol.Inspector_Id);
                        Assert.Equal("Соколов", unitOfWork.ExecuteQuery<Examinee>("select * from ExamineeSet where Institution_Guid = {0}", institution).Single().LastName);
                        // Exams are found by the institution's Guid and the sender's exam Id;
                        // ordering by Institution_Id puts the passed row first.
                        var exams = unitOfWork.ExecuteQuery<ExamineeExam>("select * from ExamineeExamSet where Institution_Guid = {0} and InstitutionExam_Id = {1} order by Institution_Id", institution, exam).ToList();
                        Assert.Equal(new bool?[] { true, false }, exams.Select(e => e.Passed));
                    }
                }
            }
            finally
            {
                UnitOfWorkBase.ConnectionString = source;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FileImportWithARowThatFailsEndsWithErrors()
        {
            var source = UnitOfWorkBase.ConnectionString;
            var folder = Path.Combine(Path.GetTempPath(), "sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var exported = new SyncFileManager(folder, new SyncLog(), 2, 2).UploadTable(CreateProtocol("2024000013"));
                // an education document type this database lacks fails the examinee's row; the exams after it load
                var file = AsInstitutionFile(exported, Guid.NewGuid(), table =>
                {
                    if (table.TableName == "ExamineeSet") table.Rows[0]["EducationDocumentType_Id"] = 999L;
                });
                // The form runs against a fresh database, and its log box is where the summary
                // line ends up.
                using (new TestDatabase())
                using (var form = new SynchronizationFileForm(false, null))
                {
                    form.Run(file);
                    Assert.Contains("Обмен данными завершен с ошибками.", form.logTB2.Text);
                }
            }
            finally
            {
                UnitOfWorkBase.ConnectionString = source;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The file an educational institution's program sends back for an exported protocol: the same
        /// rows, without this database's Institution columns, changed by <paramref name="change"/>, and with
        /// the institution's Guid in DbVersionSet after the exchange version.
        /// </summary>
        private static string AsInstitutionFile(string exported, Guid institution, Action<DataTable> change = null)
        {
            var received = new DataSet();
            using (var stream = new MemoryStream(File.ReadAllBytes(exported)))
            {
                // The export is a zip archive holding DataSet XML with its schema; the extracted
                // bytes are read as UTF-8.
                received.ReadXml(new StringReader(Encoding.UTF8.GetString(ZipMethods.Extract(stream).ToArray())), XmlReadMode.ReadSchema);
            }
            var tables = received.Tables.Cast<DataTable>().ToList();
            // A DataTable belongs to only one DataSet at a time, so the tables are listed and
            // detached from the received set before being added to the new one.
            received.Tables.Clear();
            var sent = new DataSet();
            foreach (var table in tables)
            {
                // Only the Institution columns a table has are removed; tables without them pass
                // through unchanged.
                foreach (var column in new[] { "Institution_Id", "Institution_Guid" }.Where(table.Columns.Contains))
                {
                    table.Columns.Remove(column);
                }
                change?.Invoke(table);
                sent.Tables.Add(table);
                // DbVersionSet is added right after vwExamSyncVersion. It holds the institution's
                // Guid and the version from that view's first row and first column; it throws if
                // the view table is empty.
                if (table.TableName == "vwExamSyncVersion")
                {
                    var version = sent.Tables.Add("DbVersionSet");
                    version.Columns.Add("Guid", typeof(Guid));
                    version.Columns.Add("Version", typeof(int));
                    version.Rows.Add(institution, table.Rows[0][0]);
                }
            }
            var text = new StringBuilder();
            sent.WriteXml(new StringWriter(text), XmlWriteMode.WriteSchema);
            // The reply is written next to the export with an "Institution" prefix, so the
            // archived copy is named "Archive" + "Institution" + the exported name.
            var file = Path.Combine(Path.GetDirectoryName(exported), "Institution" + Path.GetFileName(exported));
            File.WriteAllBytes(file, ZipMethods.Archive(text).ToArray());
            return file;
        }

        private class SyncLog : IExamSyncFileLog
        {
            /// <summary>
            /// The log lines are kept in order, and the tests read them to check the final status
            /// line.
            /// </summary>
            public readonly List<string> Lines = new List<string>();

            public void WriteLog(string info)
            {
                Lines.Add(info);
            }
        }

        /// <summary>
        /// The sync service stand-in run as a process on a free loopback port. The program reads the
        /// service's address from its configuration (which Mono does not reload), so its sync client
        /// runs in an application domain whose configuration names that port.
        /// </summary>
        private sealed class SyncServiceProcess : IDisposable
        {
            private readonly Process _process;
            private readonly string _configFile = Path.GetTempFileName();
            private AppDomain _domain;
            private RemoteSyncMethods _sync;

            public SyncServiceProcess()
            {
                // Port 0 lets the system choose a free loopback port. The listener is stopped
                // right away so the service process can bind that port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyncService.Stub.exe");
                _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
                // ReadLine blocks until the service prints its endpoint, so the constructor
                // returns only after the service is listening on the chosen port.
                Assert.StartsWith("Sync service: net.tcp://127.0.0.1:" + port + "/", _process.StandardOutput.ReadLine());
                var config = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                // Every loopback net.tcp endpoint in the test's configuration is rewritten to the
                // chosen port, and the result is saved to the temporary file the second domain
                // will read.
                File.WriteAllText(_configFile, Regex.Replace(config, @"net\.tcp://127\.0\.0\.1:\d+/", "net.tcp://127.0.0.1:" + port + "/"));
            }

            /// <summary>
            /// The program's SyncMethods, on this test's database, talking to this service.
            /// </summary>
            public RemoteSyncMethods CreateSyncMethods()
            {
                _domain = AppDomain.CreateDomain("sync", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = _configFile });
                // The object is created inside the new domain. Being a MarshalByRefObject, it is
                // reached here through a proxy, so its calls run with that domain's configuration.
                _sync = (RemoteSyncMethods)_domain.CreateInstanceAndUnwrap(typeof(RemoteSyncMethods).Assembly.FullName, typeof(RemoteSyncMethods).FullName);
                // Static state is separate in each application domain, so the test database's
                // connection string has to be set again inside the new domain.
                _sync.Open(UnitOfWorkBase.ConnectionString);
                return _sync;
            }

            public void Dispose()
            {
                // The domain is null if CreateSyncMethods was never called; then only the process
                // and the config file are cleaned up.
                if (_domain != null)
                {
                    _sync.Dispose();
                    AppDomain.Unload(_domain);
                }
                // WaitForExit after Kill ensures the process has ended before the config file is
                // deleted.
                _process.Kill();
                _process.WaitForExit();
                File.Delete(_configFile);
            }
        }

        /// <summary>
        /// SyncMethods in the application domain of SyncServiceProcess.
        /// </summary>
        public sealed class RemoteSyncMethods : MarshalByRefObject, IDisposable
        {
            private SyncMethods _sync;

            public void Open(string connectionString)
            {
                // Runs in the second domain, whose static connection string is still unset until
                // this call.
                UnitOfWorkBase.ConnectionString = connectionString;
                _sync = new SyncMethods();
            }

            public int UploadTable(string tableName, string protocolNumber)
            {
                return _sync.UploadTable(tableName, protocolNumber);
            }

            public int DownloadTable(string tableName, string protocolNumber)
            {
                return _sync.DownloadTable(tableName, protocolNumber);
            }

            public void Dispose()
            {
                _sync.Dispose();
                // Npgsql pools are static in this domain, so TestDatabase.Dispose, which clears
                // only the test domain's pools, does not reach these connections.
                NpgsqlConnection.ClearAllPools();
            }
        }
    }
}
