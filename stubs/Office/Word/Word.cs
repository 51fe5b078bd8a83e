// Stand-in for Microsoft.Office.Interop.Word (Word can't be had here): documents are plain UTF-8 text held
// in memory, read from a text file and saved as one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; }

        /// <summary>
        /// Whether Word is shown to the user.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Closes every open document.
        /// </summary>
        public void Quit()
        {
            foreach (var document in new List<Document>(Documents.Items))
            {
                document.Close();
            }
        }
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application _application;

        internal Documents(Application application)
        {
            _application = application;
        }

        internal List<Document> Items { get; } = new List<Document>();

        public Document Open(string fileName)
        {
            var document = new Document(_application, Path.GetFullPath(fileName), File.ReadAllText(fileName, Encoding.UTF8));
            Items.Add(document);
            return document;
        }

        public IEnumerator<Document> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Document
    {
        internal Document(Application application, string fullName, string text)
        {
            Application = application;
            FullName = fullName;
            Content = new Range { Text = text };
        }

        public Application Application { get; }

        /// <summary>
        /// The file the document was opened from, or last saved to.
        /// </summary>
        public string FullName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }

        /// <summary>
        /// The whole text of the document.
        /// </summary>
        public Range Content { get; }

        /// <summary>
        /// Writes the document's text to the file and logs the file's path.
        /// </summary>
        public void SaveAs(string fileName)
        {
            File.WriteAllText(fileName, Content.Text, new UTF8Encoding(false));
            FullName = Path.GetFullPath(fileName);
            Console.WriteLine("Word: документ сохранён: " + FullName);
        }

        public void Close()
        {
            Application.Documents.Items.Remove(this);
        }
    }

    public class Range
    {
        public string Text { get; set; }

        public Find Find
        {
            get { return new Find(this); }
        }
    }

    public class Find
    {
        private readonly Range _range;

        internal Find(Range range)
        {
            _range = range;
        }

        /// <summary>
        /// Replaces every occurrence of <paramref name="findText"/> by <paramref name="replaceWith"/>;
        /// with <paramref name="matchWholeWord"/>, only occurrences that are not part of a longer word
        /// (letters, digits and '_'). Returns whether there was any.
        /// </summary>
        public bool Execute(string findText, bool matchWholeWord, string replaceWith)
        {
            var pattern = Regex.Escape(findText);
            if (matchWholeWord)
            {
                pattern = @"(?<!\w)" + pattern + @"(?!\w)";
            }
            var found = false;
            _range.Text = Regex.Replace(_range.Text, pattern, match =>
            {
                found = true;
                return replaceWith;
            });
            return found;
        }
    }
}
