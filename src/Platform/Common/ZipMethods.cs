using System.IO;
using System.IO.Compression;
using System.Text;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// The packages of the sync: a zip archive with one entry, the text in UTF-8.
    /// </summary>
    public static class ZipMethods
    {
        private const string EntryName = "data.xml";

        /// <summary>
        /// The text packed into a zip archive, read from its start.
        /// </summary>
        public static MemoryStream Archive(StringBuilder text)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry(EntryName).Open(), new UTF8Encoding(false)))
            {
                writer.Write(text.ToString());
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The content of the archive's entry.
        /// </summary>
        public static MemoryStream Extract(MemoryStream stream)
        {
            var result = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            using (var entry = archive.GetEntry(EntryName).Open())
            {
                entry.CopyTo(result);
            }
            result.Position = 0;
            return result;
        }
    }
}
