/*
 * Checks the domain model against the live database schema. It reads the public schema's tables
 * and views from information_schema and finds every concrete DomainObject in the data-access
 * assembly whose table name resolves to one of them. For each such type it checks that every
 * column property has a column. It then checks that every row loads with a nonzero Id through the
 * generic DbSet. Where CanInsertFresh allows, it also saves a default instance and finds it back.
 * TableOf and ColumnProperties match attributes by type name, not by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Npgsql;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The domain model against db/schema.sql: every stored entity and view row has a column for each of
    /// its column properties and loads through the unit of work; a new entity is inserted where its table
    /// needs nothing but what a fresh instance holds.
    /// </summary>
    public class ModelMappingTests : IClassFixture<TestDatabase>
    {
        [Fact]
        public void EveryEntityMapsToItsTableOrView()
        {
            // Read once; TableOf and ColumnProperties lowercase their names to match the keys read
            // here.
            var relations = ReadRelations();
            // Types without a matching table or view are dropped silently here, so the floor below
            // is what catches a naming rule that matches too little.
            var types = typeof(UnitOfWork).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(DomainObject).IsAssignableFrom(t))
                .Where(t => relations.ContainsKey(TableOf(t)))
                .ToList();
            Assert.True(types.Count >= 45, "only " + types.Count + " entity types have a table or view");

            // Collects every missing column as "Type.Property" before asserting, so one failure
            // lists them all.
            var missing = types.SelectMany(t => ColumnProperties(t)
                .Where(p => !relations[TableOf(t)].Columns.ContainsKey(p.Name.ToLowerInvariant()))
                .Select(p => t.Name + "." + p.Name)).ToList();
            Assert.Empty(missing);

            // DbSet is looked up by name and closed over each type with MakeGenericMethod, because
            // the types are known only at run time.
            var load = typeof(UnitOfWork).GetMethod("DbSet");
            foreach (var type in types)
            {
                var relation = relations[TableOf(type)];
                // Each type is loaded, and possibly inserted, in its own unit of work.
                using (var unitOfWork = new UnitOfWork())
                {
                    var rows = ((IEnumerable<DomainObject>)load.MakeGenericMethod(type).Invoke(unitOfWork, null)).ToList();
                    Assert.All(rows, r => Assert.NotEqual(0, r.Id));
                    // Views are never inserted; tables only when a default instance can satisfy
                    // every required column.
                    if (!relation.IsView && CanInsertFresh(type, relation))
                    {
                        var entity = (DomainObject)Activator.CreateInstance(type);
                        unitOfWork.Add(entity);
                        unitOfWork.SaveChanges();
                        Assert.NotEqual(0, entity.Id);
                        // Find must hand back the very instance that was added, not another object
                        // with the same Id.
                        Assert.Same(entity, unitOfWork.Find(type, entity.Id));
                    }
                }
            }
        }

        /// <summary>
        /// A fresh instance fills every not-null column without a default that is no foreign key with a
        /// value of a non-nullable value type.
        /// </summary>
        private static bool CanInsertFresh(Type type, Relation relation)
        {
            // ToDictionary throws if two properties differ only in case, since both would map to
            // one lowercase key.
            var properties = ColumnProperties(type).ToDictionary(p => p.Name.ToLowerInvariant());
            // Only columns marked true (not null, no default) are checked, and id is skipped.
            // Example: a required "count" column mapped to int passes; a required "name" mapped to
            // string fails, because string is no value type; a required "inspectorate_id" fails by
            // its suffix even when typed long. With no required columns, All yields true.
            return relation.Columns.Where(c => c.Key != "id" && c.Value).All(c =>
            {
                PropertyInfo property;
                return properties.TryGetValue(c.Key, out property) && !c.Key.EndsWith("_id")
                    && property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null;
            });
        }

        /// <summary>
        /// The properties the unit of work stores: simple read-write properties but Id, not [NotMapped].
        /// </summary>
        private static IEnumerable<PropertyInfo> ColumnProperties(Type type)
        {
            // Public instance read-write properties without index parameters, and never Id.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != "Id")
                .Where(p => p.GetCustomAttributes().All(a => a.GetType().Name != "NotMappedAttribute"))
                .Where(p =>
                {
                    // Nullable is unwrapped so that int? is kept just like int; navigation and
                    // collection properties fall out here.
                    var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                        || t == typeof(DateTime) || t == typeof(Guid) || t == typeof(byte[]);
                });
        }

        private static string TableOf(Type type)
        {
            var table = type.GetCustomAttributes().FirstOrDefault(a => a.GetType().Name == "TableAttribute");
            // Example: with no Table attribute, type Exam gives "ExamSet" and so "examset", and
            // ExamineeView gives "vwExamineeView" and so "vwexamineeview".
            var name = table != null ? (string)table.GetType().GetProperty("Name").GetValue(table)
                : type.Name.EndsWith("View") ? "vw" + type.Name : type.Name + "Set";
            return name.ToLowerInvariant();
        }

        /// <summary>
        /// Tables and views of the database with their columns (name → not null without a default).
        /// </summary>
        private static Dictionary<string, Relation> ReadRelations()
        {
            var relations = new Dictionary<string, Relation>();
            using (var connection = new NpgsqlConnection(UnitOfWorkBase.ConnectionString))
            {
                connection.Open();
                // The third column is true only for a not-null column without a default, and the
                // fourth is true for a view; only the public schema is read.
                var sql = "select c.table_name, c.column_name, c.is_nullable = 'NO' and c.column_default is null, t.table_type = 'VIEW' "
                    + "from information_schema.columns c join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name "
                    + "where c.table_schema = 'public'";
                using (var command = new NpgsqlCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Relation relation;
                        if (!relations.TryGetValue(reader.GetString(0), out relation))
                        {
                            // A relation is created at its first column row, and IsView is taken
                            // from that row.
                            relations[reader.GetString(0)] = relation = new Relation { IsView = reader.GetBoolean(3) };
                        }
                        relation.Columns[reader.GetString(1)] = reader.GetBoolean(2);
                    }
                }
            }
            return relations;
        }

        private class Relation
        {
            public bool IsView;
            /// <summary>
            /// Maps each column name to whether an insert must supply a value for it.
            /// </summary>
            public readonly Dictionary<string, bool> Columns = new Dictionary<string, bool>();
        }
    }
}
