using System;
using System.Configuration;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Where the database is: the EXAM_CONNECTION environment variable, else the "Exam" connection
    /// string of App.config.
    /// </summary>
    public abstract class UnitOfWorkBase
    {
        private static string _connectionString;

        public static string ConnectionString
        {
            get
            {
                return _connectionString
                    ?? Environment.GetEnvironmentVariable("EXAM_CONNECTION")
                    ?? ConfigurationManager.ConnectionStrings["Exam"]?.ConnectionString;
            }
            set { _connectionString = value; }
        }

        /// <summary>
        /// The connection string of the administrator login, used by the sync classes.
        /// </summary>
        public static string BuildAdminConnectionString()
        {
            return ConnectionString;
        }
    }
}
