/*
 * Reads and writes mandatary records in SQLite for one holder of one meeting. A holder is
 * identified by four columns together: meeting_id, holder_name, certificate_id and
 * a_b_distinguish. The two readers join implication_holder_table and mandatary_info_table on that
 * key, and getMandataryId reports the highest stored mandatary_id for it. The insert and delete
 * methods each place one statement in a list passed to DBService.ExecuteSqlTran. Every value is
 * bound through SQLiteParameter objects rather than written into the SQL text, and each method
 * logs a start and an end message.
 */
using log4net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Data;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// Holds no state other than the logger, so one instance can serve any number of calls, and the
    /// methods do not depend on each other's results.
    /// </summary>
    public class AddMandataryDAO
    {
        /// <summary>
        /// Entries are filed under the BusinessModule type's logger name, as in
        /// BindingDirectorsDAO.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        
        /// <summary>
        /// 参加人信息
        /// </summary>
        /// <returns></returns>
        public SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity getHolderInfo(SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity entity)
        {
            // Looks up the holder row for the entity's four-part key and, through a LEFT JOIN, any
            // mandatary attached to it. A holder with no mandatary still yields a row, with
            // mandatary_name, mandatary_certificate and mandatary_id as NULL.
            m_Logger.Info("获取股东信息 开始");

            DataSet ds;
            DataRow dr;

            // The join matches on all four key columns. A mandatary stored with the same name and
            // certificate but a different a_b_distinguish or meeting therefore does not attach to
            // this holder.
            string sql = @"      SELECT iht.holder_name
                                             ,iht.certificate_id      
                                             ,iht.a_b_distinguish      
                                             ,iht.attend_cnt
                                             ,iht.holding_cnt  
                                             ,iht.min_security_account
                                             ,mit.mandatary_name
                                             ,mit.mandatary_certificate
                                             ,mit.mandatary_id
                                         FROM implication_holder_table iht
                                    LEFT JOIN mandatary_info_table mit
                                           ON mit.meeting_id = iht.meeting_id
                                          AND mit.holder_name = iht.holder_name
                                          AND mit.certificate_id = iht.certificate_id
                                          AND mit.a_b_distinguish = iht.a_b_distinguish
                                        WHERE iht.holder_name = @holder_name   
                                          AND iht.certificate_id = @certificate_id  
                                          AND iht.a_b_distinguish = @a_b_distinguish                     
                                          AND iht.meeting_id = @meeting_id                               
                                ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@holder_name",entity.holder_name),
                new SQLiteParameter("@certificate_id",entity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish),
                new SQLiteParameter("@meeting_id",entity.meeting_id)
            };

            ds = VOCore.Services.DBService.Query(sql, parameters);
            // When Utility.JudgeDs returns true, the method returns null before Tables[0] is read,
            // so callers must handle a null result.
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取股东信息 结束");
                return null;
            }

            m_Logger.Info("获取股东信息 结束");
            // Only the first row is mapped. If several mandatary rows share the key, the join
            // yields one row per mandatary and the rest are ignored; with no ORDER BY, nothing
            // fixes which row comes first.
            dr = ds.Tables[0].Rows[0];
            m_Logger.Info("获取股东信息 结束");
            
            // FillModel receives only the DataRow, so the returned entity is a new object built
            // from query columns; the passed-in entity is only read for its key values.
            return Services.ModelHandler<Entity.Dialogs.MandataryVoucherEntity>.FillModel(dr);
        }

        /// <summary>
        /// 取得被委托人信息
        /// </summary>
        /// <param name="mandataryEntity"></param>
        /// <returns></returns>
        public ObservableCollection<SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity> getMandataryInfo(SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity mandataryEntity)
        {
            // Returns every mandatary row stored under the four-part key as a collection, or null
            // under the same JudgeDs check that getHolderInfo uses.
            m_Logger.Info("获取被委托人信息 开始");

            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@holder_name",mandataryEntity.holder_name),
                new SQLiteParameter("@certificate_id",mandataryEntity.certificate_id),
                new SQLiteParameter("@meeting_id",mandataryEntity.meeting_id),
                new SQLiteParameter("@a_b_distinguish",mandataryEntity.a_b_distinguish)
            };

            // The LEFT JOIN to implication_holder_table adds no selected column, so every returned
            // value comes from mandatary_info_table. holder_name, certificate_id and
            // a_b_distinguish are selected back so that each entity carries its key.
            var ds = VOCore.Services.DBService.Query(
                                                      @"
                                          SELECT       
                                                 mit.mandatary_name
                                                ,mit.mandatary_certificate
                                                ,mit.mandatary_id
                                                ,mit.holder_name
                                                ,mit.certificate_id
                                                ,mit.a_b_distinguish
                                            FROM mandatary_info_table mit
                                       LEFT JOIN implication_holder_table iht
                                              ON iht.meeting_id = mit.meeting_id
                                             AND iht.holder_name = mit.holder_name
                                             AND iht.certificate_id = mit.certificate_id
                                             AND iht.a_b_distinguish = mit.a_b_distinguish
                                           WHERE mit.holder_name = @holder_name   
                                             AND mit.certificate_id = @certificate_id  
                                             AND mit.a_b_distinguish = @a_b_distinguish     
                                             AND mit.meeting_id = @meeting_id          
                                     ", parameters);
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取被委托人信息 结束");
                return null;
            }

            m_Logger.Info("获取被委托人信息 结束");

            // Uses the DataSet overload of FillModel, which yields one entity per row, whereas
            // getHolderInfo maps a single DataRow.
            return Services.ModelHandler<Entity.Dialogs.MandataryVoucherEntity>.FillModel(ds);
        }

        /// <summary>
        /// 查询数据库被委托人信息列表中内部id
        /// </summary>
        /// <param name="mandataryEntity"></param>
        /// <returns></returns>
        public string getMandataryId(SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity mandataryEntity)
        {
            // Returns the largest mandatary_id stored under the four-part key, converted to text
            // with ToString.
            m_Logger.Info("查询数据库被委托人信息表中内部id 开始");

            string sql = "";
            // MAX is an aggregate with no GROUP BY, so the query always yields exactly one row;
            // that is why Rows[0] is read without a JudgeDs check. When no row matches, that
            // single row's MandataryId is NULL.
            sql = @"
                            SELECT MAX(mandatary_id) AS MandataryId
                              FROM mandatary_info_table  
                             WHERE meeting_id  = @meeting_id 
                               and holder_name  = @holder_name 
                               and certificate_id  = @certificate_id 
                               and a_b_distinguish  = @a_b_distinguish 
                    ";

            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@meeting_id",mandataryEntity.meeting_id),
                new SQLiteParameter("@holder_name",mandataryEntity.holder_name),
                new SQLiteParameter("@certificate_id",mandataryEntity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",mandataryEntity.a_b_distinguish)
            };

            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            // ToString turns the cell into text whatever type the column holds, so callers receive
            // a string even for a numeric id.
            var mandataryId =ds.Tables[0].Rows[0]["MandataryId"].ToString();
            m_Logger.Info("查询数据库被委托人信息表中内部id 结束");
            return mandataryId;
        }

        /// <summary>
        /// 保存到被委托人信息列表数据库
        /// </summary>
        /// <param name="mandataryEntity">被委托人投票委托书实体</param>
        public bool InsertMandataryInfo(SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity mandataryEntity)
        {
            // Inserts one mandatary row built from the entity. The caller supplies mandatary_id;
            // this method neither generates it nor checks it against existing rows.
            m_Logger.Info("保存到被委托人信息表数据库 开始");

            //create the sqlite database items
            List<VOCore.Services.TransactionStruct> list = new List<VOCore.Services.TransactionStruct>();
            // update_user and create_user are both bound to Context.username, so a new row records
            // the same user in both columns.
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                                                                  new SQLiteParameter("@holder_name",mandataryEntity.holder_name),
                                                                  new SQLiteParameter("@certificate_id",mandataryEntity.certificate_id),
                                                                  new SQLiteParameter("@meeting_id",mandataryEntity.meeting_id),
                                                                  new SQLiteParameter("@a_b_distinguish",mandataryEntity.a_b_distinguish),
                                                                  new SQLiteParameter("@mandatary_id",mandataryEntity.mandatary_id),
                                                                  new SQLiteParameter("@mandatary_name",mandataryEntity.mandatary_name),
                                                                  new SQLiteParameter("@mandatary_certificate",mandataryEntity.mandatary_certificate),
                                                                  new SQLiteParameter("@update_user", Business.Common.Context.username),
                                                                  new SQLiteParameter("@create_user", Business.Common.Context.username)
                                                               };
            // update_time and create_time come from SQLite's strftime with 'localtime' and %f when
            // the statement runs. That gives local time with fractional seconds, not a value
            // passed in from .NET.
            VOCore.Services.TransactionStruct transDetail = new VOCore.Services.TransactionStruct(@"
                                    INSERT INTO mandatary_info_table(
                                                 meeting_id 
                                                ,holder_name   
                                                ,certificate_id 
                                                ,a_b_distinguish
                                                ,mandatary_id
                                                ,mandatary_name
                                                ,mandatary_certificate
                                                ,update_user
                                                ,update_time
                                                ,create_user
                                                ,create_time
                                        )VALUES( 
                                                 @meeting_id                              
                                                ,@holder_name                
                                                ,@certificate_id  
                                                ,@a_b_distinguish
                                                ,@mandatary_id
                                                ,@mandatary_name
                                                ,@mandatary_certificate
                                                ,@update_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')    
                                                ,@create_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                ", parameters);
            // The single statement still goes into a list because ExecuteSqlTran takes a list of
            // TransactionStruct items.
            list.Add(transDetail);

            VOCore.Services.DBService.ExecuteSqlTran(list);
            m_Logger.Info("保存到被委托人信息表数据库 结束");
            // Returns true whenever ExecuteSqlTran returns normally; this method has no path that
            // returns false.
            return true;
            
        }

        /// <summary>
        /// 删除被委托人信息列表数据库
        /// </summary>
        /// <param name="Entity">被委托人投票委托书实体</param>
        public bool deleteMandataryInfo(SolnoLor.Business.Entity.Dialogs.MandataryVoucherEntity Entity)
        {
            // Deletes every mandatary row under the four-part key at once, not a single
            // mandatary_id, so a holder with several mandataries loses all of them.
            m_Logger.Info("删除被委托人信息表数据库 开始");

            //create the sqlite database items
             List<VOCore.Services.TransactionStruct> list = new List<VOCore.Services.TransactionStruct>();
             // mandatary_id is not bound here, because the WHERE clause uses only the four key
             // columns.
             SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                                                                   new SQLiteParameter("@holder_name",Entity.holder_name),
                                                                   new SQLiteParameter("@certificate_id",Entity.certificate_id),
                                                                   new SQLiteParameter("@meeting_id",Entity.meeting_id),
                                                                   new SQLiteParameter("@a_b_distinguish",Entity.a_b_distinguish)
                                                                };
             VOCore.Services.TransactionStruct transDelete = new VOCore.Services.TransactionStruct(@"
                            DELETE FROM mandatary_info_table
                                  WHERE meeting_id = @meeting_id 
                                    AND holder_name = @holder_name 
                                    AND certificate_id = @certificate_id
                                    AND a_b_distinguish = @a_b_distinguish
                                ", parameters);
             list.Add(transDelete);

            // Runs through ExecuteSqlTran like InsertMandataryInfo. A key with no stored rows
            // deletes nothing, and the method still returns true.
            VOCore.Services.DBService.ExecuteSqlTran(list);
            m_Logger.Info("删除被委托人信息表数据库 结束");
            return true;
        }
    }
}
