using System.Data.SQLite;

namespace VOCore.Services
{
    /// <summary>
    /// One statement and its parameters, queued for DBService.ExecuteSqlTran or excuteTransNoCommit.
    /// </summary>
    public struct TransactionStruct
    {
        public string sql;
        public SQLiteParameter[] parameters;

        public TransactionStruct(string sql, SQLiteParameter[] parameters)
        {
            this.sql = sql;
            this.parameters = parameters;
        }
    }
}
