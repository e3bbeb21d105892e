using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Entity.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Common
{
    /// <summary>
    /// DB文件更新DAO
    /// Reads and changes the DB file given by its path (the running database or the template
    /// beside the program), each call on a connection of its own. Only updateCommonCode runs in
    /// the open DBService transaction.
    /// </summary>
    public class UpdateDatabaseDAO
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得DB文件中的全部表名（文件不存在时作成空的DB文件）
        /// </summary>
        public ObservableCollection<UpdateDatabaseEntity> getTableNameInDb(string dbPath)
        {
            // The folder is created first because SQLite can create a missing database file but
            // not a missing directory.
            string dir = Path.GetDirectoryName(Path.GetFullPath(dbPath));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // ESCAPE '!' makes the underscore literal, so only names starting with "sqlite_"
            // (SQLite's internal tables) are left out. Without it, '_' would match any character,
            // and a table named like "sqliteXdata" would be skipped too.
            string sql = @"SELECT name AS table_name
                             FROM sqlite_master
                            WHERE type = 'table'
                              AND name NOT LIKE 'sqlite!_%' ESCAPE '!'";
            return ModelHandler<UpdateDatabaseEntity>.FillModel(query(dbPath, sql));
        }

        /// <summary>
        /// 取得表结构（PRAGMA table_info的各列）
        /// </summary>
        public ObservableCollection<UpdateDatabaseEntity> getTableStruction(string table, string dbPath)
        {
            string sql = "SELECT @table_name AS table_name, * FROM pragma_table_info(@table_name) ORDER BY cid";
            return ModelHandler<UpdateDatabaseEntity>.FillModel(query(dbPath, sql, new SQLiteParameter("@table_name", table)));
        }

        /// <summary>
        /// 按模板的表结构作成表
        /// </summary>
        public void createTable(string table, ObservableCollection<UpdateDatabaseEntity> cols, string dbPath)
        {
            m_Logger.Info("DB更新 作成表：" + table);
            // Definitions follow the template's cid order. Key columns are not marked inline; they
            // are gathered into one table-level PRIMARY KEY ordered by pk, their 1-based position
            // in the key (0 means not a key column). Example: pk 1 on "a" and pk 2 on "b" gives
            // PRIMARY KEY ("a", "b").
            List<string> defines = cols.OrderBy(c => c.cid).Select(c => columnDefine(c, false)).ToList();
            List<string> keys = cols.Where(c => c.pk > 0).OrderBy(c => c.pk).Select(c => quote(c.name)).ToList();
            if (keys.Count > 0)
            {
                defines.Add("PRIMARY KEY (" + string.Join(", ", keys) + ")");
            }
            // Plain CREATE TABLE throws if the table already exists, so callers use this only for
            // tables that are absent.
            execute(dbPath, new[] { "CREATE TABLE " + quote(table) + " (" + string.Join(", ", defines) + ")" });
        }

        /// <summary>
        /// 追加模板中有而DB中没有的列
        /// </summary>
        public void updateTable(string table, ObservableCollection<UpdateDatabaseEntity> newCols, ObservableCollection<UpdateDatabaseEntity> oldCols, string dbPath)
        {
            // Names are compared case-insensitively, as SQLite treats column names. Only missing
            // columns are added, in template cid order. Existing columns are never changed or
            // dropped, even if their type or default differs.
            string[] sqls = newCols
                .Where(n => !oldCols.Any(o => string.Equals(o.name, n.name, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(n => n.cid)
                .Select(n => "ALTER TABLE " + quote(table) + " ADD COLUMN " + columnDefine(n, true))
                .ToArray();
            // No connection is opened when nothing is missing.
            if (sqls.Length > 0)
            {
                m_Logger.Info("DB更新 追加列：" + table);
                execute(dbPath, sqls);
            }
        }

        /// <summary>
        /// 取得应用信息表
        /// </summary>
        public ObservableCollection<applicationInfoEntity> getAppInfoInDb(string dbPath)
        {
            string sql = "SELECT field_name, field_value FROM application_info_table";
            return ModelHandler<applicationInfoEntity>.FillModel(query(dbPath, sql));
        }

        /// <summary>
        /// 更新应用信息表的值（没有该项时追加）
        /// </summary>
        public void updateAppVersionToDb(string fieldName, string value, string dbPath)
        {
            using (SQLiteConnection connection = open(dbPath))
            {
                // The UPDATE's affected-row count decides: 0 means no row has this field_name, so
                // the INSERT follows. Both statements share one connection but no transaction, so
                // each commits on its own.
                if (execute(connection, null, "UPDATE application_info_table SET field_value = @field_value WHERE field_name = @field_name",
                        new SQLiteParameter("@field_name", fieldName), new SQLiteParameter("@field_value", value)) == 0)
                {
                    execute(connection, null, "INSERT INTO application_info_table (field_name, field_value) VALUES (@field_name, @field_value)",
                        new SQLiteParameter("@field_name", fieldName), new SQLiteParameter("@field_value", value));
                }
            }
        }

        /// <summary>
        /// 取得共通CODE表的全部数据
        /// </summary>
        public ObservableCollection<commonCodeEntity> getCommonCode(string dbPath)
        {
            string sql = "SELECT * FROM common_code ORDER BY classify_code, project_code";
            return ModelHandler<commonCodeEntity>.FillModel(query(dbPath, sql));
        }

        /// <summary>
        /// 共通CODE表的数据全部替换（在DBService的事务中执行，不提交）
        /// </summary>
        public void updateCommonCode(ObservableCollection<commonCodeEntity> codeList)
        {
            // The DELETE is queued first, so the list replaces the table instead of merging into
            // it. An empty list leaves common_code empty. This method takes no path and works
            // through DBService instead.
            List<TransactionStruct> sqlList = new List<TransactionStruct>();
            sqlList.Add(new TransactionStruct("DELETE FROM common_code", new SQLiteParameter[0]));
            foreach (commonCodeEntity code in codeList)
            {
                // Every column, including the create and update user and time, is copied from the
                // entity as given.
                sqlList.Add(new TransactionStruct(@"INSERT INTO common_code
                                                            (classify_code, classify_name, project_code, project_name,
                                                             update_user, update_time, create_user, create_time)
                                                     VALUES (@classify_code, @classify_name, @project_code, @project_name,
                                                             @update_user, @update_time, @create_user, @create_time)",
                    new SQLiteParameter[]
                    {
                        new SQLiteParameter("@classify_code", code.classify_code),
                        new SQLiteParameter("@classify_name", code.classify_name),
                        new SQLiteParameter("@project_code", code.project_code),
                        new SQLiteParameter("@project_name", code.project_name),
                        new SQLiteParameter("@update_user", code.update_user),
                        new SQLiteParameter("@update_time", code.update_time),
                        new SQLiteParameter("@create_user", code.create_user),
                        new SQLiteParameter("@create_time", code.create_time)
                    }));
            }
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 列定义。追加列时不带主键，NOT NULL只在有默认值时加上（SQLite的ALTER TABLE的限制）
        /// </summary>
        private static string columnDefine(UpdateDatabaseEntity col, bool forAdd)
        {
            string define = quote(col.name);
            if (!string.IsNullOrEmpty(col.type))
            {
                define += " " + col.type;
            }
            if (col.notnull != 0 && (!forAdd || col.dflt_value != null))
            {
                define += " NOT NULL";
            }
            if (col.dflt_value != null)
            {
                define += " DEFAULT " + col.dflt_value;
            }
            return define;
        }

        private static string quote(string name)
        {
            // Double-quotes an identifier and doubles any quote inside it, so a"b becomes "a""b".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static SQLiteConnection open(string dbPath)
        {
            // The caller owns the returned open connection and must dispose it, as every caller
            // here does with using.
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + dbPath);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Each query opens and closes its own connection, so reads never see DBService's
        /// uncommitted changes.
        /// </summary>
        private static DataSet query(string dbPath, string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = open(dbPath))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
            {
                cmd.Parameters.AddRange(parameters);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 在一个事务中执行全部SQL
        /// </summary>
        private static void execute(string dbPath, string[] sqls)
        {
            // If any statement throws, Commit is never reached and disposing the transaction rolls
            // it back, so a batch of added columns is applied entirely or not at all.
            using (SQLiteConnection connection = open(dbPath))
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                foreach (string sql in sqls)
                {
                    execute(connection, tran, sql);
                }
                tran.Commit();
            }
        }

        private static int execute(SQLiteConnection connection, SQLiteTransaction tran, string sql, params SQLiteParameter[] parameters)
        {
            // A null transaction runs the command in autocommit mode. The return value is the
            // affected row count used by updateAppVersionToDb.
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection, tran))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
