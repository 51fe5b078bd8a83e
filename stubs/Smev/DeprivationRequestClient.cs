// Stand-in for the SMEV request to the MVD (ГИБДД) register of driving licence deprivations, which can't be
// had here: each request is recorded (with a log folder, in smev-requests.log), and the answer comes from
// the register in deprivations.txt of the folder the SmevFolder setting names (relative to the program's folder).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Smev.Mvd
{
    /// <summary>
    /// A person asked about: surname, first name, middle name and birth date.
    /// </summary>
    public class DeprivationRequest
    {
        public string Surname { get; set; }
        public string Firstname { get; set; }
        public string Middlename { get; set; }
        public DateTime? BirthDate { get; set; }
    }

    /// <summary>
    /// A deprivation of the right to drive found for the person.
    /// </summary>
    public class Deprivation
    {
        public DateTime DeprivationDate { get; set; }
        public DateTime? DeprivationEndDate { get; set; }
    }

    public class DeprivationRequestClient
    {
        private readonly string _logFolder;

        /// <param name="logFolder">Where smev-requests.log is kept; null keeps no record.</param>
        public DeprivationRequestClient(string logFolder)
        {
            _logFolder = logFolder;
        }

        /// <summary>
        /// Sends the request and returns the deprivations the register holds for that person (names
        /// compared ignoring case and ё/е, birth date by day); none when the person is not in it.
        /// </summary>
        public List<Deprivation> GetDeprivations(DeprivationRequest request)
        {
            if (_logFolder != null)
            {
                Directory.CreateDirectory(_logFolder);
                File.AppendAllText(Path.Combine(_logFolder, "smev-requests.log"), string.Format(CultureInfo.InvariantCulture,
                    "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4:yyyy-MM-dd}{5}", DateTime.Now, request.Surname, request.Firstname,
                    request.Middlename, request.BirthDate, Environment.NewLine));
            }
            var register = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["SmevFolder"], "deprivations.txt");
            return File.ReadAllLines(register).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(';'))
                .Where(row => Same(row[0], request.Surname) && Same(row[1], request.Firstname) && Same(row[2], request.Middlename)
                    && request.BirthDate.HasValue && Date(row[3]) == request.BirthDate.Value.Date)
                .Select(row => new Deprivation { DeprivationDate = Date(row[4]), DeprivationEndDate = Date(row[5]) })
                .ToList();
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(Normalize(a), Normalize(b), StringComparison.Ordinal);
        }

        private static string Normalize(string name)
        {
            return (name ?? string.Empty).Trim().ToUpperInvariant().Replace('Ё', 'Е');
        }

        private static DateTime Date(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
