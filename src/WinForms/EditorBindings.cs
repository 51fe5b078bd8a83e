using System;
using System.Globalization;
using System.Windows.Forms;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Bindings of the exam module's editors: an emptied field stores null, dates are typed as dd.MM.yyyy.
    /// </summary>
    internal static class EditorBindings
    {
        private const string DateFormat = "dd.MM.yyyy";

        public static Binding BindText(Control editor, BindingSource source, string property)
        {
            var binding = editor.DataBindings.Add("Text", source, property, true, DataSourceUpdateMode.OnPropertyChanged);
            binding.Parse += (sender, args) =>
            {
                if (args.Value as string == string.Empty)
                {
                    args.Value = null;
                }
            };
            return binding;
        }

        /// <summary>
        /// A DateTime? property edited as text; text that is not a date stores null.
        /// </summary>
        public static Binding BindDate(Control editor, BindingSource source, string property)
        {
            var binding = editor.DataBindings.Add("Text", source, property, true, DataSourceUpdateMode.OnValidation);
            binding.Format += (sender, args) =>
            {
                args.Value = args.Value is DateTime ? ((DateTime)args.Value).ToString(DateFormat) : string.Empty;
            };
            binding.Parse += (sender, args) =>
            {
                DateTime date;
                args.Value = DateTime.TryParseExact(args.Value as string, new[] { DateFormat, "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                    ? (DateTime?)date
                    : null;
            };
            return binding;
        }
    }
}
