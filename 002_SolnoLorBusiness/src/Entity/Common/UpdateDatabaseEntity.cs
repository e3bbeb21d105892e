using SolnoLor.Business.Common;


namespace SolnoLor.Business.Entity.Common
{ 
    public class UpdateDatabaseEntity
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string table_name { get; set; }
        /// <summary>
        /// 顺序
        /// </summary>
        public long cid { get; set; }
        /// <summary>
        /// 字段名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 字段类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 非空
        /// </summary>
        public long  notnull { get; set; }
        /// <summary>
        /// 默认值
        /// </summary>
        public string dflt_value { get; set; }
        /// <summary>
        /// 主键
        /// </summary>
        public long pk { get; set; }
      
    }
}
