/*
 * Keeps one tracked instance per stored row, plus a snapshot of its column values, so that
 * SaveChanges can turn the differences into SQL over a single PostgreSQL connection. Every read
 * goes through Execute and then Track, which registers new rows and refreshes tracked ones that
 * have no edits. Add, Remove and Detach only edit the pending lists. SaveChanges first pulls in
 * new related entities. Then, in one transaction, it deletes, inserts in reference order and
 * updates the changed columns. Only after the commit does it register the inserted entities and
 * retake all snapshots. How each type is stored is worked out by reflection once and kept in a
 * static cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dapper;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Npgsql;
using NpgsqlTypes;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// One connection to the database and the entities read through it. The same row is always the
    /// same object; SaveChanges writes what changed since it was read, inserts what was added and
    /// deletes what was removed, in one transaction.
    /// </summary>
    public class UnitOfWork : UnitOfWorkBase, IEntityResolver, IDisposable
    {
        /// <summary>
        /// Shared by all instances and threads, which is why GetMap locks it, so each entity type
        /// is reflected once per process.
        /// </summary>
        private static readonly Dictionary<Type, EntityMap> Maps = new Dictionary<Type, EntityMap>();
        private readonly NpgsqlConnection _connection;
        /// <summary>
        /// Per entity type, maps each Id to its one tracked instance; Find answers from here, and
        /// Track merges re-read rows into it.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<long, DomainObject>> _identityMap = new Dictionary<Type, Dictionary<long, DomainObject>>();
        /// <summary>
        /// Column values of each tracked entity as of its last read or save. Update diffs against
        /// them, and Track uses them to see unsaved edits. The keys are also exactly the set of
        /// entities that SaveChanges updates.
        /// </summary>
        private readonly Dictionary<DomainObject, object[]> _snapshots = new Dictionary<DomainObject, object[]>();
        /// <summary>
        /// New entities waiting for insert; they enter the identity map only after SaveChanges
        /// gives them an Id.
        /// </summary>
        private readonly List<DomainObject> _added = new List<DomainObject>();
        private readonly List<DomainObject> _removed = new List<DomainObject>();

        public UnitOfWork() : this(true)
        {
        }

        public UnitOfWork(bool lazyLoading) : this(ConnectionString, lazyLoading)
        {
        }

        private UnitOfWork(string connectionString, bool lazyLoading)
        {
            // The connection is only created here; the Connection property opens it on first use.
            _connection = new NpgsqlConnection(connectionString);
        }

        /// <summary>
        /// A unit of work on the administrator's connection.
        /// </summary>
        public static UnitOfWork AsAdmin()
        {
            return new UnitOfWork(BuildAdminConnectionString(), true);
        }

        private NpgsqlConnection Connection
        {
            get
            {
                // The connection is opened on first use, and again whenever its state is anything
                // other than Open.
                if (_connection.State != System.Data.ConnectionState.Open)
                {
                    try
                    {
                        _connection.Open();
                    }
                    catch (Exception ex) when (ex is NpgsqlException || ex is System.Net.Sockets.SocketException)
                    {
                        // Connection failures surface as ApplicationException, the same type
                        // Execute uses for query errors, so SaveChanges and its callers catch one
                        // type for both.
                        throw new ApplicationException("Нет соединения с базой данных.", ex);
                    }
                }
                return _connection;
            }
        }

        /// <summary>
        /// All rows of T's table or view, as tracked entities.
        /// </summary>
        public IQueryable<T> DbSet<T>() where T : DomainObject
        {
            // Reads the whole table on every call. The IQueryable runs over an in-memory list, so
            // filters that callers add never reach SQL.
            return Load<T>("select * from " + GetMap(typeof(T)).Table + " order by id").AsQueryable();
        }

        /// <summary>
        /// The entity of type <paramref name="type"/> with this Id, or null when there is none.
        /// </summary>
        public DomainObject Find(Type type, long id)
        {
            DomainObject entity;
            // A tracked instance is returned without a query, even if the row has since changed in
            // the database. A new entity with Id 0 is never found here.
            if (GetIdentityMap(type).TryGetValue(id, out entity))
            {
                return entity;
            }
            // A missing row gives null through FirstOrDefault; a found row is tracked by Load.
            return Load(type, "select * from " + GetMap(type).Table + " where id = @p0", id).FirstOrDefault();
        }

        /// <summary>
        /// The entities of type <paramref name="type"/> whose column <paramref name="column"/> holds <paramref name="id"/>.
        /// </summary>
        public IEnumerable<DomainObject> FindBy(Type type, string column, long id)
        {
            // Only id is a parameter; the column name goes into the SQL text as given.
            return Load(type, "select * from " + GetMap(type).Table + " where " + column + " = @p0 order by id", id);
        }

        /// <summary>
        /// Raw SQL whose {0}, {1} … are the arguments, passed as parameters (null allowed). A class T
        /// is filled from the columns of the same name, ignoring case; a simple T is the first column.
        /// </summary>
        public IEnumerable<T> ExecuteQuery<T>(string sql, params object[] args)
        {
            var rows = new List<T>();
            // {n} becomes @pn, matching the names Execute gives the arguments, so "Id = any({0})"
            // with a long[] becomes "any(@p0)". A null args array is taken as a single null
            // argument.
            Execute(Regex.Replace(sql, @"\{(\d+)\}", "@p$1"), args ?? new object[] { null }, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    // A nullable T such as long? is judged by its underlying type, so it is also
                    // read from the first column.
                    var scalar = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                    var parse = EntityMap.IsSimple(scalar) ? null : reader.GetRowParser<T>();
                    while (reader.Read())
                    {
                        // A simple T is the first column, converted: count(*) is bigint here.
                        rows.Add(parse != null ? parse(reader) : reader.IsDBNull(0) ? default(T)
                            : (T)(scalar.IsEnum ? Enum.ToObject(scalar, reader.GetValue(0)) : Convert.ChangeType(reader.GetValue(0), scalar)));
                    }
                }
            });
            // Entity rows go through Track, so the caller gets the tracked instance and any
            // unsaved edits on it are kept. Other rows come back as read.
            return rows.Select(row => row is DomainObject ? (T)(object)Track((DomainObject)(object)row) : row).ToList();
        }

        /// <summary>
        /// Attaches a new entity; the next SaveChanges inserts it and fills its Id.
        /// </summary>
        public void Add(DomainObject entity)
        {
            // Only unsaved entities (Id 0) are attached, and only once. Adding a loaded entity
            // does nothing, because its edits are already found through its snapshot.
            if (entity.Id == 0 && !_added.Contains(entity))
            {
                entity.Context = this;
                _added.Add(entity);
            }
        }

        /// <summary>
        /// Marks an entity for deletion by the next SaveChanges.
        /// </summary>
        public void Remove(DomainObject entity)
        {
            // Removing an entity that was only added cancels its insert rather than queuing a
            // delete; a repeated remove is ignored.
            if (!_added.Remove(entity) && !_removed.Contains(entity))
            {
                _removed.Add(entity);
            }
        }

        /// <summary>
        /// Stops tracking an entity: a new one is not inserted, a loaded one is no longer written or found.
        /// </summary>
        public void Detach(DomainObject entity)
        {
            _added.Remove(entity);
            _removed.Remove(entity);
            _snapshots.Remove(entity);
            DomainObject tracked;
            // The entry is dropped only when it holds this very instance, so detaching another
            // object with the same Id leaves the tracked one in place.
            if (GetIdentityMap(entity.GetType()).TryGetValue(entity.Id, out tracked) && tracked == entity)
            {
                GetIdentityMap(entity.GetType()).Remove(entity.Id);
            }
            // A detached new entity that is still assigned to a reference or collection of a
            // tracked entity is attached again by AddNewRelated at the next SaveChanges.
            entity.Context = null;
        }

        public void SaveChanges()
        {
            // Runs before the transaction so that new entities reachable from added or loaded ones
            // join _added and are inserted in this same save.
            foreach (var entity in _added.Concat(_snapshots.Keys).ToList())
            {
                AddNewRelated(entity);
            }
            // Lets a rollback reset the Ids of these entities and lets a commit register them.
            var inserted = new List<DomainObject>();
            using (var transaction = Connection.BeginTransaction())
            {
                try
                {
                    // Deletes run first; a removed entity with Id 0 has no row and is skipped.
                    foreach (var entity in _removed.Where(e => e.Id != 0))
                    {
                        Execute("delete from " + GetMap(entity.GetType()).Table + " where id = @p0", new object[] { entity.Id }, c => c.ExecuteNonQuery());
                    }
                    // A copy, because the loop takes entities off it; _added itself is cleared
                    // only after the commit.
                    var pending = _added.ToList();
                    while (pending.Count > 0)
                    {
                        // An entity goes in after the new entities it refers to, so their Ids can fill its _Id columns.
                        var next = pending.FirstOrDefault(e => !GetMap(e.GetType()).References.Keys
                            .Select(e.GetAssignedReference).Any(r => r != e && pending.Contains(r))) ?? pending[0];
                        // Example: A refers to new B, and B refers to nothing. A waits while B is
                        // pending, so B goes in first and gets its Id, then A's FixReferences
                        // fills A.B_Id. If every pending entity still waits on another, the first
                        // one goes in anyway with that key left as it was.
                        Insert(next);
                        inserted.Add(next);
                        pending.Remove(next);
                    }
                    // Updates come after inserts so that FixReferences can copy the Ids of newly
                    // inserted entities into the keys of loaded ones.
                    foreach (var entity in _snapshots.Keys.ToList())
                    {
                        Update(entity);
                    }
                    transaction.Commit();
                }
                catch (ApplicationException)
                {
                    transaction.Rollback();
                    // After a rollback nothing from this save is stored. The new entities get Id 0
                    // back and stay in _added, and the other lists and snapshots are untouched, so
                    // a later SaveChanges tries the whole set again.
                    inserted.ForEach(e => e.Id = 0);
                    throw;
                }
            }
            // Bookkeeping happens only after the commit; deleted entities leave the identity and
            // snapshot maps.
            foreach (var entity in _removed)
            {
                GetIdentityMap(entity.GetType()).Remove(entity.Id);
                _snapshots.Remove(entity);
            }
            _removed.Clear();
            foreach (var entity in inserted)
            {
                _added.Remove(entity);
                GetIdentityMap(entity.GetType())[entity.Id] = entity;
            }
            // Fresh snapshots make the values just written count as unchanged, so the next
            // SaveChanges writes only later edits.
            foreach (var entity in _snapshots.Keys.Concat(inserted).ToList())
            {
                _snapshots[entity] = GetMap(entity.GetType()).Snapshot(entity);
            }
        }

        /// <summary>
        /// New entities assigned to a navigation property or put into a collection of an entity of this
        /// unit of work are attached too, so they are inserted with it.
        /// </summary>
        private void AddNewRelated(DomainObject entity)
        {
            // Follows single references and ICollection<> members. Each item is added before
            // recursing, so the _added check ends cycles and the whole graph of new entities is
            // attached.
            var related = GetMap(entity.GetType()).References.Keys.Select(entity.GetAssignedReference)
                .Concat(GetMap(entity.GetType()).Collections.SelectMany(c => entity.GetAssignedCollection(c.Name)));
            foreach (var item in related.Where(r => r != null && r.Id == 0 && !_added.Contains(r)).ToList())
            {
                Add(item);
                AddNewRelated(item);
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private List<T> Load<T>(string sql, params object[] args) where T : DomainObject
        {
            return Load(typeof(T), sql, args).Cast<T>().ToList();
        }

        private List<DomainObject> Load(Type type, string sql, params object[] args)
        {
            var rows = new List<DomainObject>();
            Execute(sql, args, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    // A parser for a runtime Type lets Find and FindBy materialize types known
                    // only at run time.
                    var parse = reader.GetRowParser(type);
                    while (reader.Read())
                    {
                        rows.Add((DomainObject)parse(reader));
                    }
                }
            });
            return rows.Select(Track).ToList();
        }

        /// <summary>
        /// The tracked instance of a row just read. A tracked entity with no unsaved changes takes the
        /// row's values; one with changes keeps its own.
        /// </summary>
        private DomainObject Track(DomainObject row)
        {
            var map = GetMap(row.GetType());
            var identityMap = GetIdentityMap(row.GetType());
            DomainObject entity;
            if (identityMap.TryGetValue(row.Id, out entity))
            {
                // A fresh snapshot differing from the stored one means the caller edited the
                // entity. Example: if a column was changed from "A" to "B", the database row is
                // ignored, so re-reading never overwrites pending edits.
                if (map.Snapshot(entity).SequenceEqual(_snapshots[entity]))
                {
                    // Only columns are copied, not references or collections. The snapshot is
                    // retaken so the copied values do not count as edits.
                    map.CopyColumns(row, entity);
                    _snapshots[entity] = map.Snapshot(entity);
                }
                return entity;
            }
            // First sight of this row: the object just read becomes the tracked instance.
            row.Context = this;
            identityMap[row.Id] = row;
            _snapshots[row] = map.Snapshot(row);
            return row;
        }

        private void Insert(DomainObject entity)
        {
            var map = GetMap(entity.GetType());
            // Fills the X_Id keys from references already inserted in this save before the column
            // values are read.
            map.FixReferences(entity);
            // Id is not among the columns, so the database assigns it and "returning id" brings it
            // back.
            var columns = map.Columns;
            var sql = string.Format("insert into {0} ({1}) values ({2}) returning id", map.Table,
                string.Join(", ", columns.Select(c => c.Name)),
                string.Join(", ", columns.Select((c, i) => "@p" + i)));
            // Column types go along so that a null value is still sent with its column's database
            // type (see GetDbType).
            Execute(sql, columns.Select(c => c.GetValue(entity)).ToArray(), command =>
            {
                entity.Id = Convert.ToInt64(command.ExecuteScalar());
            }, columns.Select(c => c.PropertyType).ToArray());
        }

        private void Update(DomainObject entity)
        {
            var map = GetMap(entity.GetType());
            map.FixReferences(entity);
            var before = _snapshots[entity];
            var after = map.Snapshot(entity);
            // Equals on boxed values compares by value, so equal longs count as unchanged. A
            // byte[] compares by reference, so it counts as changed whenever a different array
            // instance is assigned.
            var changed = Enumerable.Range(0, after.Length).Where(i => !Equals(before[i], after[i])).ToList();
            // rows read from a view (vw…) are not written back
            if (changed.Count == 0 || map.Table.StartsWith("vw", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Example: with changes in columns 2 and 5 the SQL is "update T set C2 = @p0, C5 = @p1
            // where id = @p2"; the id takes the parameter after the changed values, matching
            // values and types below.
            var sql = string.Format("update {0} set {1} where id = @p{2}", map.Table,
                string.Join(", ", changed.Select((c, i) => map.Columns[c].Name + " = @p" + i)), changed.Count);
            var values = changed.Select(c => after[c]).Concat(new object[] { entity.Id }).ToArray();
            var types = changed.Select(c => map.Columns[c].PropertyType).Concat(new[] { typeof(long) }).ToArray();
            Execute(sql, values, command => command.ExecuteNonQuery(), types);
        }

        private void Execute(string sql, object[] args, Action<NpgsqlCommand> run, Type[] types = null)
        {
            using (var command = new NpgsqlCommand(sql, Connection))
            {
                for (var i = 0; i < args.Length; i++)
                {
                    // Parameters are named p0, p1 … by position, the names the SQL uses.
                    command.Parameters.Add(CreateParameter("p" + i, args[i], types?[i]));
                }
                try
                {
                    run(command);
                }
                catch (NpgsqlException ex)
                {
                    // Rewrapped with the original as inner exception; SaveChanges rolls back on
                    // this type.
                    throw new ApplicationException("Ошибка базы данных.", ex);
                }
            }
        }

        private static NpgsqlParameter CreateParameter(string name, object value, Type type)
        {
            // Bytes are widened to short and enums to int, the same widths GetDbType gives these
            // types for nulls.
            if (value is byte || value is sbyte)
            {
                value = Convert.ToInt16(value);
            }
            else if (value is Enum)
            {
                value = Convert.ToInt32(value);
            }
            var parameter = new NpgsqlParameter(name, value ?? DBNull.Value);
            // The type is forced only for nulls; a non-null value lets Npgsql infer the type from
            // the CLR value.
            var dbType = value == null ? GetDbType(type) : null;
            if (dbType.HasValue)
            {
                parameter.NpgsqlDbType = dbType.Value;
            }
            return parameter;
        }

        private static NpgsqlDbType? GetDbType(Type type)
        {
            // Nullable types map like their underlying type. When no types were passed, type is
            // null and the null value stays untyped.
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(long)) return NpgsqlDbType.Bigint;
            if (type == typeof(int) || (type != null && type.IsEnum)) return NpgsqlDbType.Integer;
            if (type == typeof(short) || type == typeof(byte)) return NpgsqlDbType.Smallint;
            if (type == typeof(bool)) return NpgsqlDbType.Boolean;
            if (type == typeof(DateTime)) return NpgsqlDbType.Timestamp;
            if (type == typeof(decimal)) return NpgsqlDbType.Numeric;
            if (type == typeof(double)) return NpgsqlDbType.Double;
            if (type == typeof(Guid)) return NpgsqlDbType.Uuid;
            if (type == typeof(byte[])) return NpgsqlDbType.Bytea;
            if (type == typeof(string)) return NpgsqlDbType.Text;
            // Any other type leaves NpgsqlDbType unset.
            return null;
        }

        private Dictionary<long, DomainObject> GetIdentityMap(Type type)
        {
            Dictionary<long, DomainObject> map;
            if (!_identityMap.TryGetValue(type, out map))
            {
                // Created on first use, so a lookup for a type never seen before still succeeds.
                _identityMap[type] = map = new Dictionary<long, DomainObject>();
            }
            return map;
        }

        private static EntityMap GetMap(Type type)
        {
            // The Maps dictionary is static and shared, so reads and writes to it are serialized.
            lock (Maps)
            {
                EntityMap map;
                if (!Maps.TryGetValue(type, out map))
                {
                    Maps[type] = map = new EntityMap(type);
                }
                return map;
            }
        }

        /// <summary>
        /// How an entity type is stored: its table (TSet, or vwT for a …View class, or [Table]), its
        /// columns (the simple read-write properties but Id) and its references (X with X_Id).
        /// </summary>
        private class EntityMap
        {
            public readonly string Table;
            public readonly PropertyInfo[] Columns;
            public readonly Dictionary<string, PropertyInfo> References;
            public readonly PropertyInfo[] Collections;

            public EntityMap(Type type)
            {
                var table = type.GetCustomAttribute<TableAttribute>();
                // Example: Subtype maps to SubtypeSet and ActiveCertificateView to
                // vwActiveCertificateView; a [Table] name overrides both.
                Table = table != null ? table.Name : type.Name.EndsWith("View") ? "vw" + type.Name : type.Name + "Set";
                // Only public instance properties that have both get and set, take no index and
                // lack [NotMapped] take part.
                var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<NotMappedAttribute>() == null)
                    .ToList();
                // The positions in this array are the indexes that Snapshot and Update use.
                Columns = properties.Where(p => p.Name != "Id" && IsSimple(p.PropertyType)).ToArray();
                // A property of an entity type counts as a reference only when a column named
                // after it plus _Id exists. The dictionary maps the property name to that key
                // column.
                References = properties.Where(p => typeof(DomainObject).IsAssignableFrom(p.PropertyType))
                    .Select(p => new { p.Name, Key = Columns.FirstOrDefault(c => c.Name == p.Name + "_Id") })
                    .Where(r => r.Key != null)
                    .ToDictionary(r => r.Name, r => r.Key);
                // Only properties declared exactly as ICollection<> of an entity type are
                // followed; List<> or IList<> properties are not.
                Collections = properties.Where(p => p.PropertyType.IsGenericType
                    && p.PropertyType.GetGenericTypeDefinition() == typeof(ICollection<>)
                    && typeof(DomainObject).IsAssignableFrom(p.PropertyType.GetGenericArguments()[0])).ToArray();
            }

            public object[] Snapshot(DomainObject entity)
            {
                return Columns.Select(c => c.GetValue(entity)).ToArray();
            }

            public void CopyColumns(DomainObject from, DomainObject to)
            {
                foreach (var column in Columns)
                {
                    column.SetValue(to, column.GetValue(from));
                }
            }

            /// <summary>
            /// Fills each X_Id from the entity assigned to X, once that one has its Id.
            /// </summary>
            public void FixReferences(DomainObject entity)
            {
                foreach (var reference in References)
                {
                    var target = entity.GetAssignedReference(reference.Key);
                    // The key is set only when it differs, so an unchanged key stays out of
                    // Update's diff. A target still at Id 0 leaves the key as it is.
                    if (target != null && target.Id != 0 && !Equals(reference.Value.GetValue(entity), target.Id))
                    {
                        reference.Value.SetValue(entity, target.Id);
                    }
                }
            }

            public static bool IsSimple(Type type)
            {
                // Nullable types count as their underlying type. byte[] counts as simple, so
                // binary data is a column rather than a collection.
                type = Nullable.GetUnderlyingType(type) ?? type;
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(byte[]);
            }
        }
    }
}
