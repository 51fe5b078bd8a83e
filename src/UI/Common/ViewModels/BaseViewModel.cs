using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Change notification shared by the list and editor view models.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name of the member the lambda reads: () => Model.Status gives "Status".
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(GetMemberName(property.Body)));
        }

        protected static string GetMemberName(Expression body)
        {
            var unary = body as UnaryExpression;
            return ((MemberExpression)(unary != null ? unary.Operand : body)).Member.Name;
        }
    }
}
