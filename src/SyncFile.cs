/*
 * Moves exam data between databases as zipped XML files. UploadTable reads one exam protocol, its
 * examinees, exam attempts, education documents and the sync protocol version into a DataSet. It
 * writes that DataSet with its schema, compresses it and saves it as a .tid file in the folder
 * given to the constructor. ImportFromFile does the reverse: it unzips a file, checks its protocol
 * version and institution Guid, and merges each remaining table row by row into the local database
 * through SQL built from the file's own column names. Both methods share one admin SqlConnection
 * and report progress in the log boxes of the owning SynchronizationFileForm, while
 * RefreshConnection swaps that connection after an import.
 */
using System;
using IS.DaldeNia.Stubs.SqlServer;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.SyncDB;


namespace IS.DaldeNia.UI.Exam
{
    /// <summary>
    /// Each instance is tied to one form and one export folder, and its methods write straight into
    /// that form's log boxes and progress bars.
    /// </summary>
    public class SyncFile : IDisposable
    {
        public bool stop = false;
        /// <summary>
        /// Single connection used by the export readers and the import merges; opened in the
        /// constructor and replaced by RefreshConnection.
        /// </summary>
        private SqlConnection _connection;

        private MemoryStream exportStream;
        private String filePath;
        /// <summary>
        /// Running error tally for the last import. It is reset when a non-empty file is parsed,
        /// then raised once per failed row, once per table whose processing throws outside the row
        /// handler, and once for a file-level failure; callers can read it after ImportFromFile
        /// returns.
        /// </summary>
        public int countErrors = 0;
        private SynchronizationFileForm _synchronizationFileForm;

        /// <summary>
        /// Only disposed in Dispose; the queries below each open their own short-lived UnitOfWork.
        /// </summary>
        private UnitOfWork unitOfWork = new UnitOfWork(false);

        /// <summary>
        /// Closes the current connection and opens a new one from the admin connection string.
        /// ImportFromFile calls it at its end, including after a logged failure, but not after the
        /// early returns for a missing Guid or a version mismatch.
        /// </summary>
        public void RefreshConnection()
        {
            _connection.Close();
            _connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString());
            _connection.Open();
        }

        public bool CheckActive = true;
        
        /// <summary>
        /// fp is the folder UploadTable writes export files into. The connection is opened here, so
        /// construction throws if the server cannot be reached.
        /// </summary>
        public SyncFile(SynchronizationFileForm form, String fp)
        {
            filePath = fp;
            _synchronizationFileForm = form;
            _connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString());
            _connection.Open();
            exportStream = new MemoryStream();
        }
        
        /// <summary>
        /// Imports one exchange file and, if the whole parse finishes, moves it to an
        /// Archive-prefixed name in the same folder. Tables are handled in the order stored in the
        /// file, and that order matters: the version table and DbVersionSet must come before any
        /// data table, because the first data table seen without a Guid or with a wrong version
        /// ends the import.
        /// </summary>
        public void ImportFromFile(String fileName)
        {
            try
            {
                WriteLog(string.Format("Начало загрузки данных из файла {0}. ", fileName), _synchronizationFileForm.logTB2);
                // The whole file is read into one buffer; Convert.ToInt32 throws for files longer
                // than Int32.MaxValue bytes, which lands in the outer catch.
                var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                _synchronizationFileForm.progressBarInPackage.Position = 0;
                var fileLength = Convert.ToInt32(fs.Length);
                var fileContent = new MemoryStream();
                var buffer = new byte[fileLength];
                fs.Read(buffer, 0, fileLength);
                fileContent.Write(buffer, 0, buffer.Length);

                Guid? institutionGuid = null;
                int? version = null;

                // An empty file skips all parsing but still reaches the archive move and the
                // completion message, with countErrors not reset.
                if (fileContent.Length > 0)
                {
                    fileContent.Position = 0;
                    MemoryStream ms = ZipMethods.Extract(fileContent);
                    var xmlStr = Encoding.UTF8.GetString(ms.ToArray());
                    var ds = new DataSet();
                    // ReadSchema builds the tables and column types from the inline schema,
                    // matching UploadTable writing with XmlWriteMode.WriteSchema.
                    ds.ReadXml(new XmlTextReader(new StringReader(xmlStr)), XmlReadMode.ReadSchema);
                    
                    var i = 1;
                    
                    // Pairs of incoming Id and local Inspection_Id gathered from ExamSet and
                    // ExamineeSet rows; the exam list drives the Exam_Id relink after the table
                    // loop.
                    List<ExamIds> exam = new List<ExamIds>();
                    List<ExamIds> examinee = new List<ExamIds>();

                    countErrors = 0;
                    foreach (DataTable table in ds.Tables)
                    {

                        _synchronizationFileForm.progressBarTotal.Position = Convert.ToInt32((i * 100) / 4);
                        // DoEvents lets the form repaint and handle input between tables, since
                        // this loop does not otherwise return to the message loop.
                        Application.DoEvents();

                        // Tables are matched by substring of the name. The version table holds one
                        // row whose first cell is the sender's protocol version; a non-int value
                        // becomes null and is rejected at the version check below.
                        if (table.TableName.Contains("vwExamSyncVersion"))
                        {
                            version = table.Rows[0].ItemArray[0] as int?;
                            continue;
                        }

                        // The first cell of DbVersionSet is the sending institution's Guid; if it
                        // is not a Guid, Value throws and the outer catch logs the whole file as
                        // failed.
                        if (table.TableName.Contains("DbVersionSet"))
                        {
                            Guid? instIdTmp = table.Rows[0].ItemArray[0] as Guid?;
                            institutionGuid = instIdTmp.Value;
                            continue;
                        }

                        // Reached only for data tables. Returning here skips archiving, the final
                        // message and RefreshConnection.
                        if (!institutionGuid.HasValue)
                        {
                            WriteLog("Не заполнен Guid учебного заведения",_synchronizationFileForm.logTB2);
                            return;
                        }

                        int? currentVersion = null;
                        // The local protocol version is read again for every data table; a
                        // mismatch with the file's version stops the whole import, not just this
                        // table.
                        using (var unitOfWork = new UnitOfWork(false))
                        {
                            currentVersion = unitOfWork.ExecuteQuery<int>("Select SyncVersion from vwExamSyncVersion").FirstOrDefault();
                        }

                        if (!version.HasValue) 
                        {
                            WriteLog("Версия протокола обмена файлами АИС Гостехнадзор Экзамен устарела. Текущая версия: ОТСУТСТВУЕТ. Необходима версия: " + currentVersion, _synchronizationFileForm.logTB2);
                            return;
                        }

                        if (version != currentVersion)
                        {
                            WriteLog("Версия протокола обмена файлами АИС Гостехнадзор Экзамен не соответствует версии протокола ГТН Эксперт. Текущая версия: " + version + ". Необходима версия: " + currentVersion, _synchronizationFileForm.logTB2);
                            return;
                        }

                        // Errors counted before this table, so countErrors - num later gives this
                        // table's failures. Example: num 3, a table of 10 rows, 2 rows fail,
                        // countErrors becomes 5, and the log shows 8 loaded and 2 errors.
                        Int32 num = countErrors; //Количество ошибок до этой таблицы
                        try
                        {
                            // Table and column names are formatted directly into the MERGE text,
                            // so each must pass RequireIdentifier; one bad name throws and the
                            // whole table counts as one error.
                            RequireIdentifier(table.TableName);
                            foreach (DataColumn column in table.Columns)
                            {
                                RequireIdentifier(column.ColumnName);
                            }

                            // Four comma lists feed the MERGE template. insertValues is the source
                            // row built from parameters, updateInsert is the SET list for matched
                            // rows with o. for target and n. for source, insertKeys lists the
                            // target insert columns, and sourceKeys lists the matching n. values.
                            // Each entry ends with a comma that is trimmed after all appends.
                            var updateInsert = new StringBuilder();
                            var insertValues = new StringBuilder();
                            var insertKeys = new StringBuilder();
                            var sourceKeys = new StringBuilder();
                            foreach (DataColumn column in table.Columns)
                            {
                                // For the two link tables the file's Exam_Id and Examinee_Id are
                                // left out here and re-added below as InstitutionExam_Id and
                                // InstitutionExaminee_Id, with the local Exam_Id and Examinee_Id
                                // set to NULL.
                                if (table.TableName.Contains("ExamineeExamSet"))
                                {
                                    if (column.ColumnName != "Exam_Id" && column.ColumnName != "Examinee_Id")
                                    {
                                        insertValues.Append(String.Format("@{0} AS {0},", column.ColumnName));
                                    }
                                }
                                else if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                                {
                                    if (column.ColumnName != "Examinee_Id")
                                    {
                                        insertValues.Append(String.Format("@{0} AS {0},", column.ColumnName));
                                    }
                                }    
                                else
                                {
                                    insertValues.Append(String.Format("@{0} AS {0},", column.ColumnName));
                                }

                                // Id and Inspection_Id are never written as target columns or
                                // updated; Id reappears only as the Institution_Id source value.
                                if (column.ColumnName != "Id" && column.ColumnName != "Inspection_Id")
                                {
                                    updateInsert.Append(String.Format("o.{0} = n.{0},", column.ColumnName));
                                    insertKeys.Append(String.Format("{0},", column.ColumnName));
                                    sourceKeys.Append(String.Format("n.{0},", column.ColumnName));
                                }
                            }
                            // Institution_Guid and Institution_Id are inserted for every table.
                            // Inspectorate_Id is added for all but the two link tables,
                            // InstitutionExam_Id and InstitutionExaminee_Id for ExamineeExamSet,
                            // InstitutionExaminee_Id for ExamineeEducationDocumentSet, and
                            // Inspector_Id only for ExamSet, matched by exact name. Each key added
                            // here has a matching source column appended to insertValues below.
                            insertKeys.Append(String.Format("{0},", "Institution_Guid"));
                            insertKeys.Append(String.Format("{0},", "Institution_Id"));
                            sourceKeys.Append(String.Format("n.{0},", "Institution_Guid"));
                            sourceKeys.Append(String.Format("n.{0},", "Institution_Id"));
                            
                            if (!table.TableName.Contains("ExamineeExamSet") && !table.TableName.Contains("ExamineeEducationDocumentSet"))
                            {
                                insertKeys.Append(String.Format("{0},", "Inspectorate_Id"));
                                sourceKeys.Append(String.Format("n.{0},", "Inspectorate_Id"));
                            }
                            if (table.TableName.Contains("ExamineeExamSet"))
                            {
                                insertKeys.Append(String.Format("{0},", "InstitutionExam_Id"));
                                insertKeys.Append(String.Format("{0},", "InstitutionExaminee_Id"));
                                sourceKeys.Append(String.Format("n.{0},", "InstitutionExam_Id"));
                                sourceKeys.Append(String.Format("n.{0},", "InstitutionExaminee_Id"));
                            }

                            if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                            {
                                insertKeys.Append(String.Format("{0},", "InstitutionExaminee_Id"));
                                sourceKeys.Append(String.Format("n.{0},", "InstitutionExaminee_Id"));
                            }

                            if (table.TableName == "ExamSet")
                            {
                                insertKeys.Append(String.Format("{0},", "Inspector_Id"));
                                sourceKeys.Append(String.Format("n.{0},", "Inspector_Id"));
                            }

                            // The sender's Guid is written as a quoted literal and the row's own
                            // Id becomes Institution_Id, so imported rows keep their sender's Guid
                            // and original Id. Inspectorate_Id and Inspector_Id come from the
                            // session values in Current.
                            insertValues.Append(String.Format("'{0}' AS {1},", institutionGuid, "Institution_Guid"));
                            insertValues.Append("@Id AS Institution_Id,");

                            if (!table.TableName.Contains("ExamineeExamSet") && !table.TableName.Contains("ExamineeEducationDocumentSet"))
                            {
                                insertValues.Append(String.Format("{0} AS {1},", Current.Inspectorate_Id, "Inspectorate_Id"));
                            }
                            if (table.TableName == "ExamSet")
                            {
                                insertValues.Append(String.Format("{0} AS {1},", Current.Inspector_Id, "Inspector_Id"));
                            }

                            if (table.TableName.Contains("ExamineeExamSet"))
                            {
                                insertValues.Append("@Exam_Id AS InstitutionExam_Id,");
                                insertValues.Append("@Examinee_Id AS InstitutionExaminee_Id,");
                                insertValues.Append("NULL AS Exam_Id,");
                                insertValues.Append("NULL AS Examinee_Id,");
                            }
                            if (table.TableName.Contains("ExamineeEducationDocumentSet"))
                            {
                                insertValues.Append("@Examinee_Id AS InstitutionExaminee_Id,");
                                insertValues.Append("NULL AS Examinee_Id,");
                            }

                            // Trim the trailing commas. For ExamineeEducationDocumentSet with
                            // columns Id, Serie and Examinee_Id, insertValues becomes @Id AS
                            // Id,@Serie AS Serie, the quoted Guid AS Institution_Guid,@Id AS
                            // Institution_Id,@Examinee_Id AS InstitutionExaminee_Id,NULL AS
                            // Examinee_Id. insertKeys becomes
                            // Serie,Examinee_Id,Institution_Guid,Institution_Id,InstitutionExaminee_Id.
                            // A table with only Id and Inspection_Id leaves updateInsert empty,
                            // and its Remove throws.
                            insertValues.Remove(insertValues.Length - 1, 1);
                            updateInsert.Remove(updateInsert.Length - 1, 1);
                            insertKeys.Remove(insertKeys.Length - 1, 1);
                            sourceKeys.Remove(sourceKeys.Length - 1, 1);
                            
                            // GetMergeExamInsertCommand supplies a format template for the table.
                            // It is filled in order with the table name, insertValues,
                            // updateInsert, insertKeys, sourceKeys and the table name again, and
                            // one command is reused for every row.
                            var command = new SqlCommand(String.Format(Consts.GetMergeExamInsertCommand(_connection,table.TableName), table.TableName, insertValues, updateInsert, insertKeys, sourceKeys, table.TableName), _connection);

                            // Each row is tried separately, so a failing row adds one error and
                            // the loop moves on.
                            foreach (DataRow row in table.Select())
                            {
                                try
                                {
                                    Boolean isExamNotExist = true;
                                    Int64? Inspection_Id = null;
                                    Int64? Id = null;
                                    // Parameters are rebuilt per row from every column, including
                                    // those used only as @Id, @Exam_Id or @Examinee_Id in the
                                    // source list.
                                    command.Parameters.Clear();
                                    foreach (DataColumn column in table.Columns)
                                    {
                                        if(column.ColumnName == "Id") Id = row[column] is DBNull ? (Int64?) null : Convert.ToInt64(row[column]);
                                        // A non-null Inspection_Id marks a row already linked to a
                                        // local record; such rows skip the full merge.
                                        if (column.ColumnName == "Inspection_Id")
                                        {
                                            Inspection_Id = row[column] is DBNull ? (Int64?) null : Convert.ToInt64(row[column]);
                                            if(Inspection_Id != null)
                                                isExamNotExist = false;
                                        }
                                        command.Parameters.AddWithValue(column.ColumnName, row[column]);
                                    }
                                    // Unlinked rows run the full merge. Linked ExamineeExamSet
                                    // rows run a second merge whose matched-row update is limited
                                    // to the fixed list of attempt fields, and linked rows of
                                    // other tables write nothing here.
                                    if(isExamNotExist)
                                        command.ExecuteNonQuery();
                                    else if (table.TableName == "ExamineeExamSet")
                                    {
                                        var rowCommand = new SqlCommand(String.Format(Consts.GetMergeExamInsertCommand(_connection, table.TableName), table.TableName, insertValues, "o.StartDate = n.StartDate,o.Questions=n.Questions,o.Answers=n.Answers,o.Resale=n.Resale,o.EndDate=n.EndDate,o.Passed=n.Passed,o.ExamineePassword=n.ExamineePassword,o.CurrentNumber=n.CurrentNumber,o.IsNotEnded=n.IsNotEnded,o.TypeExam_Id=n.TypeExam_Id,o.Category=n.Category,o.IsActive=n.IsActive,o.HandMadePassed=n.HandMadePassed,o.RightAnswers=n.RightAnswers,o.TextQuestions=n.TextQuestions,o.TextAnswers=n.TextAnswers ", insertKeys, sourceKeys, table.TableName), _connection);
                                        foreach (DataColumn column in table.Columns)
                                        {
                                            rowCommand.Parameters.AddWithValue(column.ColumnName, row[column]);
                                        }                                        
                                        rowCommand.ExecuteNonQuery();
                                    }
                                    // Linked ExamSet and ExamineeSet rows with both ids present
                                    // are recorded whether or not a command ran for them.
                                    if (table.TableName == "ExamSet" && Inspection_Id != null && Id != null)
                                    {
                                        ExamIds examOfId = new ExamIds();
                                        examOfId.Id = Id.Value;
                                        examOfId.Inspection_Id = Inspection_Id.Value;
                                        exam.Add(examOfId);
                                    }
                                    if (table.TableName == "ExamineeSet" && Inspection_Id != null && Id != null)
                                    {
                                        ExamIds examineeOfId = new ExamIds();
                                        examineeOfId.Id = Id.Value;
                                        examineeOfId.Inspection_Id = Inspection_Id.Value;
                                        examinee.Add(examineeOfId);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    countErrors++;
                                    WriteLog(string.Format("Ошибка сохранения записи из таблицы {0}. {1}",table.TableName, ExceptionHelper.GetFullMessage(ex)), _synchronizationFileForm.logTB2);
                                }
                            }
                            
                            // Per-table summary; the loaded count is the table's row count minus
                            // the failures counted for it.
                            if (countErrors == num)
                            {
                                WriteLog(string.Format("Данные для таблицы {0} успешно загружены. Количество загруженных записей: {1}", table.TableName, table.Rows.Count), _synchronizationFileForm.logTB2);
                            }
                            else
                            {
                                WriteLog(string.Format("Данные для таблицы {0} загружены c ошибками. Количество загруженных записей: {1} Ошибок: {2}", table.TableName, table.Rows.Count - (countErrors - num), countErrors - num), _synchronizationFileForm.logTB2);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A table-level failure counts once, regardless of how many rows the
                            // table had.
                            countErrors++;
                            WriteLog(string.Format("Ошибка сохранения записей из таблицы {0}. {1}",table.TableName, ExceptionHelper.GetFullMessage(ex)), _synchronizationFileForm.logTB2);
                        }
                    }
                    // Points imported attempts at the local exam. Each ExamineeExamSet row from
                    // this institution whose InstitutionExam_Id equals a linked ExamSet row's file
                    // Id gets that row's Inspection_Id as Exam_Id. For example, a file exam with
                    // Id 15 and Inspection_Id 230 sets Exam_Id 230 on that institution's attempts
                    // with InstitutionExam_Id 15. This runs after all tables so the merged
                    // attempts already exist, and its exceptions go to the outer catch.
                    foreach (ExamIds examIds in exam)
                    {
                        var command1 = new SqlCommand(string.Format("Update ExamineeExamSet Set Exam_Id=" + examIds.Inspection_Id + " WHERE InstitutionExam_Id=" + examIds.Id + " AND Institution_Guid='" + institutionGuid +"'"),_connection);
                        command1.ExecuteNonQuery();
                    }
                }
                fileContent.Dispose();
                fileContent = null;
                fs.Close();
                _synchronizationFileForm.progressBarInPackage.Position = 100;
                // Reports success only if no row, table or file error was counted during this run.
                var s1 = countErrors == 0 ? "Обмен данными был завершен корректно. " : "Обмен данными завершен с ошибками. ";
                WriteLog(s1, _synchronizationFileForm.logTB2);
                // Passing CRLF adds an empty line that separates this file's log from the next
                // one.
                WriteLog("\r\n", _synchronizationFileForm.logTB2);

                // The archive name keeps the folder and prefixes Archive to the file name, so
                // in\Exam5.tid becomes in\ArchiveExam5.tid; with no separator the prefix goes on
                // the bare name. An existing archive file is deleted first because File.Move
                // throws when the target exists.
                var movefileName = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "Archive" + fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1, fileName.Length - fileName.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                if(File.Exists(movefileName)) File.Delete(movefileName);
                File.Move(fileName, movefileName);
            }
            catch (Exception ex)
            {
                // Any failure outside the row and table handlers, including the relink, a bad file
                // or the move, is logged and also shown in a message box, and the file stays where
                // it was.
                countErrors++;
                WriteLog(string.Format("Ошибка при сохранении данных из файла {0}. {1}", fileName, ExceptionHelper.GetFullMessage(ex)), _synchronizationFileForm.logTB2);
                
                System.Windows.Forms.MessageBox.Show(String.Format("Ошибка при сохранении данных из файла {0}. {1}", fileName, ExceptionHelper.GetFullMessage(ex)));
            }

            RefreshConnection();
        }
        
        
        /// <summary>
        /// Appends one line to a log box, separated by CRLF except for the first. It then moves the
        /// caret to the end, scrolls to it and repaints at once so the text shows while work
        /// continues.
        /// </summary>
        public void WriteLog(String recordText, MemoEdit tb)
        {
            tb.Text = (String.IsNullOrEmpty(tb.Text)?string.Empty : tb.Text + "\r\n") + recordText;
            tb.SelectionStart = tb.Text.Length;
            tb.ScrollToCaret();
            tb.Refresh(); 
        }
        
        /// <summary>
        /// Exports the exam protocol with id current_Id and the rows attached to it to one .tid
        /// file. Returns 1 once the file is written and 0 when reading the data or any later step
        /// fails; read failures are logged, later ones are not.
        /// </summary>
        public int UploadTable(long current_Id)
        {
            Boolean isExportSucceful = false;
            WriteLog("Начало формирования файла.",_synchronizationFileForm.logTB);

            try
            {
                DataTable examTable = new DataTable();
                DataTable examineeExamTable = new DataTable();
                DataTable examineeTable = new DataTable();
                DataTable syncTable = new DataTable();
                DataTable examineeEducationDocument = new DataTable();

                try
                {
                    // A non-null Institution_Id on the exam switches the queries below to also
                    // follow the institution-side keys InstitutionExam_Id and
                    // InstitutionExaminee_Id.
                    Int64? examInstitution_Id = null;
                    Guid? examInstitution_Guid = null;
                    using (var unitOfWork = new UnitOfWork(false))
                    {
                        examInstitution_Id = unitOfWork.ExecuteQuery<Int64?>("Select Institution_Id from ExamSet Where Id=" + current_Id.ToString()).FirstOrDefault();
                        examInstitution_Guid = unitOfWork.ExecuteQuery<Guid?>("Select Institution_Guid from ExamSet Where Id=" + current_Id.ToString()).FirstOrDefault();
                    }
                    // For exams without Institution_Id the protocol number is cast to bigint and
                    // cut to its last five digits, so 1234567 becomes 34567. A non-numeric number
                    // makes the query fail and the method return 0.
                    SqlCommand examCommand = new SqlCommand(String.Format("SELECT Id, ProtocolDate, CASE WHEN Institution_Id IS NULL THEN  CAST((CAST(ProtocolNumber as bigint) % 100000) as varchar) ELSE ProtocolNumber END as ProtocolNumber, InspectorateName, InspectorFIO, InspectorPost, IsActive, ExamDate, ExamPlace, InstitutionName, Institution_Id, Institution_Guid FROM ExamSet Where Id={0}", current_Id.ToString()), _connection);
                    SqlDataReader examReader = examCommand.ExecuteReader();
                    examTable.Load(examReader);
                    // Date columns are set to Unspecified so WriteXml writes them without a
                    // time-zone offset; every exported table gets the same treatment.
                    foreach (DataColumn column in examTable.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }
                    examTable.TableName = "ExamSet";
                    examReader.Close();

                    SqlCommand examineeExamCommand = null; ;
                    if (!examInstitution_Id.HasValue)
                    {
                        // Attempts linked to the exam by local Exam_Id only.
                        examineeExamCommand = new SqlCommand(String.Format("SELECT Id,StartDate,Questions,Answers,Resale,EndDate,Passed,ExamineePassword,CurrentNumber,IsNotEnded,Examinee_Id,Exam_Id,TypeExam_Id,Category,IsActive,Allowed,AllowedNote,HandMadePassed,RightAnswers,TextQuestions,TextAnswers,TicketNumber, Institution_Id, Institution_Guid FROM ExamineeExamSet Where Exam_Id={0}", current_Id.ToString()), _connection);
                    }
                    else
                    {
                        // Also takes attempts this institution sent, matched by InstitutionExam_Id
                        // and Guid.
                        examineeExamCommand = new SqlCommand(String.Format("SELECT Id,StartDate,Questions,Answers,Resale,EndDate,Passed,ExamineePassword,CurrentNumber,IsNotEnded,Examinee_Id,Exam_Id,TypeExam_Id,Category,IsActive,Allowed,AllowedNote,HandMadePassed,RightAnswers,TextQuestions,TextAnswers,TicketNumber, Institution_Id, Institution_Guid FROM ExamineeExamSet Where (InstitutionExam_Id={0} AND Institution_Guid='{1}') OR Exam_Id={2}", examInstitution_Id.ToString(), examInstitution_Guid.ToString(), current_Id.ToString()), _connection);
                    }
                    
                    SqlDataReader examineeExamReader = examineeExamCommand.ExecuteReader();
                    examineeExamTable.Load(examineeExamReader);
                    foreach (DataColumn column in examineeExamTable.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }
                    examineeExamTable.TableName = "ExamineeExamSet";
                    examineeExamReader.Close();


                    SqlCommand examineeCommand = null;
                    if (!examInstitution_Id.HasValue)
                    {
                        examineeCommand = new SqlCommand(String.Format("SELECT es.Id,es.FirstName,es.Name,es.LastName,es.BirthDate,es.Institution,es.EducationDate,es.EducationDocumentSerie,es.EducationDocumentNumber,es.DriverLicenseSerie,es.DriverLicenseNumber,es.IsActive,es.EducationDocumentType_Id,es.EducationDocumentTypeName,es.Number,es.IdentityDocumentType_Id,es.IdentityDocumentNumber,es.IdentityDocumentIssued,es.IdentityDocumentIssueDate,es.DriverLicenseIssued,es.DriverLicenseIssueDate,es.RegistrationAddress,es.BirthPlace,es.PhoneNumber,es.Email,es.MedicalCertificateNumber,es.MedicalCertificateIssued,es.MedicalCertificateIssueDate,es.Profession,es.MedicalAttest,es.EducationDocumentQualification,es.EducationDocumentCategories,es.CertificateSerie,es.CertificateNumber,es.CertificateIssued,es.CertificateIssueDate,es.CertificateCategory, es.Institution_Id, es.Institution_Guid FROM ExamineeSet es JOIN ExamineeExamset ees on ees.Examinee_Id=es.Id Where ees.Exam_Id={0}", current_Id.ToString()), _connection);
                    }
                    else
                    {
                        // The join also matches examinees whose Institution_Id equals an attempt's
                        // InstitutionExaminee_Id, but the filter stays on local Exam_Id.
                        examineeCommand = new SqlCommand(String.Format("SELECT es.Id,es.FirstName,es.Name,es.LastName,es.BirthDate,es.Institution,es.EducationDate,es.EducationDocumentSerie,es.EducationDocumentNumber,es.DriverLicenseSerie,es.DriverLicenseNumber,es.IsActive,es.EducationDocumentType_Id,es.EducationDocumentTypeName,es.Number,es.IdentityDocumentType_Id,es.IdentityDocumentNumber,es.IdentityDocumentIssued,es.IdentityDocumentIssueDate,es.DriverLicenseIssued,es.DriverLicenseIssueDate,es.RegistrationAddress,es.BirthPlace,es.PhoneNumber,es.Email,es.MedicalCertificateNumber,es.MedicalCertificateIssued,es.MedicalCertificateIssueDate,es.Profession,es.MedicalAttest,es.EducationDocumentQualification,es.EducationDocumentCategories,es.CertificateSerie,es.CertificateNumber,es.CertificateIssued,es.CertificateIssueDate,es.CertificateCategory, es.Institution_Id, es.Institution_Guid FROM ExamineeSet es JOIN ExamineeExamset ees on (ees.InstitutionExaminee_Id=es.Institution_Id OR ees.Examinee_Id=es.Id) Where ees.Exam_Id={0}", current_Id.ToString()), _connection);
                    }
                    SqlDataReader examineeReader = examineeCommand.ExecuteReader();

                    examineeTable.Load(examineeReader);
                    foreach (DataColumn column in examineeTable.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }
                    examineeTable.TableName = "ExamineeSet";
                    examineeReader.Close();
                    
                    // The version row is exported so ImportFromFile can compare it with its own
                    // SyncVersion before merging data.
                    SqlCommand syncVersionCommand = new SqlCommand("SELECT * FROM vwExamSyncVersion", _connection);
                    SqlDataReader syncReader = syncVersionCommand.ExecuteReader();

                    syncTable.Load(syncReader);
                    foreach (DataColumn column in syncTable.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }
                    syncTable.TableName = "vwExamSyncVersion";
                    syncReader.Close();

                    SqlCommand educationDocumentCommand = null;
                    if (!examInstitution_Id.HasValue)
                    {
                        // Without institution links, only documents of examinees on attempts that
                        // have no Institution_Id are taken.
                        educationDocumentCommand = new SqlCommand(string.Format("SELECT es.Id,es.Serie,es.Number,es.Type,es.IssueDate,es.Categories,es.Qualification,es.IsActive,es.Issued,es.Examinee_Id, es.Institution_Id, es.Institution_Guid FROM ExamineeEducationDocumentSet es JOIN ExamineeSet examinee on examinee.Id = es.examinee_Id JOIN ExamineeExamset ees on ees.Examinee_Id=examinee.Id Where ees.Exam_Id={0} AND ees.Institution_Id IS NULL", current_Id.ToString()), _connection);
                    }
                    else
                    {
                        educationDocumentCommand = new SqlCommand(string.Format("SELECT es.Id,es.Serie,es.Number,es.Type,es.IssueDate,es.Categories,es.Qualification,es.IsActive,es.Issued,es.Examinee_Id, es.Institution_Id, es.Institution_Guid FROM ExamineeEducationDocumentSet es JOIN ExamineeSet examinee on examinee.Id = es.examinee_Id JOIN ExamineeExamSet ees on ees.Examinee_Id=examinee.Id Where (ees.InstitutionExam_Id={0} AND ees.Institution_Guid='{1}') OR ees.Exam_Id={2}", examInstitution_Id.ToString(), examInstitution_Guid.ToString(), current_Id.ToString()), _connection);
                    }
                    SqlDataReader reader = educationDocumentCommand.ExecuteReader();

                    examineeEducationDocument.Load(reader);
                    foreach (DataColumn column in examineeEducationDocument.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }
                    examineeEducationDocument.TableName = "ExamineeEducationDocumentSet";
                    reader.Close();
                }
                catch(Exception ex)
                {
                    WriteLog("Ошибка формирования данных. " + ExceptionHelper.GetFullMessage(ex), _synchronizationFileForm.logTB);
                    return 0;
                }


                // Table order here is the order ImportFromFile processes them: version, exams,
                // examinees, attempts, then documents, so the relink data from ExamSet is gathered
                // before attempts are merged.
                DataSet ds = new DataSet();
                
                ds.Tables.Add(syncTable);
                ds.Tables.Add(examTable);
                ds.Tables.Add(examineeTable);
                ds.Tables.Add(examineeExamTable);
                ds.Tables.Add(examineeEducationDocument);

                WriteLog("Данные сформированы. Количество сдаваемых категорий в протоколе, отправленных для передачи: " + examineeExamTable.Rows.Count.ToString(), _synchronizationFileForm.logTB);
                
                StringBuilder stringBuilder = new StringBuilder();
                // Serialized with its schema so ReadSchema on import restores the column types,
                // then compressed by ZipMethods.Archive.
                ds.WriteXml(new XmlTextWriter(new StringWriter(stringBuilder)), XmlWriteMode.WriteSchema);
                
                MemoryStream exportStream = new MemoryStream(ZipMethods.Archive(stringBuilder).ToArray());

                if (exportStream != null)
                {
                    isExportSucceful = true;    
                    // The file name is Exam plus the exam id and a timestamp down to hundredths of
                    // a second in the pattern yyyy_MM_dd_HH_mm_ss_ff, with the .tid extension;
                    // FileMode.Append creates the file if it is missing.
                    FileStream file = new FileStream(filePath + Path.DirectorySeparatorChar + "Exam" + current_Id.ToString() + "_" + String.Format("{0:yyyy_MM_dd_HH_mm_ss_ff}", DateTime.Now) + ".tid", FileMode.Append, FileAccess.Write);
                    exportStream.WriteTo(file);
                    file.Close();
                    WriteLog("Данные успешно записаны в файл " + filePath + Path.DirectorySeparatorChar + "Exam" + current_Id.ToString() + "_" + String.Format("{0:yyyy_MM_dd_HH_mm_ss_ff}", DateTime.Now) + ".tid", _synchronizationFileForm.logTB);
                }
                else
                {
                    isExportSucceful = false;
                }

                if (isExportSucceful) 
                    return 1;
                else
                    return 0;

            }
            catch (Exception exp)
            {
                // Any failure after the data is read, such as compression or the file write,
                // returns 0 without a log entry.
                var ex = exp.Message;
                return 0;
            }
        }

        /// <summary>
        /// Closes and disposes the shared connection, then disposes the UnitOfWork field.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Close();
            }
            _connection.Dispose();
            if (unitOfWork != null)
            {
                unitOfWork.Dispose();
            }
        }
        /// <summary>
        /// Accepts only names that start with a letter or underscore and continue with letters,
        /// digits or underscores, so Exam_Id passes while Exam Id and 1Exam throw; char.IsLetter
        /// also admits non-Latin letters.
        /// </summary>
        private static void RequireIdentifier(String name)
        {
            if (String.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_') || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                throw new ArgumentException(String.Format("Недопустимое имя в файле обмена: {0}", name));
            }
        }

        /// <summary>
        /// One incoming record's file Id paired with the local Inspection_Id it is linked to.
        /// </summary>
        private class ExamIds
        {
            public Int64 Id { get; set; }
            public Int64 Inspection_Id { get; set; }
        }
    }
}
