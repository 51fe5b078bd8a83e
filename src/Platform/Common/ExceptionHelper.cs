using System;
using System.Text;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// Messages of an exception and of all its inner exceptions, for the user.
    /// </summary>
    public static class ExceptionHelper
    {
        public static string GetFullMessage(Exception ex)
        {
            var text = new StringBuilder();
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                {
                    text.Append(Environment.NewLine);
                }
                text.Append(current.Message);
            }
            return text.ToString();
        }
    }
}
