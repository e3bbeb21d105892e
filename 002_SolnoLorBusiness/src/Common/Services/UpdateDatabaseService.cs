/*
 * Brings the running database file at a fixed path up to the template database that ships in the
 * application folder. UpdateDatabase first reads the running file's table names. Without
 * application_info_table, the file is set aside under a timestamped name and the template is
 * copied in. Otherwise nothing happens unless the stored appVersion differs from Context.curVerNo.
 * In that case a config.ini REPLACE flag chooses between the same file swap and
 * SynchronizeTableStruction. That method creates or alters each template table, refreshes the
 * common_code rows through updateCommonCode, and records the new version last.
 */
using System;
using System.IO;
using log4net;
using System.Collections.Generic;
using SolnoLor.Business;
using SolnoLor.Business.DAO.Common;
using SolnoLor.Business.Entity.Common;
using SolnoLor.Business.Entity.SingleTable;
using System.Collections.ObjectModel;
using System.Reflection;
using SolnoLor.Business.Services;
using SolnoLor.Business.DTO.Common;

namespace SolnoLor.Business.Common.Services
{
    public class UpdateDatabaseService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        public UpdateDatabaseService() { }

        public void UpdateDatabase()
        {
            // 获得DB文件路径
            string dbPath = "C:\\MIVALIN\\DB\\SolnoLor.db";
            // 模板路径
            string templateDbPath = AppDomain.CurrentDomain.BaseDirectory + "SolnoLor.db";

            UpdateDatabaseDAO dao = new UpdateDatabaseDAO();

            // 检查DB文件中是否有表
            ObservableCollection<UpdateDatabaseEntity> runList = dao.getTableNameInDb(dbPath);

            // 没有表就直接复制模板的DB文件
            if (!hasTable(runList, "application_info_table"))
            {
                // Collecting and waiting for finalizers lets unreachable objects that still hold
                // the file open be finalized before the move.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                string nowTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The old file is kept under a timestamp suffix, for example
                // SolnoLor.db.20240101120000, before the template is copied over it.
                string newFileName = dbPath + "." + nowTime;
                FileInfo fileInfo = new FileInfo(dbPath);
                // The running file is moved, not deleted, so the old data stays next to the new
                // copy. If the copy then throws, no file is left at dbPath.
                fileInfo.MoveTo(newFileName);
                File.Copy(templateDbPath, dbPath);
                m_Logger.Info("框架_DB文件复制完成");
            }
            // 有表，比较表定义
            else
            {
                Dictionary<string, string> runApInfo = getAppInfoFromDB();
                // Equal versions skip all work. A missing appVersion row makes the indexer throw
                // KeyNotFoundException.
                if (!Context.curVerNo.Equals(runApInfo["appVersion"]))
                { 
                    string s = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    // Cuts the file name off the assembly location to get the folder that holds
                    // config.ini.
                    s = s.Substring(0, s.LastIndexOf('\\'));
                    string replaceDb = ComReadIniFile.readMessageIni("DATABASE", "REPLACE", "", s + "\\config.ini");
                    // replace 为 true的时候，直接复制替换，不需要比较差异
                    if (replaceDb.Equals("true"))
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        string nowTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                        string newFileName = dbPath + "." + nowTime;
                        FileInfo fileInfo = new FileInfo(dbPath);
                        fileInfo.MoveTo(newFileName);
                        File.Copy(templateDbPath, dbPath);
                        m_Logger.Info("框架_DB文件复制完成");
                    }
                    else
                    {
                        // 获得新数据库下所有表名
                        ObservableCollection<UpdateDatabaseEntity> templateList = dao.getTableNameInDb(templateDbPath);
                        SynchronizeTableStruction(templateList, runList);
                    }
                }
            }
        }

        //是否有此表
        private bool hasTable(ObservableCollection<UpdateDatabaseEntity> tableNameList, string tableName)
        {
            bool temp = false;
            foreach (UpdateDatabaseEntity entity in tableNameList)
            {
                // OrdinalIgnoreCase means names that differ only in case count as the same table.
                if (entity.table_name.Equals(tableName, StringComparison.OrdinalIgnoreCase))
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        private Dictionary<string, string> getAppInfoFromDB()
        {
            string dbPath = "C:\\MIVALIN\\DB\\SolnoLor.db";
            UpdateDatabaseDAO dao = new UpdateDatabaseDAO();

            ObservableCollection<applicationInfoEntity> templateAp = dao.getAppInfoInDb(dbPath);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (applicationInfoEntity temp in templateAp)
            {
                // A duplicate field_name makes Add throw.
                dict.Add(temp.field_name, temp.field_value);
            }
            return dict;
        }

        /// <summary>
        /// 同步表结构
        /// </summary>
        private void SynchronizeTableStruction(ObservableCollection<UpdateDatabaseEntity> templateTableList, ObservableCollection<UpdateDatabaseEntity> runTableList)
        {
            // 获得DB文件路径
            string dbPath = "C:\\MIVALIN\\DB\\SolnoLor.db";
            // 模板路径
            string templateDbPath = AppDomain.CurrentDomain.BaseDirectory + "SolnoLor.db";

            UpdateDatabaseDAO dao = new UpdateDatabaseDAO();
            // 循环模板的表
            foreach (UpdateDatabaseEntity entity in templateTableList)
            {
                // 获取当前循环的表的表结构
                ObservableCollection<UpdateDatabaseEntity> templateStructionInfo = dao.getTableStruction(entity.table_name, templateDbPath);
                // The running structure is read even for a table the running file lacks; it is
                // only passed to updateTable.
                ObservableCollection<UpdateDatabaseEntity> runStructionInfo = dao.getTableStruction(entity.table_name, dbPath);

                // DB中是否有此表
                if (!hasTable(runTableList, entity.table_name))
                {
                    dao.createTable(entity.table_name, templateStructionInfo, dbPath);
                }
                else
                {
                    dao.updateTable(entity.table_name, templateStructionInfo, runStructionInfo, dbPath);
                }

                // 如果是共通CODE表，更新表数据
                if (entity.table_name.Equals("common_code", StringComparison.OrdinalIgnoreCase))
                {
                    // common_code rows are refreshed right after that table is created or updated,
                    // so the data update runs against the new structure.
                    updateCommonCode();
                }
            }
            //更新数据库中的版本信息
            dao.updateAppVersionToDb("appVersion", Context.curVerNo, dbPath);
        }

        /// <summary>
        /// 共通CODE表更新
        /// </summary>
        private void updateCommonCode()
        {
            m_Logger.Info("更新共通CODE表处理 开始");
            // 正在应用数据库路径
            string path = "C:\\MIVALIN\\DB\\SolnoLor.db";
            // 模板路径
            string templateDbPath = AppDomain.CurrentDomain.BaseDirectory + "SolnoLor.db";

            UpdateDatabaseDAO updateDatabaseDAO = new UpdateDatabaseDAO();
            // 读取模板数据库共通CODE表的全部数据
            ObservableCollection<commonCodeEntity> templateCommonCodeList = updateDatabaseDAO.getCommonCode(templateDbPath);

            // 读取模板CODE表的结果集，
            VOCore.Services.DBService.connectionString = "Data Source = " + path;
            // The static connectionString was just pointed at the running file, so this
            // transaction and the DAO call inside it use that file. The setting stays in place
            // after the method returns.
            VOCore.Services.DBService.beginTrans();
            m_Logger.Info("更新共通CODE表_开始事务处理");
            try
            {
                // 循环更新共通CODE表
                updateDatabaseDAO.updateCommonCode(templateCommonCodeList);
                m_Logger.Info("更新共通CODE表完成");
                VOCore.Services.DBService.commitTrans();
            }
            catch (Exception e)
            {
                // On failure all common_code changes roll back. The full exception is logged, and
                // the exception rethrown carries only its message.
                VOCore.Services.DBService.rollbackTrans();
                m_Logger.Error("错误详情：" + e);
                throw new Exception(e.Message);
            }
            m_Logger.Info("更新共通CODE表处理 结束");
        }
    }
}
