// Stand-in for Windows' Microsoft.Deployment.WindowsInstaller (the msi.dll wrapper) on this
// Linux/Mono host, over Debian's libmsi (libmsi.so.0). Only the members this program calls.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// How a Database is opened.
    /// </summary>
    public enum DatabaseOpenMode
    {
        /// <summary>No changes can be made; Commit does nothing.</summary>
        ReadOnly,

        /// <summary>Changes are kept only when Commit is called.</summary>
        Transact
    }

    /// <summary>
    /// A failed libmsi call: the message names what was being done (the SQL, the file...) and
    /// carries libmsi's GError message and code.
    /// </summary>
    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An open installer package.
    /// </summary>
    public class Database : IDisposable
    {
        private IntPtr handle;
        private readonly bool readOnly;

        /// <summary>
        /// Opens the package at filePath. In Transact mode changes are written back to the same
        /// file on Commit; closing without Commit drops them.
        /// </summary>
        public Database(string filePath, DatabaseOpenMode mode)
        {
            string path = NativeMethods.NativePath(filePath);
            readOnly = mode == DatabaseOpenMode.ReadOnly;

            IntPtr error = IntPtr.Zero;
            handle = NativeMethods.libmsi_database_new(NativeMethods.Utf8(path),
                readOnly ? NativeMethods.DbFlagsReadOnly : NativeMethods.DbFlagsTransact, null, ref error);
            NativeMethods.Check(handle != IntPtr.Zero, error, "Opening " + path);

            Tables = new TableCollection(this);
        }

        /// <summary>
        /// The tables of the package, by name.
        /// </summary>
        public TableCollection Tables { get; private set; }

        internal IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero)
                {
                    throw new InvalidOperationException("The database is closed.");
                }
                return handle;
            }
        }

        /// <summary>
        /// Prepares a query; run it with View.Execute.
        /// </summary>
        public View OpenView(string sql)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr query = NativeMethods.libmsi_query_new(Handle, NativeMethods.Utf8(sql), ref error);
            NativeMethods.Check(query != IntPtr.Zero, error, "Query \"" + sql + "\"");
            return new View(query);
        }

        /// <summary>
        /// Runs a statement that returns no rows.
        /// </summary>
        public void Execute(string sql)
        {
            Execute(sql, null);
        }

        /// <summary>
        /// Runs a statement whose ? markers take the record's fields in order. For an INSERT, an
        /// integer field that goes into a text column is first turned into its text, as Windows
        /// Installer does; libmsi itself rejects it. This assumes the INSERT's values are all ?
        /// markers, as in SqlInsertString.
        /// </summary>
        public void Execute(string sql, Record record)
        {
            Match delete = Regex.Match(sql, @"^\s*DELETE\s+FROM\s+(\S+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (delete.Success && record == null && DeleteEachRow(delete.Groups[1].Value, delete.Groups[2].Value))
            {
                return;
            }

            using (View view = OpenView(sql))
            {
                // libmsi gives column types for INSERT (its listed columns) but crashes when asked
                // for those of a DELETE, so only INSERT is looked at.
                if (record != null && sql.TrimStart().StartsWith("INSERT", StringComparison.OrdinalIgnoreCase))
                {
                    string[] types = view.GetColumnInfo(NativeMethods.ColInfoTypes);
                    for (int field = 1; field <= Math.Min(types.Length, record.FieldCount); field++)
                    {
                        // Text columns are typed s, S, l or L. A field that already holds a string
                        // is set again to the same string.
                        if ("sSlL".IndexOf(types[field - 1][0]) >= 0 && !record.IsNull(field))
                        {
                            record.SetString(field, record.GetString(field));
                        }
                    }
                }

                view.Execute(record);
            }
        }

        /// <summary>
        /// Deletes every row of the table that the rest of the DELETE (its WHERE, if any) matches.
        /// libmsi removes the wrong rows when a DELETE matches more than one, so each matching row
        /// is deleted on its own, by its primary key. Returns false, deleting nothing, for a table
        /// that libmsi gives no keys for (_Streams); the DELETE then runs as it is.
        /// </summary>
        private bool DeleteEachRow(string table, string where)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr keyRecord = NativeMethods.libmsi_database_get_primary_keys(Handle, NativeMethods.Utf8(table.Trim('`')), ref error);
            NativeMethods.Check(keyRecord != IntPtr.Zero, error, "Primary keys of " + table);
            string[] keys;
            using (Record names = new Record(keyRecord))
            {
                keys = Enumerable.Range(1, names.FieldCount).Select(field => "`" + names.GetString(field) + "`").ToArray();
            }
            if (keys.Length == 0)
            {
                return false;
            }

            IList values = ExecuteQuery("SELECT " + string.Join(", ", keys) + " FROM " + table + where);
            string deleteByKey = "DELETE FROM " + table + " WHERE " + string.Join(" AND ", keys.Select(key => key + " = ?"));
            for (int row = 0; row < values.Count; row += keys.Length)
            {
                using (View view = OpenView(deleteByKey))
                using (Record key = new Record(values.Cast<object>().Skip(row).Take(keys.Length).ToArray()))
                {
                    view.Execute(key);
                }
            }
            return true;
        }

        /// <summary>
        /// The first field of the first row (an int or a string), or null when there is no row.
        /// </summary>
        public object ExecuteScalar(string sql)
        {
            IList values = ExecuteQuery(sql);
            return values.Count == 0 ? null : values[0];
        }

        /// <summary>
        /// Every field of every row, row after row: ints as int, strings as string, null fields as
        /// null.
        /// </summary>
        public IList ExecuteQuery(string sql)
        {
            ArrayList values = new ArrayList();

            using (View view = OpenView(sql))
            {
                view.Execute();
                string[] types = view.GetColumnInfo(NativeMethods.ColInfoTypes);

                Record row;
                while ((row = view.Fetch()) != null)
                {
                    using (row)
                    {
                        for (int field = 1; field <= types.Length; field++)
                        {
                            values.Add(row.GetValue(field, types[field - 1]));
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Writes the changes back to the package file. On a read-only database there is nothing to
        /// write, so this does nothing.
        /// </summary>
        public void Commit()
        {
            if (readOnly)
            {
                return;
            }

            IntPtr error = IntPtr.Zero;
            bool ok = NativeMethods.libmsi_database_commit(Handle, ref error);
            NativeMethods.Check(ok, error, "Commit");
        }

        /// <summary>
        /// Closes the package; uncommitted changes are dropped.
        /// </summary>
        public void Close()
        {
            if (handle != IntPtr.Zero)
            {
                NativeMethods.g_object_unref(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Same as Close.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Looks up tables of a Database by name.
    /// </summary>
    public class TableCollection
    {
        private readonly Database database;

        internal TableCollection(Database database)
        {
            this.database = database;
        }

        /// <summary>
        /// The named table; throws when the package has no such table.
        /// </summary>
        public TableInfo this[string table]
        {
            get { return new TableInfo(database, table); }
        }
    }

    /// <summary>
    /// The columns of one table.
    /// </summary>
    public class TableInfo
    {
        private readonly string name;
        private readonly string[] columns;

        internal TableInfo(Database database, string name)
        {
            this.name = name;

            using (View view = database.OpenView("SELECT * FROM `" + name + "`"))
            {
                columns = view.GetColumnInfo(NativeMethods.ColInfoNames);
            }
        }

        /// <summary>
        /// An INSERT into all columns in column order, with a ? for each value.
        /// </summary>
        public string SqlInsertString
        {
            get
            {
                return string.Format("INSERT INTO `{0}` ({1}) VALUES ({2})", name,
                    string.Join(", ", columns.Select(column => "`" + column + "`")),
                    string.Join(", ", columns.Select(column => "?")));
            }
        }
    }

    /// <summary>
    /// A prepared query.
    /// </summary>
    public class View : IDisposable
    {
        private IntPtr handle;

        internal View(IntPtr handle)
        {
            this.handle = handle;
        }

        /// <summary>
        /// Runs the query with no parameters.
        /// </summary>
        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// Runs the query; the record (may be null) fills the ? markers.
        /// </summary>
        public void Execute(Record executeParams)
        {
            IntPtr error = IntPtr.Zero;
            bool ok = NativeMethods.libmsi_query_execute(handle,
                executeParams == null ? IntPtr.Zero : executeParams.Handle, ref error);
            NativeMethods.Check(ok, error, "Executing the query");
        }

        /// <summary>
        /// The next row, or null after the last one.
        /// </summary>
        public Record Fetch()
        {
            IntPtr error = IntPtr.Zero;
            IntPtr row = NativeMethods.libmsi_query_fetch(handle, ref error);
            NativeMethods.Check(true, error, "Fetching a row");

            // After the last row libmsi returns NULL without an error.
            return row == IntPtr.Zero ? null : new Record(row);
        }

        /// <summary>
        /// Column names or types of the result, as libmsi reports them.
        /// </summary>
        internal string[] GetColumnInfo(uint kind)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr info = NativeMethods.libmsi_query_get_column_info(handle, kind, ref error);
            NativeMethods.Check(info != IntPtr.Zero, error, "Reading the columns");

            using (Record record = new Record(info))
            {
                string[] values = new string[record.FieldCount];
                for (int field = 1; field <= values.Length; field++)
                {
                    values[field - 1] = record.GetString(field);
                }
                return values;
            }
        }

        /// <summary>
        /// Ends the query and frees it.
        /// </summary>
        public void Close()
        {
            if (handle != IntPtr.Zero)
            {
                IntPtr error = IntPtr.Zero;
                NativeMethods.libmsi_query_close(handle, ref error);
                if (error != IntPtr.Zero)
                {
                    NativeMethods.g_error_free(error);
                }
                NativeMethods.g_object_unref(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Same as Close.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// A row of fields numbered from 1.
    /// </summary>
    public class Record : IDisposable
    {
        private IntPtr handle;

        /// <summary>
        /// A record of fieldCount null fields.
        /// </summary>
        public Record(int fieldCount)
        {
            handle = NativeMethods.libmsi_record_new((uint)fieldCount);
        }

        /// <summary>
        /// A record holding the values in order: a string as a string, a number (int, long...) as an
        /// integer, null as a null field.
        /// </summary>
        public Record(params object[] fields) : this(fields.Length)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i] is string)
                {
                    SetString(i + 1, (string)fields[i]);
                }
                else if (fields[i] != null)
                {
                    NativeMethods.libmsi_record_set_int(Handle, (uint)(i + 1), Convert.ToInt32(fields[i]));
                }
            }
        }

        internal Record(IntPtr handle)
        {
            this.handle = handle;
        }

        internal IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero)
                {
                    throw new InvalidOperationException("The record is closed.");
                }
                return handle;
            }
        }

        internal int FieldCount
        {
            get { return (int)NativeMethods.libmsi_record_get_field_count(Handle); }
        }

        internal bool IsNull(int field)
        {
            return NativeMethods.libmsi_record_is_null(Handle, (uint)field);
        }

        /// <summary>
        /// Sets a string field.
        /// </summary>
        public void SetString(int field, string value)
        {
            bool ok = NativeMethods.libmsi_record_set_string(Handle, (uint)field, NativeMethods.Utf8(value));
            NativeMethods.Check(ok, IntPtr.Zero, "Setting field " + field);
        }

        /// <summary>
        /// Sets a stream field to the contents of a file.
        /// </summary>
        public void SetStream(int field, string filePath)
        {
            string path = NativeMethods.NativePath(filePath);
            bool ok = NativeMethods.libmsi_record_load_stream(Handle, (uint)field, NativeMethods.Utf8(path));
            NativeMethods.Check(ok, IntPtr.Zero, "Loading stream field " + field + " from " + path);
        }

        /// <summary>
        /// The field as text; an empty string for a null field.
        /// </summary>
        public string GetString(int field)
        {
            return NativeMethods.TakeString(NativeMethods.libmsi_record_get_string(Handle, (uint)field)) ?? string.Empty;
        }

        /// <summary>
        /// The field as an integer.
        /// </summary>
        public int GetInteger(int field)
        {
            return NativeMethods.libmsi_record_get_int(Handle, (uint)field);
        }

        /// <summary>
        /// The whole contents of a stream field, read into memory.
        /// </summary>
        public Stream GetStream(int field)
        {
            IntPtr stream = NativeMethods.libmsi_record_get_stream(Handle, (uint)field);
            NativeMethods.Check(stream != IntPtr.Zero, IntPtr.Zero, "Reading stream field " + field);
            return NativeMethods.ReadAll(stream);
        }

        /// <summary>
        /// The field as ExecuteQuery returns it, given its column type from libmsi ("i2", "s72"...).
        /// </summary>
        internal object GetValue(int field, string columnType)
        {
            if (IsNull(field))
            {
                return null;
            }
            if (columnType.StartsWith("i", StringComparison.OrdinalIgnoreCase))
            {
                return GetInteger(field);
            }
            return GetString(field);
        }

        /// <summary>
        /// Frees the record.
        /// </summary>
        public void Close()
        {
            if (handle != IntPtr.Zero)
            {
                NativeMethods.g_object_unref(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Same as Close.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
