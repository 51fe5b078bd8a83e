// Stand-in for the agent of the public services portal (EPGU), which can't be had here. It sends a
// status of a statement to the "portal": a folder named by the PguPortalFolder setting (relative to the
// program's folder) that holds the portal's statements (statements.txt) and the statuses it accepts
// (statuses.txt). Each status accepted is appended to sent.txt there; the answer tells the status the
// statement had before, from that journal or from statements.txt.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;

namespace IS.DaldeNia.DAL.EPGU
{
    public class PguAgent
    {
        private readonly string _folder;

        public PguAgent()
        {
            var setting = ConfigurationManager.AppSettings["PguPortalFolder"];
            _folder = string.IsNullOrWhiteSpace(setting) ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting);
        }

        /// <summary>
        /// Sets the status of the statement on the portal, with the note and the inspector, and an
        /// attachment when one is given. Returns the portal's answer; fails when the portal does not hold
        /// the statement or does not know the status.
        /// </summary>
        public string SetStatus(string pguId, long statusCode, string note, string inspectorFullName, byte[] attachment, string attachmentName)
        {
            if (_folder == null || !File.Exists(Path.Combine(_folder, "statements.txt")))
            {
                throw new InvalidOperationException(string.Format("Портал госуслуг недоступен по адресу \"{0}\" (настройка PguPortalFolder).", _folder));
            }
            var statements = Read("statements.txt");
            var statuses = Read("statuses.txt").ToDictionary(s => s[0], s => s[1]);
            var statement = statements.FirstOrDefault(s => s[0] == pguId);
            if (statement == null)
            {
                throw new InvalidOperationException(string.Format("Портал госуслуг: заявление {0} не найдено.", pguId));
            }
            string status;
            if (!statuses.TryGetValue(statusCode.ToString(), out status))
            {
                throw new InvalidOperationException(string.Format("Портал госуслуг: статус {0} не предусмотрен.", statusCode));
            }
            var previous = Read("sent.txt").Where(s => s[1] == pguId).Select(s => s[2]).LastOrDefault() ?? statement[2];
            var line = string.Join(";", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), pguId, statusCode.ToString(), Clean(note), Clean(inspectorFullName),
                Clean(attachmentName), (attachment?.Length ?? 0).ToString());
            File.AppendAllText(Path.Combine(_folder, "sent.txt"), line + Environment.NewLine, new UTF8Encoding(false));
            string previousName;
            statuses.TryGetValue(previous, out previousName);
            return string.Format("Заявление {0}: статус «{1}» установлен вместо «{2}».", pguId, status, previousName ?? previous);
        }

        /// <summary>
        /// The records of a file of the portal folder (fields split by ";"), without comments; none when
        /// the file is not there yet.
        /// </summary>
        private List<string[]> Read(string file)
        {
            var path = Path.Combine(_folder, file);
            if (!File.Exists(path))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(path, Encoding.UTF8).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(';')).ToList();
        }

        private static string Clean(string text)
        {
            return (text ?? string.Empty).Replace(";", ",").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
