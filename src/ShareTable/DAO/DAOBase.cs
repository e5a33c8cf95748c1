/*
 * Runs SQL for the DAOs on SQLite connections made from the "tsb" connection string, and maps
 * result rows onto objects by column name. Each call goes through Run, which either opens a
 * connection for that call alone or reuses the one kept for the ambient transaction. That shared
 * connection lives in a static map keyed by the transaction's local identifier and is closed when
 * the transaction completes. Command binds arguments by position as @p0, @p1 and so on, so the SQL
 * text and the order of arguments must agree.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Transactions;
using Mono.Data.Sqlite;

namespace ShareTable.DAO
{
    /// <summary>
    /// Base of the DAOs: SQL on the module's SQLite database with its values as parameters @p0, @p1, ...
    /// Inside a TransactionScope all DAOs share one connection, enlisted in it and kept open until the
    /// transaction completes, so that rollback works; outside one each call opens and closes its own.
    /// </summary>
    public class DAOBase : IDisposable
    {
        protected const string DecideKeys = "tsbYear = @p0 AND tsbApplyNo = @p1 AND tsbApplySeq = @p2 AND tsbDecideNo = @p3 AND tsbDecideSeq = @p4";
        protected const string EstimateKeys = DecideKeys + " AND tsbEstimateNo = @p5";

        /// <summary>
        /// The map is static, so all DAO instances and requests share it. Every access to it is
        /// made under a lock on the map.
        /// </summary>
        private static readonly Dictionary<string, SqliteConnection> transactionConnections = new Dictionary<string, SqliteConnection>();

        private static T Run<T>(Func<SqliteConnection, T> work)
        {
            // Transaction.Current is set by an enclosing TransactionScope and is null outside one.
            Transaction transaction = Transaction.Current;
            if (transaction == null)
            {
                using (SqliteConnection conn = Open())
                    return work(conn);
            }
            // LocalIdentifier tells concurrent transactions apart, so each one gets its own
            // connection.
            string id = transaction.TransactionInformation.LocalIdentifier;
            SqliteConnection shared;
            lock (transactionConnections)
            {
                if (!transactionConnections.TryGetValue(id, out shared))
                {
                    // The connection is opened inside the lock, so two threads in the same
                    // transaction cannot open two connections.
                    transactionConnections[id] = shared = Open();
                    // The handler runs on both commit and rollback. It drops the map entry and
                    // closes the connection.
                    transaction.TransactionCompleted += (s, e) =>
                    {
                        lock (transactionConnections)
                            transactionConnections.Remove(id);
                        shared.Dispose();
                    };
                }
            }
            // The work runs outside the lock, so other transactions are not blocked while SQL
            // runs.
            return work(shared);
        }

        private static SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["tsb"].ConnectionString);
            conn.Open();
            return conn;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] args)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Each row as a new T, its columns set into the properties of the same name.</summary>
        protected List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return Run(conn =>
            {
                List<T> list = new List<T>();
                using (SqliteCommand cmd = Command(conn, sql, args))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T item = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Columns with no property of the same name are skipped. NULL values
                            // are skipped too, leaving the property at its default.
                            var p = typeof(T).GetProperty(reader.GetName(i));
                            if (p != null && !reader.IsDBNull(i))
                                p.SetValue(item, Convert.ChangeType(reader.GetValue(i),
                                    Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType, CultureInfo.InvariantCulture));
                        }
                        list.Add(item);
                    }
                }
                // The list is empty when no row matches.
                return list;
            });
        }

        protected object Scalar(string sql, params object[] args)
        {
            return Run(conn =>
            {
                using (SqliteCommand cmd = Command(conn, sql, args))
                    return cmd.ExecuteScalar();
            });
        }

        protected void Execute(string sql, params object[] args)
        {
            // Statements such as INSERT and DELETE return no row, so the result of Scalar is
            // thrown away.
            Scalar(sql, args);
        }

        /// <summary>
        /// The base Dispose does nothing; subclasses override it to drop state they keep.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
