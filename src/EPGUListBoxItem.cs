/*
 * Pairs a certificate-issue statement view with a selection flag. When built with a callback,
 * every assignment to IsSelected passes the new value to that callback.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.UI.Exam
{
	public class EPGUListBoxItem
	{

		#region delegat
		public delegate void Select(bool isSelect);
		#endregion

		private readonly bool _withDelegat;
		private readonly Select _selectThisItem;
		private bool _isSelect;

		public EPGUListBoxItem(EPGUCertificateIssueStatementView ePGUStatementView, bool isSelected)
		{
			EPGUCertificateIssueStatementView = ePGUStatementView;
			// No callback is registered on this path, so this first assignment notifies nobody.
			IsSelected = isSelected;
		}
		public EPGUListBoxItem(EPGUCertificateIssueStatementView ePGUStatementView, Select select)
		{
			_withDelegat = true;
			_selectThisItem = select;
			// IsSelected is left false here, and the callback first runs when IsSelected is next
			// assigned.
			EPGUCertificateIssueStatementView = ePGUStatementView;
		}
		public EPGUCertificateIssueStatementView EPGUCertificateIssueStatementView { get; set; }
		public bool IsSelected
		{
			get { return _isSelect; }
			set
			{
				_isSelect = value;
				if (_withDelegat)
					_selectThisItem(_isSelect);
			}
		}
	}
}
