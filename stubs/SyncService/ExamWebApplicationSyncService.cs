// Stand-in for the exam web application's sync web service: it keeps the tables a protocol is
// uploaded with and gives a table of a protocol back for download.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Xml;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Exam.Sync;

namespace IS.DaldeNia.Stubs.SyncService
{
    /// <summary>
    /// One instance per client session. A session sends its protocol's Exam table first; the tables
    /// sent after it in the session are kept under that protocol's number.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class ExamWebApplicationSyncService : IExamWebApplicationSyncService
    {
        /// <summary>
        /// The client's chunk size: a download chunk shorter than this is the last.
        /// </summary>
        private const int PackageSize = 524288;

        private static readonly Dictionary<string, DataTable> Kept = new Dictionary<string, DataTable>();

        private readonly Dictionary<string, MemoryStream> _received = new Dictionary<string, MemoryStream>();
        private string _protocolNumber;
        private MemoryStream _download;

        public bool Ping()
        {
            return true;
        }

        public void GetPackage(string tableName, byte[] data)
        {
            MemoryStream package;
            if (!_received.TryGetValue(tableName, out package))
            {
                _received[tableName] = package = new MemoryStream();
            }
            package.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Keeps the table whose chunks came before; false when nothing came or no protocol is known
        /// for it.
        /// </summary>
        public bool UploadPackage(string tableName)
        {
            MemoryStream package;
            if (!_received.TryGetValue(tableName, out package))
            {
                return false;
            }
            _received.Remove(tableName);
            var table = ReadTable(package.ToArray());
            if (tableName == "Exam")
            {
                _protocolNumber = table.Rows.Count > 0 ? Convert.ToString(table.Rows[0]["ProtocolNumber"]) : null;
            }
            if (_protocolNumber == null)
            {
                return false;
            }
            lock (Kept)
            {
                Kept[Key(tableName, _protocolNumber)] = table;
            }
            Console.WriteLine("Принята таблица {0} протокола №{1}: {2} строк", tableName, _protocolNumber, table.Rows.Count);
            return true;
        }

        /// <summary>
        /// Makes the kept table of the protocol ready for DownloadPackage; the number of its rows.
        /// </summary>
        public int PrepareDownloadTable(string tableName, string protocolNumber)
        {
            DataTable table;
            lock (Kept)
            {
                if (!Kept.TryGetValue(Key(tableName, protocolNumber), out table))
                {
                    return 0;
                }
                table = table.Copy();
            }
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            var text = new StringBuilder();
            dataSet.WriteXml(new XmlTextWriter(new StringWriter(text)), XmlWriteMode.WriteSchema);
            _download = ZipMethods.Archive(text);
            return table.Rows.Count;
        }

        /// <summary>
        /// The next chunk of the prepared table; empty once all of it was given.
        /// </summary>
        public byte[] DownloadPackage(string tableName)
        {
            var chunk = new byte[PackageSize];
            var count = _download == null ? 0 : _download.Read(chunk, 0, PackageSize);
            Array.Resize(ref chunk, count);
            return chunk;
        }

        private static string Key(string tableName, string protocolNumber)
        {
            return tableName + "|" + protocolNumber;
        }

        /// <summary>
        /// The table in an uploaded package. The client sends every chunk at full size, so the zip
        /// archive is followed by filler; it ends after its end-of-central-directory record.
        /// </summary>
        private static DataTable ReadTable(byte[] package)
        {
            var end = package.Length - 22;
            while (end >= 0 && !(package[end] == 0x50 && package[end + 1] == 0x4B && package[end + 2] == 0x05 && package[end + 3] == 0x06))
            {
                end--;
            }
            if (end < 0)
            {
                throw new InvalidDataException("Пакет не является zip-архивом");
            }
            var length = end + 22 + BitConverter.ToUInt16(package, end + 20);
            var text = Encoding.UTF8.GetString(ZipMethods.Extract(new MemoryStream(package, 0, length)).ToArray());
            var reader = new XmlTextReader(new StringReader(text)) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            var dataSet = new DataSet();
            dataSet.ReadXml(reader, XmlReadMode.ReadSchema);
            return dataSet.Tables[0];
        }
    }
}
