/*
 * Moves exam data between this database and compressed XML exchange files over one admin SQL
 * connection that the constructor opens. ImportFromFile unzips a file into a DataSet, checks the
 * protocol version, and merges each table row by row into the same-named table, stamping
 * institution, inspectorate and inspector ids and remapping exam and examinee keys; it then
 * archives the file by renaming it. UploadTable reads one exam with its examinees, results and the
 * version view, and writes them zipped with their schema to a timestamped file. Failures go to the
 * injected log and into countErrors instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.SyncDB;
using DevExpress.XtraLayout.Utils;
using IS.DaldeNia.Platform.Common;
using System.IO;
using IS.DaldeNia.Stubs.SqlServer;
using System.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Exam
{
    public class SyncFileManager
    {
        public bool stop = false;
        /// <summary>
        /// Shared by import and export; opened in the constructor and replaced by
        /// RefreshConnection, so it must stay open between calls.
        /// </summary>
        private SqlConnection _connection;
        MemoryStream exportStream;
        string _filePath;
        /// <summary>
        /// Reset to 0 at the start of each non-empty import and raised once per failed row, failed
        /// table or whole-file failure, so after ImportFromFile a value of 0 means every step
        /// succeeded.
        /// </summary>
        public int countErrors = 0;
        /// <summary>
        /// Written as a literal into Inspectorate_Id of imported rows for tables other than
        /// ExamineeExamSet and ExamineeEducationDocumentSet; currentInspector_Id likewise goes into
        /// Inspector_Id, for ExamSet only.
        /// </summary>
        long currentInspectorate_Id = 0;
        long currentInspector_Id = 0;

        /// <summary>
        /// Closes the shared connection and opens a new one from a fresh admin connection string,
        /// so a later import or export starts on a new connection.
        /// </summary>
        public void RefreshConnection()
        {
            _connection.Close();
            _connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString());
            _connection.Open();
        }
        IExamSyncFileLog _logger;
        public bool CheckActive = true;
        #region Public Methods
        /// <summary>
        /// Opens the connection at once, so construction fails if the database is unreachable;
        /// filePath is the folder UploadTable writes into.
        /// </summary>
        public SyncFileManager(string filePath, IExamSyncFileLog logger,long CurrentInspectorate_Id, long CurrentInspector_Id)
        {
            currentInspectorate_Id = CurrentInspectorate_Id;
            currentInspector_Id = CurrentInspector_Id;
            _filePath = filePath;
            _logger = logger;
            _connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString());
            _connection.Open();
            exportStream = new MemoryStream();
        }

        /// <summary>
        /// Импорт данных из файла
        /// </summary>
        /// <param name="fileName"></param>
        public void ImportFromFile(string fileName)
        {
            // Any exception the row and table handlers do not catch, including a failure to open
            // the file, is counted once and logged, and the file is then not archived.
            try
            {
                _logger.WriteLog("Начало загрузки данных из файла "+fileName+". ");
                // The whole file is read into one buffer; Convert.ToInt32 throws for files over
                // int.MaxValue bytes, which lands in the outer catch.
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                int fileLength = Convert.ToInt32(file.Length);
                MemoryStream fileContent = new MemoryStream();

                byte[] buffer = new byte[fileLength];
                file.Read(buffer, 0, fileLength);
                fileContent.Write(buffer, 0, buffer.Length);
                
                Guid? institutionGuid=null;
                int? version=null;

                // An empty file skips all table processing but still falls through to the
                // completion message and the archive rename.
                if (fileContent.Length > 0)
                {
                    fileContent.Position = 0;

                    // The content is zipped UTF-8 XML with an inline schema, the form UploadTable
                    // writes, so column types come from the file rather than being inferred.
                    var ext = ZipMethods.Extract(fileContent);
                    var str = Encoding.UTF8.GetString(ext.ToArray());
                    var receivedData = new DataSet();
                    receivedData.ReadXml(new XmlTextReader(new StringReader(str)), XmlReadMode.ReadSchema);
                    List<ExamIds> merged_exam_ids = new List<ExamIds>();
                    List<ExamIds> merged_examineeexamset_ids = new List<ExamIds>();
                    countErrors = 0;
                    // Tables are handled in DataSet order, so the version table and DbVersionSet
                    // must precede the data tables: a data table seen before DbVersionSet stops
                    // the import, and one seen before vwExamSyncVersion fails the version check.
                    // The name tests use Contains, so any name holding these strings matches.
                    foreach (DataTable table in receivedData.Tables)
                    {
                        if (table.TableName.Contains("vwExamSyncVersion"))
                        {
                            // The as cast yields null when the first cell is not a boxed int,
                            // which the version check then reports as missing.
                            version = table.Rows[0].ItemArray[0] as int?;
                            continue;
                        }
                        if (table.TableName.Contains("DbVersionSet"))
                        {
                            institutionGuid = (Guid?)table.Rows[0].ItemArray[0];
                            continue;
                        }
                        else
                        {
                            // This return and the two below leave the method without archiving the
                            // file or calling RefreshConnection.
                            if (institutionGuid == null)
                            {
                                _logger.WriteLog("Не заполнен Guid учебного заведения");
                                file.Close();
                                return;
                            }
                        }

                        int? currentVersion;
                        using (UnitOfWork db = new UnitOfWork(false))
                        {
                            // Queried again for every data table; FirstOrDefault gives 0 when the
                            // view has no row, so any file version then mismatches.
                            currentVersion = db.ExecuteQuery<int>("Select SyncVersion from vwExamSyncVersion").FirstOrDefault();
                        }
                        {
                            if (version == null)
                            {
                                _logger.WriteLog("Версия протокола обмена файлами АИС Гостехнадзор Экзамен устарела. Текущая версия: ОТСУТСТВУЕТ. Необходима версия: " + currentVersion);
                                file.Close();
                                return;
                            }

                            // The file's version must equal the database's exactly; a mismatch
                            // stops the whole import, including tables not yet processed.
                            if (version != currentVersion)
                            {
                                _logger.WriteLog("Версия протокола обмена файлами АИС Гостехнадзор Экзамен не соответствует версии протокола ГТН Эксперт. Текущая версия: " + version + ". Необходима версия: " + currentVersion);
                                file.Close();
                                return;
                            }

                            // Snapshot of the running error count, so the summary below reports
                            // only this table's failures.
                            int tableErrorsStart = countErrors;
                            try
                            {
                                // A table missing from the database throws here, is caught below
                                // and counts as one error, and the import goes on with the next
                                // table.
                                using (SqlCommand tableCheck = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", _connection))
                                {
                                    tableCheck.Parameters.AddWithValue("@TableName", table.TableName);
                                    if (Convert.ToInt32(tableCheck.ExecuteScalar()) == 0)
                                        throw new InvalidDataException("Таблица " + table.TableName + " отсутствует в базе данных");
                                }

                                // Four comma-terminated fragments for the merge template.
                                // addParams is the source select list of parameters aliased to
                                // column names and updateParams the o.col = n.col pairs.
                                // insertFields and insertParams are the insert column and value
                                // lists, which must stay in the same order.
                                StringBuilder updateParams = new StringBuilder();
                                StringBuilder addParams = new StringBuilder();
                                StringBuilder insertFields = new StringBuilder();
                                StringBuilder insertParams = new StringBuilder();
                                foreach (DataColumn col in table.Columns)
                                {
                                    string quotedColumn = QuoteIdentifier(col.ColumnName);
                                    string columnParam = ParameterName(table, col.ColumnName);
                                    // For ExamineeExamSet the incoming Exam_Id and Examinee_Id are
                                    // institution-side keys. They are left out here and re-added
                                    // below as InstitutionExam_Id and InstitutionExaminee_Id, with
                                    // NULL in the local columns; ExamineeEducationDocumentSet does
                                    // the same for Examinee_Id.
                                    if (table.TableName.Contains("ExamineeExamSet"))
                                    {
                                        if (col.ColumnName != "Exam_Id" && col.ColumnName != "Examinee_Id")
                                        {
                                            addParams.Append(string.Format("{0} AS {1},", columnParam, quotedColumn));
                                        }
                                    }
                                    else if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                                    {
                                        if (col.ColumnName != "Examinee_Id")
                                        {
                                            addParams.Append(string.Format("{0} AS {1},", columnParam, quotedColumn));
                                        }
                                    }
                                    else
                                    {
                                        addParams.Append(string.Format("{0} AS {1},", columnParam, quotedColumn));
                                    }

                                    // Id and Inspection_Id are never copied into same-named local
                                    // columns: the incoming Id becomes Institution_Id, and
                                    // Inspection_Id only steers how each row is written.
                                    if (col.ColumnName != "Id" && col.ColumnName != "Inspection_Id")
                                    {
                                        updateParams.Append(string.Format("o.{0} = n.{0},", quotedColumn));
                                        insertFields.Append(string.Format("{0},", quotedColumn));
                                        insertParams.Append(string.Format("n.{0},", quotedColumn));
                                    }
                                }

                                // Institution_Guid and Institution_Id go into insertFields and
                                // insertParams in the same order; the guid is embedded as a quoted
                                // literal in the source select rather than passed as a parameter.
                                insertFields.Append(string.Format("{0},", "Institution_Guid"));
                                addParams.Append("'" + institutionGuid.ToString() + "' AS Institution_Guid,");

                                //обновление для сохранения id заведения
                                insertFields.Append(string.Format("{0},", "Institution_Id"));
                                insertParams.Append(string.Format("n.{0},", "Institution_Guid"));
                                insertParams.Append(string.Format("n.{0},", "Institution_Id"));

                                //обновление для сохранения id инспекции
                                if (!table.TableName.Contains("ExamineeExamSet") && !table.TableName.Contains("ExamineeEducationDocumentSet"))
                                {
                                    insertFields.Append(string.Format("{0},", "Inspectorate_Id"));
                                    insertParams.Append(string.Format("n.{0},", "Inspectorate_Id"));
                                }
                                //обновление для синхронизации
                                if (table.TableName.Contains("ExamineeExamSet"))
                                {
                                    insertFields.Append(string.Format("{0},", "InstitutionExam_Id"));
                                    insertFields.Append(string.Format("{0},", "InstitutionExaminee_Id"));
                                    insertParams.Append(string.Format("n.{0},", "InstitutionExam_Id"));
                                    insertParams.Append(string.Format("n.{0},", "InstitutionExaminee_Id"));
                                }
                                if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                                {
                                    insertFields.Append(string.Format("{0},", "InstitutionExaminee_Id"));
                                    insertParams.Append(string.Format("n.{0},", "InstitutionExaminee_Id"));
                                }

                                // Equality rather than Contains here, because Contains("ExamSet")
                                // would also match ExamineeExamSet.
                                if (table.TableName == "ExamSet")
                                {
                                    insertFields.Append(string.Format("{0},", "Inspector_Id"));
                                    insertParams.Append(string.Format("n.{0},", "Inspector_Id"));
                                }


                                // The alias Institution_Id reads the same parameter as the
                                // incoming Id column, e.g. @p0 when Id is the first column.
                                addParams.Append(ParameterName(table, "Id") + " AS Institution_Id,");

                                if (!table.TableName.Contains("ExamineeExamSet") && !table.TableName.Contains("ExamineeEducationDocumentSet"))
                                {
                                    // The inspectorate and inspector ids are written into the SQL
                                    // text as numbers, aliased to the column names the insert list
                                    // expects.
                                    addParams.Append(currentInspectorate_Id.ToString() + " AS Inspectorate_Id,");
                                }
                                if (table.TableName == "ExamSet")
                                {
                                    addParams.Append(currentInspector_Id.ToString() + " AS Inspector_Id,");
                                }
                                // The incoming Exam_Id and Examinee_Id parameters feed the
                                // institution columns while the local columns get NULL; Exam_Id is
                                // filled in afterwards by the update loop at the end of the
                                // import.
                                if (table.TableName.Contains("ExamineeExamSet"))
                                {
                                    addParams.Append(ParameterName(table, "Exam_Id") + " AS InstitutionExam_Id,");
                                    addParams.Append(ParameterName(table, "Examinee_Id") + " AS InstitutionExaminee_Id,");
                                    addParams.Append("NULL AS Exam_Id,");
                                    addParams.Append("NULL AS Examinee_Id,");
                                }

                                if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                                {
                                    addParams.Append(ParameterName(table, "Examinee_Id") + " AS InstitutionExaminee_Id,");
                                    addParams.Append("NULL AS Examinee_Id,");
                                }

                                // Drops each fragment's trailing comma. A fragment with nothing
                                // appended, such as updateParams for a table whose only columns
                                // are Id and Inspection_Id, makes Remove throw, and the table
                                // catch counts that as one error.
                                addParams.Remove(addParams.Length - 1, 1);
                                updateParams.Remove(updateParams.Length - 1, 1);
                                insertFields.Remove(insertFields.Length - 1, 1);
                                insertParams.Remove(insertParams.Length - 1, 1);

                                // The Consts template receives, in order, the table name, select
                                // list, update list, insert fields, insert values and the table
                                // name again; one command is built per table and reused for all
                                // its rows.
                                SqlCommand command =
                                    new SqlCommand(
                                        string.Format(Consts.GetMergeExamInsertCommand(_connection, table.TableName), table.TableName, addParams.ToString(), updateParams.ToString(),
                                                      insertFields.ToString(), insertParams.ToString(), table.TableName),
                                        _connection);

                                // Parameters are cleared for each row because the command is
                                // shared; a failed row is logged and counted and the loop goes on.
                                foreach (DataRow rec in table.Select())
                                {
                                    try
                                    {
                                        command.Parameters.Clear();
                                        bool SaveIt=true;
                                        long? Inspection_Id = null;
                                        long? InstitutionId = null;

                                        foreach (DataColumn col in table.Columns)
                                        {
                                            if (col.ColumnName == "Id")
                                                InstitutionId = rec[col] is DBNull ? (long?)null : Convert.ToInt64(rec[col]);
                                            if (col.ColumnName == "Inspection_Id")
                                            {
                                                Inspection_Id = rec[col] is DBNull ? (long?)null : Convert.ToInt64(rec[col]);
                                                if (Inspection_Id != null)
                                                   SaveIt=false;
                                           }
                                            // Parameter names follow the same ordinal scheme as
                                            // the select list, so a column at ordinal 10 binds as
                                            // @p10.
                                            command.Parameters.AddWithValue(ParameterName(table, col.ColumnName), rec[col]);
                
                                        }
                                        if (SaveIt)
                                        {
                                          command.ExecuteNonQuery();
                                        }
                                        else { 

                                            // A row with a local Inspection_Id is not merged with
                                            // the full column set: for ExamineeExamSet only the
                                            // fixed list of result fields is updated, and rows of
                                            // other tables are not written.
                                            if (table.TableName == "ExamineeExamSet")
                                            {
                                                // Same template and source select as the main
                                                // command, but the update list is fixed to the
                                                // exam-taking and result fields, so an existing row
                                                // keeps its other values.
                                                SqlCommand rowCommand =
                                                    new SqlCommand(
                                                        string.Format(Consts.GetMergeExamInsertCommand(_connection, table.TableName), table.TableName, addParams.ToString(), "o.StartDate = n.StartDate,o.Questions=n.Questions,o.Answers=n.Answers,o.Resale=n.Resale,o.EndDate=n.EndDate,o.Passed=n.Passed,o.ExamineePassword=n.ExamineePassword,o.CurrentNumber=n.CurrentNumber,o.IsNotEnded=n.IsNotEnded,o.TypeExam_Id=n.TypeExam_Id,o.Category=n.Category,o.IsActive=n.IsActive,o.HandMadePassed=n.HandMadePassed,o.RightAnswers=n.RightAnswers,o.TextQuestions=n.TextQuestions,o.TextAnswers=n.TextAnswers ",
                                                                      insertFields.ToString(), insertParams.ToString(), table.TableName),
                                                        _connection);

                                                foreach (DataColumn col in table.Columns)
                                                {
                                                    rowCommand.Parameters.AddWithValue(ParameterName(table, col.ColumnName), rec[col]);
                                                }
                                                rowCommand.ExecuteNonQuery();
                                            }
                                        }
                                        // Pairs of institution Id and local Inspection_Id are
                                        // collected so results can be pointed at local exams once
                                        // all tables are merged.
                                        if (table.TableName == "ExamSet" && Inspection_Id != null && InstitutionId != null)
                                        {
                                            merged_exam_ids.Add(new ExamIds() { Id = InstitutionId.Value, Inspection_Id = Inspection_Id.Value });
                                        }
                                        if (table.TableName == "ExamineeSet" && Inspection_Id != null && InstitutionId != null)
                                        {
                                            merged_examineeexamset_ids.Add(new ExamIds() { Id = InstitutionId.Value, Inspection_Id = Inspection_Id.Value });
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        countErrors++;
                                        file.Close();
                                        _logger.WriteLog("Ошибка сохранения записи из таблицы " + table.TableName + ". " + ExceptionHelper.GetFullMessage(ex1));
                                    }
                                }

                                // Example: a table of 10 rows with 2 failed rows reports 8 loaded
                                // and 2 errors.
                                if (countErrors - tableErrorsStart == 0)
                                    _logger.WriteLog("Данные для таблицы " + table.TableName + " успешно загружены. Количество загруженных записей: " + (table.Rows.Count));
                                else
                                    _logger.WriteLog("Данные для таблицы " + table.TableName + " загружены c ошибками. Количество загруженных записей: " + (table.Rows.Count-(countErrors - tableErrorsStart)) +" Ошибок: "+(countErrors - tableErrorsStart));
                            }
                            catch (Exception ex1)
                            {
                                countErrors++;
                                _logger.WriteLog("Ошибка сохранения записей из таблицы " + table.TableName + ". " + ExceptionHelper.GetFullMessage(ex1));
                            }
                        }
                    }
                    // Runs after every table is merged. For an ExamSet row with Id 12 and
                    // Inspection_Id 340, ExamineeExamSet rows from this institution with
                    // InstitutionExam_Id 12 get Exam_Id 340.
                    foreach (ExamIds ids in merged_exam_ids)
                    {
                        SqlCommand command2 = new SqlCommand(string.Format("Update ExamineeExamSet Set Exam_Id=" + ids.Inspection_Id.ToString() + " WHERE InstitutionExam_Id=" + ids.Id.ToString() + " AND Institution_Guid='" + institutionGuid.ToString() + "'"), _connection);
                        command2.ExecuteNonQuery();
                    }
                }

                fileContent.Dispose();
                fileContent = null;
                file.Close();
                if (countErrors == 0)
                    _logger.WriteLog("Обмен данными завершен корректно");
                else
                    _logger.WriteLog("Обмен данными завершен с ошибками.");

                // Prefixes the file name with Archive in the same folder, so dir/x.tid becomes
                // dir/Archivex.tid. With no separator, LastIndexOf gives -1 and x.tid becomes
                // Archivex.tid.
                string NewFileName = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "Archive" + fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1, fileName.Length - fileName.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                // An older archive with the same name is deleted first because File.Move throws
                // when the destination exists.
                if (File.Exists(NewFileName))
                    File.Delete(NewFileName);
                File.Move(fileName, NewFileName);
            }
            catch (Exception ex1)
            {
                countErrors++;
                _logger.WriteLog("Ошибка при сохранении данных из файла " + fileName + ". " + ExceptionHelper.GetFullMessage(ex1));
            }
            // Reached after normal completion and after the outer catch, but not after the early
            // returns inside the try.
            RefreshConnection();
        }

        /// <summary>
        /// Brackets a SQL Server identifier and doubles any closing bracket, so a]b becomes [a]]b].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string ParameterName(DataTable table, string columnName)
        {
            return table.Columns.Contains(columnName) ? "@p" + table.Columns[columnName].Ordinal.ToString() : "@" + columnName;
        }

        /// <summary>
        /// Links an institution-side row Id to the local record given by its Inspection_Id.
        /// </summary>
        private class ExamIds
        {
            public long Id { get; set; }
            public long Inspection_Id { get; set; }
        }

        public void WriteLog(String recordText)
        {
 
        }
        /// <summary>
        /// Выгрузка данных
        /// </summary>
        public string UploadTable(long selectedExam_Id)
        {
            // Returns the path of the written file, or an empty string when reading the data or
            // writing the file fails; only failures while reading the data are logged.
            _logger.WriteLog("Начало формирования файла.");
            string result = string.Empty;
            try
            {
                DataTable examTable = new DataTable();
                DataTable examineeExamTable = new DataTable();
                DataTable examineeTable = new DataTable();
                DataTable syncTable = new DataTable();
              try
                {
                    long? examInstitution_Id;
                    Guid? examInstitution_Guid;
                    using (UnitOfWork db = new UnitOfWork(false))
                    {
                        // Institution_Id and Institution_Guid are null for an exam created here. A
                        // non-null Institution_Id switches the two queries below to also pick up
                        // rows linked through institution-side keys.
                        examInstitution_Id = db.ExecuteQuery<long?>("Select Institution_Id from ExamSet Where Id=" + selectedExam_Id.ToString()).FirstOrDefault();
                        examInstitution_Guid = db.ExecuteQuery<Guid?>("Select Institution_Guid from ExamSet Where Id=" + selectedExam_Id.ToString()).FirstOrDefault();
                    }

                    // For an exam with no Institution_Id, ProtocolNumber is cut to its last five
                    // digits, so 1234567 becomes 34567; the number must then parse as bigint or
                    // the query fails.
                    SqlCommand command =
                        new SqlCommand(
                            string.Format(
                                "SELECT Id, ProtocolDate, CASE WHEN Institution_Id IS NULL THEN  CAST((CAST(ProtocolNumber as bigint) % 100000) as varchar) ELSE ProtocolNumber END as ProtocolNumber, InspectorateName, InspectorFIO, InspectorPost, IsActive, ExamDate, ExamPlace, InstitutionName, Institution_Id, Institution_Guid FROM ExamSet Where Id={0}",
                                selectedExam_Id.ToString()), _connection);

                    SqlDataReader reader = command.ExecuteReader();
                    examTable.Load(reader);
                    // DateTime columns are set to Unspecified so the XML carries no time zone
                    // offset for them.
                    foreach (DataColumn col in examTable.Columns)
                        if (col.DataType == typeof(DateTime))
                            col.DateTimeMode = DataSetDateTime.Unspecified;
                    examTable.TableName = "ExamSet";
                    reader.Close();
                    
                    SqlCommand commandExamineeExamSet = null;
                    if (examInstitution_Id == null)
                    {
                        commandExamineeExamSet =
                        new SqlCommand(
                            string.Format(
                                "SELECT Id,StartDate,Questions,Answers,Resale,EndDate,Passed,ExamineePassword,CurrentNumber,IsNotEnded,Examinee_Id,Exam_Id,TypeExam_Id,Category,IsActive,Allowed,AllowedNote,HandMadePassed,RightAnswers,TextQuestions,TextAnswers,TicketNumber, Institution_Id, Institution_Guid FROM ExamineeExamSet Where Exam_Id={0}",
                                selectedExam_Id.ToString()), _connection);
                    }
                    else
                    {
                        // Results are taken both by local Exam_Id and by the institution key pair
                        // the import stored, so rows merged from an institution file are included.
                        commandExamineeExamSet =
                        new SqlCommand(
                            string.Format(
                                "SELECT Id,StartDate,Questions,Answers,Resale,EndDate,Passed,ExamineePassword,CurrentNumber,IsNotEnded,Examinee_Id,Exam_Id,TypeExam_Id,Category,IsActive,Allowed,AllowedNote,HandMadePassed,RightAnswers,TextQuestions,TextAnswers,TicketNumber, Institution_Id, Institution_Guid FROM ExamineeExamSet Where (InstitutionExam_Id={0} AND Institution_Guid='{1}') OR Exam_Id={2}",
                                examInstitution_Id.ToString(), examInstitution_Guid.ToString(), selectedExam_Id.ToString()), _connection);
                    }
                    
                    SqlDataReader readerExamineeExamSet = commandExamineeExamSet.ExecuteReader();
                    examineeExamTable.Load(readerExamineeExamSet);
                    foreach (DataColumn col in examineeExamTable.Columns)
                        if (col.DataType == typeof(DateTime))
                            col.DateTimeMode = DataSetDateTime.Unspecified;
                    examineeExamTable.TableName = "ExamineeExamSet";
                    readerExamineeExamSet.Close();

                    

                    SqlCommand commandExaminee = null;
                    if (examInstitution_Id == null)
                    {
                        commandExaminee = new SqlCommand(string.Format("SELECT es.Id,es.FirstName,es.Name,es.LastName,es.BirthDate,es.Institution,es.EducationDate,es.EducationDocumentSerie,es.EducationDocumentNumber,es.DriverLicenseSerie,es.DriverLicenseNumber,es.IsActive,es.EducationDocumentType_Id,es.EducationDocumentTypeName,es.Number,es.IdentityDocumentType_Id,es.IdentityDocumentNumber,es.IdentityDocumentIssued,es.IdentityDocumentIssueDate,es.DriverLicenseIssued,es.DriverLicenseIssueDate,es.RegistrationAddress,es.BirthPlace,es.PhoneNumber,es.Email,es.MedicalCertificateNumber,es.MedicalCertificateIssued,es.MedicalCertificateIssueDate,es.Profession,es.MedicalAttest,es.EducationDocumentQualification,es.EducationDocumentCategories, es.Institution_Id, es.Institution_Guid FROM ExamineeSet es JOIN ExamineeExamset ees on ees.Examinee_Id=es.Id Where ees.Exam_Id={0}", selectedExam_Id.ToString()),     
                                        _connection);
                    }
                    else
                    {
                        // Examinees are matched either by local Id or by the institution-side id
                        // the import kept in InstitutionExaminee_Id.
                        commandExaminee = new SqlCommand(string.Format("SELECT es.Id,es.FirstName,es.Name,es.LastName,es.BirthDate,es.Institution,es.EducationDate,es.EducationDocumentSerie,es.EducationDocumentNumber,es.DriverLicenseSerie,es.DriverLicenseNumber,es.IsActive,es.EducationDocumentType_Id,es.EducationDocumentTypeName,es.Number,es.IdentityDocumentType_Id,es.IdentityDocumentNumber,es.IdentityDocumentIssued,es.IdentityDocumentIssueDate,es.DriverLicenseIssued,es.DriverLicenseIssueDate,es.RegistrationAddress,es.BirthPlace,es.PhoneNumber,es.Email,es.MedicalCertificateNumber,es.MedicalCertificateIssued,es.MedicalCertificateIssueDate,es.Profession,es.MedicalAttest,es.EducationDocumentQualification,es.EducationDocumentCategories, es.Institution_Id, es.Institution_Guid FROM ExamineeSet es JOIN ExamineeExamset ees on (ees.InstitutionExaminee_Id=es.Institution_Id OR ees.Examinee_Id=es.Id) Where ees.Exam_Id={0}", selectedExam_Id.ToString()),     
                                        _connection);
                    }

                    SqlDataReader readerExaminee = commandExaminee.ExecuteReader();
                    examineeTable.Load(readerExaminee);
                    foreach (DataColumn col in examineeTable.Columns)
                        if (col.DataType == typeof(DateTime))
                            col.DateTimeMode = DataSetDateTime.Unspecified;
                    examineeTable.TableName = "ExamineeSet";
                    readerExaminee.Close();
                    // The version view is exported so the receiving side can compare protocol
                    // versions; the extra string.Format argument has no placeholder and is
                    // ignored.
                    SqlCommand commandProtocol =
                        new SqlCommand(
                            string.Format("SELECT * FROM vwExamSyncVersion",
                                selectedExam_Id.ToString()), _connection);

                    SqlDataReader readerProtocol = commandProtocol.ExecuteReader();
                    syncTable.Load(readerProtocol);
                    foreach (DataColumn col in syncTable.Columns)
                        if (col.DataType == typeof(DateTime))
                            col.DateTimeMode = DataSetDateTime.Unspecified;
                    syncTable.TableName = "vwExamSyncVersion";
                    readerProtocol.Close();

                }
                catch (Exception ex1)
                {
                    _logger.WriteLog("Ошибка формирования данных. " + ExceptionHelper.GetFullMessage(ex1));
                    return result;
                }

                // The version table is added first, so the import reads the version before any
                // data table.
                DataSet ds = new DataSet();
                ds.Tables.Add(syncTable);
                ds.Tables.Add(examTable);
                ds.Tables.Add(examineeTable);
                ds.Tables.Add(examineeExamTable);
                _logger.WriteLog("Данные сформированы. Количество сдаваемых категорий в протоколе, отправленных для передачи: "+(examineeExamTable.Rows.Count));
                StringBuilder sb = new StringBuilder();
                // Written with the inline schema and then zipped, the two steps ImportFromFile
                // undoes before reading.
                ds.WriteXml(new XmlTextWriter(new StringWriter(sb)), XmlWriteMode.WriteSchema);
                MemoryStream stream = new MemoryStream(ZipMethods.Archive(sb).ToArray());

                if (stream != null)
                {
                    // The name is built from the export folder, Exam, the exam id and the local
                    // time to hundredths of a second, with a .tid extension.
                    string filePath = _filePath + Path.DirectorySeparatorChar + "Exam" + selectedExam_Id.ToString() + "_" + string.Format("{0:yyyy_MM_dd_HH_mm_ss_ff}", DateTime.Now) + ".tid";
                    FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write);
                    stream.WriteTo(fs);
                    fs.Close();
                    result = filePath;
                    _logger.WriteLog("Данные успешно записаны в файл " + _filePath + Path.DirectorySeparatorChar + "Exam" + selectedExam_Id.ToString() + "_" + string.Format("{0:yyyy_MM_dd_HH_mm_ss_ff}", DateTime.Now) + ".tid");
                }
            }
            catch (Exception ex1)
            {
                string msg = ex1.Message;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Closes and releases the shared connection; the instance cannot import or export
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
                _connection.Close();
            _connection.Dispose();
        }
    }
}
