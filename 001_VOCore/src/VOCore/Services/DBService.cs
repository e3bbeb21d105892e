/*
 * Runs SQL against SQLite and returns a DataSet, a scalar or a row count. Every method builds its
 * command through Command, and the DataSet methods go through Fill. The shared transaction is kept
 * in two static fields, so its calls have an order: beginTrans, then any number of QueryTrans and
 * excuteTransNoCommit calls, then commitTrans or rollbackTrans, which end in CloseTrans.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace VOCore.Services
{
    /// <summary>
    /// SQLite access for the whole program. One connection string; beginTrans opens the one shared
    /// transaction that QueryTrans and excuteTransNoCommit run inside until commitTrans or
    /// rollbackTrans. Query, GetSingle, ExecuteSql and ExecuteSqlTran use a connection of their own.
    /// </summary>
    public static class DBService
    {
        public static string connectionString { get; set; }

        /// <summary>
        /// Set by beginTrans and cleared by CloseTrans; QueryTrans and excuteTransNoCommit use them
        /// as they stand.
        /// </summary>
        private static SQLiteConnection transConnection;
        private static SQLiteTransaction transaction;

        public static DataSet Query(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                return Fill(connection, null, sql, parameters);
            }
        }

        public static object GetSingle(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                object obj = Command(connection, null, sql, parameters).ExecuteScalar();
                // ExecuteScalar gives null when no row comes back and DBNull for a SQL NULL, and
                // both reach the caller as null.
                return obj == System.DBNull.Value ? null : obj;
            }
        }

        public static int ExecuteSql(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                // Returns the number of rows the statement changed.
                return Command(connection, null, sql, parameters).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs every statement in one transaction of its own: all or none.
        /// </summary>
        public static void ExecuteSqlTran(List<TransactionStruct> sqlList)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteTransaction tran = connection.BeginTransaction())
                {
                    foreach (TransactionStruct ts in sqlList)
                    {
                        // If any statement throws, Commit is skipped and disposing the transaction
                        // rolls back the statements already run.
                        Command(connection, tran, ts.sql, ts.parameters).ExecuteNonQuery();
                    }
                    tran.Commit();
                }
            }
        }

        public static void beginTrans()
        {
            transConnection = new SQLiteConnection(connectionString);
            transConnection.Open();
            transaction = transConnection.BeginTransaction();
        }

        public static void commitTrans()
        {
            // If Commit throws, CloseTrans is not reached and the fields keep the open
            // transaction.
            transaction.Commit();
            CloseTrans();
        }

        public static void rollbackTrans()
        {
            // The null check lets rollbackTrans run from a catch block even when beginTrans failed
            // before the transaction existed; the connection is still closed.
            if (transaction != null)
            {
                transaction.Rollback();
            }
            CloseTrans();
        }

        public static DataSet QueryTrans(string sql, params SQLiteParameter[] parameters)
        {
            // Reads through the open transaction, so it sees statements already run by
            // excuteTransNoCommit.
            return Fill(transConnection, transaction, sql, parameters);
        }

        public static int excuteTransNoCommit(string sql, params SQLiteParameter[] parameters)
        {
            return Command(transConnection, transaction, sql, parameters).ExecuteNonQuery();
        }

        public static void excuteTransNoCommit(List<TransactionStruct> sqlList)
        {
            foreach (TransactionStruct ts in sqlList)
            {
                // Stops at the first failing statement; nothing is rolled back until rollbackTrans
                // is called.
                excuteTransNoCommit(ts.sql, ts.parameters);
            }
        }

        private static void CloseTrans()
        {
            if (transConnection != null)
            {
                transConnection.Dispose();
            }
            transaction = null;
            transConnection = null;
        }

        private static SQLiteCommand Command(SQLiteConnection connection, SQLiteTransaction tran, string sql, SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, connection, tran);
            if (parameters != null)
            {
                foreach (SQLiteParameter p in parameters)
                {
                    if (p.Value == null)
                    {
                        // A null Value becomes DBNull so the parameter binds as SQL NULL; the
                        // caller's parameter object is changed in place.
                        p.Value = System.DBNull.Value;
                    }
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        private static DataSet Fill(SQLiteConnection connection, SQLiteTransaction tran, string sql, SQLiteParameter[] parameters)
        {
            DataSet ds = new DataSet();
            // The adapter fills one DataTable per result set the SQL returns.
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(Command(connection, tran, sql, parameters)))
            {
                adapter.Fill(ds);
            }
            return ds;
        }
    }
}
