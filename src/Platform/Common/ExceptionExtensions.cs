using System;

namespace IS.DaldeNia.Platform.Common
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of all its inner exceptions, as ExceptionHelper gives them.
        /// </summary>
        public static string GetFullMessage(this Exception ex)
        {
            return ExceptionHelper.GetFullMessage(ex);
        }
    }
}
