using System;
using System.IO;
using IS.DaldeNia.Platform.DAL.Common;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// A fresh database from db/schema.sql and db/seed.sql on the cluster that EXAM_CONNECTION names,
    /// made the program's database for the tests of one class, and dropped after them.
    /// </summary>
    public class TestDatabase : IDisposable
    {
        private readonly string _serverConnection;
        private readonly string _name = "exam_test_" + Guid.NewGuid().ToString("N");

        public TestDatabase()
        {
            var builder = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("EXAM_CONNECTION")) { Database = "postgres", Pooling = false };
            _serverConnection = builder.ConnectionString;
            Run(_serverConnection, "create database " + _name);
            builder.Database = _name;
            builder.Pooling = true;
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db");
            Run(builder.ConnectionString, File.ReadAllText(Path.Combine(folder, "schema.sql")) + ";" + File.ReadAllText(Path.Combine(folder, "seed.sql")));
            UnitOfWorkBase.ConnectionString = builder.ConnectionString;
            LogInAs(2);
        }

        /// <summary>
        /// Makes the seeded inspector the current one, as the program's start does.
        /// </summary>
        public void LogInAs(long inspectorId, byte regionCode = 50)
        {
            Current.Load(inspectorId, regionCode);
        }

        public void Execute(string sql)
        {
            Run(UnitOfWorkBase.ConnectionString, sql);
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Run(_serverConnection, "drop database if exists " + _name + " with (force)");
        }

        private static void Run(string connectionString, string sql)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
