// Stand-in for the SMEV request to the MVD (ГИБДД) register of driving licence deprivations, which can't be
// had here: each request is recorded (in Sent and, with a log folder, in smev-requests.log), and the answer
// comes from the small register below.
using System;
using System.Collections.Generic;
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
        public string Basis { get; set; }
    }

    public class DeprivationRequestClient
    {
        /// <summary>
        /// The register the stand-in answers from: surname, first name, middle name, birth date,
        /// deprivation date, end date, basis.
        /// </summary>
        private static readonly string[][] Register =
        {
            new[] { "Васильева", "Ольга", "Игоревна", "2001-09-02", "2024-01-20", "2025-07-20", "ч. 1 ст. 12.8 КоАП РФ" },
            new[] { "Фёдоров", "Игорь", "Павлович", "1990-05-11", "2023-11-03", "2025-05-03", "ч. 1 ст. 12.26 КоАП РФ" }
        };

        private static readonly List<DeprivationRequest> SentRequests = new List<DeprivationRequest>();
        private readonly string _logFolder;

        /// <param name="logFolder">Where smev-requests.log is kept; null keeps the requests in memory only.</param>
        public DeprivationRequestClient(string logFolder)
        {
            _logFolder = logFolder;
        }

        /// <summary>
        /// The requests sent in this session, oldest first.
        /// </summary>
        public static IReadOnlyList<DeprivationRequest> Sent
        {
            get { return SentRequests; }
        }

        /// <summary>
        /// Sends the request and returns the deprivations the register holds for that person (names
        /// compared ignoring case and ё/е, birth date by day); none when the person is not in it.
        /// </summary>
        public List<Deprivation> GetDeprivations(DeprivationRequest request)
        {
            SentRequests.Add(request);
            if (_logFolder != null)
            {
                Directory.CreateDirectory(_logFolder);
                File.AppendAllText(Path.Combine(_logFolder, "smev-requests.log"), string.Format(CultureInfo.InvariantCulture,
                    "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4:yyyy-MM-dd}{5}", DateTime.Now, request.Surname, request.Firstname,
                    request.Middlename, request.BirthDate, Environment.NewLine));
            }
            return Register
                .Where(row => Same(row[0], request.Surname) && Same(row[1], request.Firstname) && Same(row[2], request.Middlename)
                    && request.BirthDate.HasValue && Date(row[3]) == request.BirthDate.Value.Date)
                .Select(row => new Deprivation { DeprivationDate = Date(row[4]), DeprivationEndDate = Date(row[5]), Basis = row[6] })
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
