/*
 * Moves one exam protocol's rows between the local SQL Server database and a remote sync web
 * service, in either direction. The constructor opens an admin connection and sets up a service
 * client with credentials from app settings. UploadProtocol and DownloadProtocol first ping the
 * service, swap in a client with longer timeouts, then walk the configured table list calling
 * UploadTable or DownloadTable. Tables travel as a DataSet written to XML with its schema,
 * compressed and split into 512 KiB chunks. The per-table methods report status as small integers,
 * which the protocol methods turn into message boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Data;
using System.Configuration;
using IS.DaldeNia.Stubs.SqlServer;
using System.Xml;
using System.Data.ProviderBase;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.SyncDB;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Exam.Sync
{
    /// <summary>
    /// Owns one open SQL connection and one service client for its lifetime; callers should dispose
    /// it so the connection is closed.
    /// </summary>
    public class SyncMethods : IDisposable
    {
        /// <summary>
        /// Chunk size in bytes (512 KiB) for both directions; a chunk shorter than this marks the
        /// end of a package.
        /// </summary>
        private const int messageMaxSize = 524288;
        private SqlConnection _connection;
        private ExamWebApplicationSyncServiceClient _client;
        /// <summary>
        /// Highest row version below any still-active transaction: MIN_ACTIVE_ROWVERSION minus one.
        /// </summary>
        private long maxVersion;

        /// <summary>
        /// Admin unit of work owned by this instance and released in Dispose.
        /// </summary>
        private UnitOfWork unitOfWork = UnitOfWork.AsAdmin();

        public SyncMethods()
        {
            _connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString());
            _connection.Open();

            // MIN_ACTIVE_ROWVERSION is read as bigint. If it returns 1000, maxVersion becomes 999.
            maxVersion = Convert.ToInt64(new SqlCommand("SELECT CAST(MIN_ACTIVE_ROWVERSION() AS bigint)", _connection).ExecuteScalar()) - 1;

            // If creating or configuring the client throws, the error is shown and _client may
            // stay null. A later ping then fails inside the protocol methods' try block and is
            // reported as a connection error.
            try
            {
                _client = new ExamWebApplicationSyncServiceClient("WSHttpBinding_IExamWebApplicationSyncService");

                // This callback is process-wide in ServicePointManager. It accepts a server
                // certificate only when there are no SSL policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

                _client.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["SyncServiceUserName"];
                _client.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["SyncServicePassword"];
                _client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;
            }
            catch (Exception error)
            {
                MessageBox.Show(error.GetFullMessage());
            }
        }

        public void UploadProtocol(string protocolNumber)
        {
            try
            {
                // Short timeouts make the reachability ping fail fast when the server is down.
                _client.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(15);
                _client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(15);

                // Only a successful ping replaces the client. If Ping returns false, the transfer
                // goes ahead on the existing client with 15-second timeouts.
                if (_client.Ping())
                {
                    _client = new ExamWebApplicationSyncServiceClient("WSHttpBinding_IExamWebApplicationSyncService");

                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

                    _client.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["SyncServiceUserName"];
                    _client.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["SyncServicePassword"];
                    _client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;

                    // Three-minute timeouts apply to the chunked transfer calls that follow.
                    _client.Endpoint.Binding.SendTimeout = TimeSpan.FromMinutes(3);
                    _client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                }
            }
            catch (Exception ex)
            {
                IS.DaldeNia.UI.Common.MdiManager.ShowMessage("Ошибка при соединении с сервером.", ex);
                return;
            }

            int total = 0;
            int i = 0;

            // Tables are sent in Consts.TablesToUpload order. The first table returning 0 or -1
            // stops the loop, so later tables are not sent.
            foreach (string tableName in Consts.TablesToUpload)
            {
                i = UploadTable(tableName, protocolNumber);
                total += i;

                if (i == -1 || i == 0)
                {
                    MessageBox.Show("Передача данных протокола завершена некорректно. Ошибка при передаче таблицы " + Consts.TableNames[tableName]);
                    return;
                }
            }

            MessageBox.Show("Передача протокола №" + protocolNumber + " завершена успешно.");
        }

        public void DownloadProtocol(string protocolNumber)
        {
            try
            {
                _client.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(15);
                _client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(15);

                if (_client.Ping())
                {
                    _client = new ExamWebApplicationSyncServiceClient("WSHttpBinding_IExamWebApplicationSyncService");

                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

                    _client.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["SyncServiceUserName"];
                    _client.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["SyncServicePassword"];
                    _client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;

                    _client.Endpoint.Binding.SendTimeout = TimeSpan.FromMinutes(3);
                    _client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                }
            }
            catch (Exception ex)
            {
                IS.DaldeNia.UI.Common.MdiManager.ShowMessage("Ошибка при соединении с сервером.", ex);
                return;
            }

            int total = 0;
            int i = 0;

            // The upload table list is reused, but only the ExamineeExamSet table is actually
            // downloaded.
            foreach (string tableName in Consts.TablesToUpload)
            {
                if (tableName == "[dbo].[ExamineeExamSet]")
                {
                    i = DownloadTable(tableName, protocolNumber);

                    total += i;

                    // A negative result ends at once with an error message. A result of 0 is not
                    // treated as an error here.
                    if (i < 0)
                    {
                        MessageBox.Show("Загрузка протокола завершена некорректно. Ошибка при загрузке таблицы " + Consts.TableNames[tableName]);
                        return;
                    }
                }
            }

            // The final message depends on i from the ExamineeExamSet table. If that table is not
            // in the list, i stays 0 and the "no data on server" message is shown.
            if (i > 0)
            {
                MessageBox.Show("Загрузка протокола №" + protocolNumber + " завершена успешно.");
            }

            if (i == 0)
            {
                MessageBox.Show("Данные протокола №" + protocolNumber + " отсутствуют на сервере.");
            }
        }

        /// <summary>
        /// Returns 1 on success, -1 when the service rejects the assembled package, and 0 on any
        /// exception, including a failed local query.
        /// </summary>
        public int UploadTable(string tableName, string protocolNumber)
        {
            try
            {
                int total = Consts.TableCountRecords[tableName];

                DataTable table = new DataTable();

                try
                {
                    // Strips the 7-character "[dbo].[" prefix and the closing bracket, so
                    // "[dbo].[ExamineeExamSet]" becomes "ExamineeExamSet".
                    string strSelectCommand = Consts.GetSelectCommand(tableName.Substring(7, tableName.Length - 8));
                    // The table's select is wrapped as a derived table. Its @p1 parameter takes
                    // the protocol number.
                    SqlCommand command = new SqlCommand(string.Format("SELECT * FROM ({0}) t", strSelectCommand), _connection);

                    command.Parameters.AddWithValue("p1", protocolNumber);
                    SqlDataReader dataReader = command.ExecuteReader();

                    table.Load(dataReader);

                    foreach (DataColumn column in table.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            // Unspecified mode writes DateTime values without a time-zone offset,
                            // so the receiver reads them back unshifted.
                            column.DateTimeMode = DataSetDateTime.Unspecified;
                        }
                    }

                    dataReader.Close();
                }
                catch
                {
                    return 0;
                }

                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(table);

                StringBuilder result = new StringBuilder();
                // Writing the schema lets the receiver rebuild column types with
                // XmlReadMode.ReadSchema.
                dataSet.WriteXml(new XmlTextWriter(new StringWriter(result)), XmlWriteMode.WriteSchema);

                MemoryStream stream = new MemoryStream(ZipMethods.Archive(result).ToArray());

                if (stream != null)
                {
                    int count;

                    do
                    {
                        try
                        {
                            byte[] data = new byte[messageMaxSize];
                            // Each pass reads up to 512 KiB of the compressed package. A short
                            // read means this is the last chunk, so the stream is disposed and
                            // nulled.
                            count = stream.Read(data, 0, messageMaxSize);

                            if (count != messageMaxSize)
                            {
                                if (stream != null)
                                {
                                    stream.Dispose();
                                }

                                stream = null;
                            }

                            // Length - 11 also drops three characters before the bracket: for
                            // "[dbo].[ExamineeExamSet]" (23 chars) it yields "ExamineeExam".
                            // DownloadTable passes names to the service the same way.
                            _client.GetPackage(tableName.Substring(7, tableName.Length - 11), data);

                            // Traffic is counted in whole KiB by integer division, so a
                            // 300000-byte chunk adds 292.
                            Current.TrafficUpload += count / 1024;
                        }
                        catch
                        {
                            return 0;
                        }
                    }
                    while (count == messageMaxSize);

                    try
                    {
                        // Tells the service that every chunk for this table has been sent. A false
                        // reply becomes -1.
                        if (!_client.UploadPackage(tableName.Substring(7, tableName.Length - 11)))
                        {
                            return -1;
                        }
                    }
                    catch
                    {
                        return 0;
                    }
                }

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the number of rows merged, 0 when the server has nothing for this protocol, and
        /// -1 on any failure.
        /// </summary>
        public int DownloadTable(string tableName, string protocolNumber)
        {
            int total = 0;

            try
            {
                int rowsCount = 0;

                try
                {
                    // The service prepares the table and returns its row count. Only a positive
                    // count continues; negative values other than -1 fall through and return 0.
                    rowsCount = _client.PrepareDownloadTable(tableName.Substring(7, tableName.Length - 11), protocolNumber);

                    if (rowsCount == 0)
                    {
                        return 0;
                    }
                    else if (rowsCount == -1)
                    {
                        return -1;
                    }
                }
                catch
                {
                    return -1;
                }

                if (rowsCount > 0)
                {
                    MemoryStream stream = new MemoryStream();
                    byte[] data;

                    do
                    {
                        try
                        {
                            // Chunks are appended until one arrives shorter than 512 KiB,
                            // mirroring the upload side.
                            data = _client.DownloadPackage(tableName.Substring(7, tableName.Length - 11));
                            stream.Write(data, 0, data.Length);
                        }
                        catch
                        {
                            return -1;
                        }
                    }
                    while (data.Length == messageMaxSize);

                    DataTable dataTable = new DataTable();

                    if (stream.Length > 0)
                    {
                        stream.Position = 0;
                        MemoryStream extractStream = ZipMethods.Extract(stream);

                        string contents = System.Text.Encoding.UTF8.GetString(extractStream.ToArray());

                        DataSet tempSet = new DataSet();
                        XmlTextReader xmlReader = new XmlTextReader(new StringReader(contents));
                        // The XML comes from the network, so DTDs are prohibited and no external
                        // resolver is used while reading it.
                        xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                        xmlReader.XmlResolver = null;
                        tempSet.ReadXml(xmlReader, XmlReadMode.ReadSchema);

                        dataTable = tempSet.Tables[0];

                        try
                        {
                            StringBuilder valuesColumns = new StringBuilder();
                            StringBuilder usingColumns = new StringBuilder();
                            StringBuilder insertColumns = new StringBuilder();
                            StringBuilder insertValues = new StringBuilder();

                            foreach (DataColumn column in dataTable.Columns)
                            {
                                // Column names are spliced into the SQL text, so any name that is
                                // not a plain identifier aborts with -1 before a command is built.
                                if (!Regex.IsMatch(column.ColumnName, "^[A-Za-z_][A-Za-z0-9_]*$"))
                                {
                                    return -1;
                                }

                                // For columns Id and Name, the pieces become "@Id AS Id,@Name AS
                                // Name", "o.Name = n.Name", "Id,Name" and "n.Id,n.Name". Id is
                                // left out of the update list.
                                usingColumns.Append(string.Format("@{0} AS {0},", column.ColumnName));

                                if (column.ColumnName != "Id")
                                {
                                    valuesColumns.Append(string.Format("o.{0} = n.{0},", column.ColumnName));
                                }

                                insertColumns.Append(string.Format("{0},", column.ColumnName));
                                insertValues.Append(string.Format("n.{0},", column.ColumnName));
                            }

                            // Drops each trailing comma. If Id is the only column, the update list
                            // is empty, Remove throws, and the catch returns -1.
                            valuesColumns.Remove(valuesColumns.Length - 1, 1);
                            usingColumns.Remove(usingColumns.Length - 1, 1);
                            insertColumns.Remove(insertColumns.Length - 1, 1);
                            insertValues.Remove(insertValues.Length - 1, 1);

                            // The table name and the four lists fill placeholders {0} to {4} of
                            // the merge template.
                            SqlCommand command = new SqlCommand(string.Format(Consts.GetMergeInsertCommand(), tableName, usingColumns.ToString(), valuesColumns.ToString(), insertColumns.ToString(), insertValues.ToString()), _connection);

                            total = dataTable.Rows.Count;

                            // Every row runs the same command with its parameters rebuilt from
                            // that row. Rows merged before a failing one stay written, and the
                            // method still returns -1.
                            foreach (DataRow row in dataTable.Select())
                            {
                                command.Parameters.Clear();

                                foreach (DataColumn column in dataTable.Columns)
                                {
                                    command.Parameters.AddWithValue(column.ColumnName, row[column]);
                                }

                                command.ExecuteNonQuery();
                            }

                            stream.Dispose();
                            stream = null;
                        }
                        catch
                        {
                            return -1;
                        }
                    }
                }

                return total;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Closes and disposes the shared connection, disposes the unit of work, then drops the
        /// client reference.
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

            _client = null;
        }
    }
}
