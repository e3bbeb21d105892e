/*
 * Supports the vote-entry step of a meeting's progress. It builds summary rows comparing attended
 * shares and accounts with those already entered, and builds the per-holder list with an entry
 * status. It also checks whether every holder is complete, writes the per-market live-vote upload
 * text files, and runs the one-key "all agree" action. No method keeps state in fields: each
 * creates its own DAO and reads the current meeting, the A/B share mode ("0", "1" or "2"), the
 * market codes and the user name from Common.Context. A holder counts as fully entered when
 * vote_cnt_flag equals the number of that holder's motion rows with need_vote == 1 and an empty
 * aVoidFlag; the holder list and the completeness check both use this rule. oneKeyAgreement drives
 * the rest: it asks about existing network and live data, then calls agreeSave and then
 * delNetDatas.
 */
using System;
using System.Linq;
using log4net;
using System.IO;
using System.Data.SQLite;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SolnoLor.Business.DAO;
using VOUI.Controls;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Common.Services;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.Services
{
    /// <summary>
    /// 会议进度录入 表决录入服务层
    /// </summary>
    public class MTGProgressVoteInputService
    {

        /// <summary>
        /// 日志
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// 获取总计
        /// </summary>
        /// <returns>处理结果</returns>
        public int getTotalInfo(ref ObservableCollection<MTGProgressVoteInputDTO> totalList)
        {
            // Returns -1 for any share mode other than "0", "1" or "2", leaving totalList empty.
            // Otherwise it returns 0: one row in mode "0" or "1", and three rows in mode "2"
            // (combined, then A, then B). In modes "0" and "1" a null summary from the DAO adds no
            // row, but the method still returns 0.
            m_Logger.Info("获取表决录入合计 开始");

            // A new DAO is created for each call; the method keeps nothing between calls.
            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();
            // These three placeholders are replaced by DAO results in whichever branch runs; a
            // branch that does not fetch one leaves it unused.
            MTGProgressVoteInputEntity aGeneralEntity = new MTGProgressVoteInputEntity();
            MTGProgressVoteInputEntity bGeneralEntity = new MTGProgressVoteInputEntity();
            MTGProgressVoteInputEntity ABGeneralEntity = new MTGProgressVoteInputEntity();

            // 字段初始化
            totalList = new ObservableCollection<MTGProgressVoteInputDTO>();
            // A/B股判断区分
            string aBDistinguish = Common.Context.a_b_distinguish;
            // A股
            if (aBDistinguish == "0")
            {
                // 合计数据实体声明
                MTGProgressVoteInputDTO totalDTO = new MTGProgressVoteInputDTO();
                // 取得A股合计信息
                aGeneralEntity = mtgProgressVoteInputDAO.getAInfo(Common.Context.currentMeetingID);

                // If the A summary is missing, no row is added, so the caller sees an empty list
                // together with a success code.
                if (aGeneralEntity != null)
                {
                    // 出席总股本择
                    totalDTO.totalCnt_title = "出席总股数";
                    // "#,##0" writes whole numbers with group separators under the current
                    // culture, e.g. 1234567 becomes "1,234,567".
                    totalDTO.total_cnt = aGeneralEntity.a_attend_cnt.ToString("#,##0");
                    // 出席人数择
                    totalDTO.attend_total_account_title = "出席总人数";
                    totalDTO.attend_total_account = aGeneralEntity.a_attend_account.ToString("#,##0");

                    // 填票总股本择
                    totalDTO.ticket_total_cnt_title = "已录入股数";
                    // 取得已录入股东
                    ObservableCollection<MTGProgressVoteInputEntity> holderList = mtgProgressVoteInputDAO.getVoteInputHolder(Common.Context.currentMeetingID, "");
                    // Only holders with at least one entered motion count, and partial entry
                    // counts too. Example: an A holder with flag 3 and 1000 shares, an A holder
                    // with flag 0 and 500 shares, and a B holder with flag 1 give A_cnt = 1000 and
                    // A_person_cnt = 1.
                    decimal A_cnt = 0;
                    decimal A_person_cnt = 0;
                    if (holderList != null && holderList.Count > 0)
                    {
                        foreach (MTGProgressVoteInputEntity entity in holderList)
                        {
                            // The market test keeps B holders out of the A totals even though the
                            // DAO was asked with an empty search text.
                            if (entity.vote_cnt_flag != 0 && entity.a_b_distinguish == 0)
                            {
                                A_cnt = A_cnt + entity.attend_cnt;
                                A_person_cnt = A_person_cnt + 1;
                            }
                        }
                    }

                    // 填票总股数
                    totalDTO.ticket_total_cnt = A_cnt.ToString("#,##0");
                    // 已填票账户数
                    totalDTO.ticket_person_cnt_title = "已录入人数";
                    totalDTO.ticket_person_cnt = A_person_cnt.ToString("#,##0");
                    totalList.Add(totalDTO);
                }

            }
            else if (aBDistinguish == "1")
            {
                // 合计数据实体声明
                MTGProgressVoteInputDTO totalDTO = new MTGProgressVoteInputDTO();
                // 取得B股合计信息
                bGeneralEntity = mtgProgressVoteInputDAO.getBInfo(Common.Context.currentMeetingID);

                // Mirrors the A branch, using the B summary and B-only holders.
                if (bGeneralEntity != null)
                {
                    // 出席总股本择
                    totalDTO.totalCnt_title = "出席总股数";
                    totalDTO.total_cnt = bGeneralEntity.b_attend_cnt.ToString("#,##0");
                    // 出席人数择
                    totalDTO.attend_total_account_title = "出席总人数";
                    totalDTO.attend_total_account = bGeneralEntity.b_attend_account.ToString("#,##0");

                    // 填票总股本择
                    totalDTO.ticket_total_cnt_title = "已录入股数";
                    // 取得已录入股东
                    ObservableCollection<MTGProgressVoteInputEntity> holderList = mtgProgressVoteInputDAO.getVoteInputHolder(Common.Context.currentMeetingID, "");
                    decimal B_cnt = 0;
                    decimal B_person_cnt = 0;
                    if (holderList != null && holderList.Count > 0)
                    {
                        foreach (MTGProgressVoteInputEntity entity in holderList)
                        {
                            // Only holders marked 1 (B) with at least one entered motion add to
                            // the B totals.
                            if (entity.vote_cnt_flag != 0 && entity.a_b_distinguish == 1)
                            {
                                B_cnt = B_cnt + entity.attend_cnt;
                                B_person_cnt = B_person_cnt + 1;
                            }
                        }
                    }

                    // 填票总股数
                    totalDTO.ticket_total_cnt = B_cnt.ToString("#,##0");
                    // 已填票账户数
                    totalDTO.ticket_person_cnt_title = "已录入人数";
                    totalDTO.ticket_person_cnt = B_person_cnt.ToString("#,##0");
                    totalList.Add(totalDTO);
                }

            }
            else if (aBDistinguish == "2")
            {
                // 合计数据实体声明
                MTGProgressVoteInputDTO totalDTO = new MTGProgressVoteInputDTO();
                // AB股 均取得
                aGeneralEntity = mtgProgressVoteInputDAO.getAInfo(Common.Context.currentMeetingID);
                // B股合计信息
                bGeneralEntity = mtgProgressVoteInputDAO.getBInfo(Common.Context.currentMeetingID);
                // 取得合计账户数
                ABGeneralEntity = mtgProgressVoteInputDAO.getABPersonInfo(Common.Context.currentMeetingID);

                // The combined row needs no DAO null check in this branch; it reads the A, B and
                // combined entities directly.
                totalDTO = new MTGProgressVoteInputDTO();
                // 出席总股本择
                totalDTO.totalCnt_title = "出席总股数";
                // Attended shares add the two markets, e.g. A 600,000 plus B 400,000 gives
                // "1,000,000".
                totalDTO.total_cnt = (aGeneralEntity.a_attend_cnt + bGeneralEntity.b_attend_cnt).ToString("#,##0");
                // 出席人数择
                totalDTO.attend_total_account_title = "出席总人数";
                // The attended account count comes from the separate combined query, not from
                // adding the A and B account counts.
                totalDTO.attend_total_account = (ABGeneralEntity.ab_attend_account).ToString("#,##0");

                // 填票总股本择
                totalDTO.ticket_total_cnt_title = "已录入股数";
                // 取得已录入股东
                ObservableCollection<MTGProgressVoteInputEntity> holderList = mtgProgressVoteInputDAO.getVoteInputHolder(Common.Context.currentMeetingID, "");
                // The combined row's entered-holder count is taken from this query; the loop below
                // counts A and B holders only for the two market rows.
                MTGProgressVoteInputEntity holderEntity = mtgProgressVoteInputDAO.getABholderCount(Common.Context.currentMeetingID);

                decimal A_cnt = 0;
                decimal A_person_cnt = 0;
                decimal B_cnt = 0;
                decimal B_person_cnt = 0;
                // The loop is skipped when the list is null or empty, so all four counters stay 0.
                if (holderList != null && holderList.Count > 0)
                {
                    foreach (MTGProgressVoteInputEntity entity in holderList)
                    {
                        if (entity.vote_cnt_flag != 0)
                        {
                            // In this mode any market value other than 0 is counted as B.
                            if (0 == entity.a_b_distinguish)
                            {
                                A_cnt = A_cnt + entity.attend_cnt;
                                A_person_cnt = A_person_cnt + 1;
                            }
                            else
                            {
                                B_cnt = B_cnt + entity.attend_cnt;
                                B_person_cnt = B_person_cnt + 1;
                            }
                        }
                    }
                }

                // 填票总股数
                totalDTO.ticket_total_cnt = (A_cnt + B_cnt).ToString("#,##0");
                // 已填票账户数
                totalDTO.ticket_person_cnt_title = "已录入人数";
                // Example: if the query reports 7 holders, the row shows "7" even when
                // A_person_cnt + B_person_cnt differs.
                totalDTO.ticket_person_cnt = holderEntity.ab_holder_count.ToString("#,##0");
                totalList.Add(totalDTO);

                // 导入A股假的信息
                totalDTO = new MTGProgressVoteInputDTO();
                // 出席总股本择
                totalDTO.totalCnt_title = "A股出席总股数";
                totalDTO.total_cnt = (aGeneralEntity.a_attend_cnt).ToString("#,##0");
                // 出席人数择
                totalDTO.attend_total_account_title = "A股出席总人数";
                totalDTO.attend_total_account = (aGeneralEntity.a_attend_account).ToString("#,##0");

                // 填票总股本择
                totalDTO.ticket_total_cnt_title = "A股已录入股数";

                // 填票总股数
                totalDTO.ticket_total_cnt = A_cnt.ToString("#,##0");
                // 已填票账户数
                totalDTO.ticket_person_cnt_title = "A股已录入人数";
                totalDTO.ticket_person_cnt = A_person_cnt.ToString("#,##0");
                totalList.Add(totalDTO);

                // 导入B股假的信息
                totalDTO = new MTGProgressVoteInputDTO();
                // 出席总股本择
                totalDTO.totalCnt_title = "B股出席总股数";
                totalDTO.total_cnt = (bGeneralEntity.b_attend_cnt).ToString("#,##0");
                // 出席人数择
                totalDTO.attend_total_account_title = "B股出席总人数";
                totalDTO.attend_total_account = (bGeneralEntity.b_attend_account).ToString("#,##0");

                // 填票总股本择
                totalDTO.ticket_total_cnt_title = "B股已录入股数";
                // 填票总股数
                totalDTO.ticket_total_cnt = B_cnt.ToString("#,##0");
                // 已填票账户数
                totalDTO.ticket_person_cnt_title = "B股已录入人数";
                totalDTO.ticket_person_cnt = B_person_cnt.ToString("#,##0");
                totalList.Add(totalDTO);
            }
            else
            {
                // An unrecognised mode logs the end and returns before adding any row.
                m_Logger.Info("获取表决录入合计 结束");
                return -1;
            }
            
            m_Logger.Info("获取表决录入合计 结束");
            return 0;
        }
        /// <summary>
        /// 获取选择行集合类状态
        /// </summary>
        /// <returns>处理结果</returns>
        public bool getCollectionStatus( string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            // Returns true for any nonzero status from the DAO, including negative values, and
            // false only for 0. The row is identified by the current meeting, holder name,
            // certificate id and market value.
            m_Logger.Info("现场表决 取得选择行集合类状态 开始");
            // 声明返回变量
            bool returnFlag;
            // 实例DAO层
            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 取得状态
            int checkFlag = mtgProgressVoteInputDAO.checkCollectionStatus(Common.Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish);
            // 返回当 集合营账户 的状态
            if (checkFlag == 0)
            {
                // 非集合账户
                returnFlag = false;
            }
            else
            {
                // Any nonzero status, e.g. 1 or -1, is reported as a collection account.
                returnFlag = true;
            }
            // 返回标记变量
            m_Logger.Info("现场表决 取得选择行集合类状态 结束");
            return returnFlag;
        }
        /// <summary>
        /// 变更集合账户状态
        /// </summary>
        /// <returns>处理结果</returns>
        public void UpdateCollectionStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish, int iIf_collection_account)
        {
            // Passes the new collection flag to a single DAO call that is keyed like
            // getCollectionStatus. Nothing is returned, so the caller gets no result from that
            // call.
            m_Logger.Info("现场表决 变更集合类状态 开始");
            // 实例DAO层
            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();
            // 更新账户状态
            mtgProgressVoteInputDAO.updateCollectionTypeAndDeleteHolderVote(Common.Context.currentMeetingID, sHolder_name, sCertificate_id,
                                                                            sA_B_distinguish, iIf_collection_account);
            m_Logger.Info("现场表决 变更集合类状态 结束");
        }
        /// <summary>
        /// 获取表决录入股东列表
        /// </summary>
        /// <returns>处理结果</returns>
        public int getVoteInputHolderList(ref ObservableCollection<MTGProgressVoteInputDTO> holderList, string searchText)
        {
            // Returns -1 with an empty list when the DAO gives null or no rows, and 0 otherwise.
            // Each holder becomes one DTO whose vote_cnt_flag is 0 (nothing entered), 1 (complete)
            // or 2 (partial). The matching status text is "录入" for 0 and 1 and "继续录入" for 2.
            m_Logger.Info("获取表决录入股东列表 开始");

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 字段初始化
            holderList = new ObservableCollection<MTGProgressVoteInputDTO>();

            // 取得已录入股东
            ObservableCollection<MTGProgressVoteInputEntity> voteHolderList = mtgProgressVoteInputDAO.getVoteInputHolder(Common.Context.currentMeetingID, searchText);

            // 判断取得数据
            if (voteHolderList != null && voteHolderList.Count > 0)
            {
                // Holders keep the order in which the DAO returned them.
                foreach (MTGProgressVoteInputEntity entity in voteHolderList)
                {
                    MTGProgressVoteInputDTO dto = new MTGProgressVoteInputDTO();
                    dto.holder_name = entity.holder_name;
                    dto.certificate_id = entity.certificate_id;
                    dto.min_security_account = entity.min_security_account;
                    dto.a_b_distinguish = entity.a_b_distinguish;
                    dto.a_b_distinguish_name = entity.a_b_distinguish_name;
                    dto.holding_cnt = entity.holding_cnt;
                    dto.holding_cnt_ratio = entity.holding_cnt_ratio;
                    dto.attend_cnt = entity.attend_cnt;
                    dto.attend_type = entity.attend_type_name;
                    // The stored flag goes through an integer, so 0 becomes false and any nonzero
                    // value becomes true.
                    dto.if_collection_account = Convert.ToBoolean(Convert.ToInt32(entity.if_collection_account));
                    // 未录入
                    if (entity.vote_cnt_flag == 0)
                    {
                        dto.vote_result = "该股东未录入";
                        dto.vote_cnt_flag = 0;
                        dto.vote_status = "录入";
                    }
                    else 
                    {
                        // For every holder with entries, the whole meeting's holder-motion rows
                        // are queried again and then filtered in memory below.
                        ObservableCollection<MTGProgressVoteInputEntity> holderMotionList = mtgProgressVoteInputDAO.getHolderMotionInfo(Common.Context.currentMeetingID);
                        int ballot_motion_cnt = 0;
                        // 只计算需表决议案
                        foreach (var item in holderMotionList)
                        {
                            // These are the same five conditions that checkVoteInputHolder uses,
                            // so both methods agree on what "complete" means.
                            if (item.holder_name == entity.holder_name
                                && item.certificate_id == entity.certificate_id
                                && item.a_b_distinguish == entity.a_b_distinguish
                                && item.need_vote == 1
                                && string.IsNullOrEmpty(item.aVoidFlag))
                            {
                                ballot_motion_cnt = ballot_motion_cnt + 1;
                            }
                        }
                        // Example: a holder has 5 motion rows, one with need_vote 0 and one with
                        // aVoidFlag set, so 3 count. A flag of 3 gives status 1, while 2, or any
                        // other value such as 4, gives status 2.
                        if (entity.vote_cnt_flag == ballot_motion_cnt)
                        {
                            // 全部录入完成
                            dto.vote_result = "该股东已录入";
                            dto.vote_cnt_flag = 1;
                            dto.vote_status = "录入";
                        }
                        else
                        {
                            // 部分录入
                            dto.vote_result = "该股东可继续录入";
                            dto.vote_cnt_flag = 2;
                            dto.vote_status = "继续录入";
                        }
                    }

                    // The vote id is copied for every holder, whether or not anything has been
                    // entered.
                    dto.vote_id = entity.vote_id;
                     //绑定数据
                    holderList.Add(dto);
                }
            }
            else
            {
                // 返回异常（查询无数据）
                m_Logger.Info("获取表决录入股东列表 结束");
                // A search with no matches also ends here, so -1 covers both "no data" and "no
                // match".
                return -1;
            }
            m_Logger.Info("获取表决录入股东列表 结束");
            return 0;
        }

        /// <summary>
        /// 获取股东信息
        /// </summary>
        /// <returns>处理结果</returns>
        public MTGProgressVoteInputDTO getHolderInfo(DataGrid dgList, ref ObservableCollection<MTGProgressVoteInputDTO> voteInputList)
        {
            // Copies five fields of the grid's selected row into a new DTO. The selected item must
            // be an MTGProgressVoteInputDTO; if nothing is selected or the type differs, `as`
            // gives null and the first property read throws.
            m_Logger.Info("选中行股东信息 开始");

            // A fresh DTO is returned, so changes the caller makes to it do not alter the grid
            // row.
            MTGProgressVoteInputDTO dto = new MTGProgressVoteInputDTO();
            dto.holder_name = (dgList.SelectedItem as MTGProgressVoteInputDTO).holder_name;
            dto.certificate_id = (dgList.SelectedItem as MTGProgressVoteInputDTO).certificate_id;
            dto.a_b_distinguish = (dgList.SelectedItem as MTGProgressVoteInputDTO).a_b_distinguish;
            dto.a_b_distinguish_name = (dgList.SelectedItem as MTGProgressVoteInputDTO).a_b_distinguish_name;
            dto.vote_cnt_flag = (dgList.SelectedItem as MTGProgressVoteInputDTO).vote_cnt_flag;

            m_Logger.Info("选中行股东信息 结束");

            return dto;
        }

        /// <summary>
        /// 表决录入 校验是否所有股东全部录入完成
        /// </summary>
        /// <returns>处理结果</returns>
        public int checkVoteInputHolder()
        {
            // Returns -2 when the DAO gives null, -1 at the first incomplete holder, and 0 when
            // all holders pass. An empty, non-null list also returns 0, because the loop never
            // runs.
            m_Logger.Info("校验是否所有股东全部录入完成 开始");
            // 实例DAO层
            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 取得已录入股东
            ObservableCollection<MTGProgressVoteInputEntity> holderList = mtgProgressVoteInputDAO.getVoteInputHolder(Common.Context.currentMeetingID, "");
            // 数据验证
            if (holderList == null)
            {
                m_Logger.Info("校验是否所有股东全部录入完成 结束");
                return -2;
            }
            // Unlike the holder list, the motion rows are fetched once and reused for every
            // holder.
            ObservableCollection<MTGProgressVoteInputEntity> holderMotionList = mtgProgressVoteInputDAO.getHolderMotionInfo(Common.Context.currentMeetingID);
            // The loop stops at the first holder that fails, so later holders are not examined.
            foreach (MTGProgressVoteInputEntity entity in holderList)
            {
                // A holder with nothing entered, or whose entered motions differ in number from the
                // motions that need a vote and that the holder need not avoid (the holder list's
                // "继续录入" rule), stops this check.
                if (entity.vote_cnt_flag == 0
                    || entity.vote_cnt_flag != holderMotionList.Count(item => item.holder_name == entity.holder_name
                        && item.certificate_id == entity.certificate_id
                        && item.a_b_distinguish == entity.a_b_distinguish
                        && item.need_vote == 1
                        && string.IsNullOrEmpty(item.aVoidFlag)))
                {
                    // 当有一个股东没录入时 返回
                    m_Logger.Info("校验是否所有股东全部录入完成 结束");
                    // Example: holders with flags 3 and 0 return -1 when the second holder is
                    // reached.
                    return -1;
                }
            }
            m_Logger.Info("校验是否所有股东全部录入完成 结束");
            return 0;
        }

        /// <summary>
        /// 导出现场上传文件
        /// </summary>
        /// <returns>文件名列表</returns>
        public ObservableCollection<string> exportLiveVoteDetailsFile(string meetingId)
        {
            // Writes up to two files, one for A in modes "0" and "2" and one for B in modes "1"
            // and "2". It returns only the paths that were written successfully. A market with no
            // details writes no file, and a write failure is only logged, so an empty result can
            // mean either case.
            m_Logger.Info("导出现场上传文件 开始");

            ObservableCollection<string> exportedFileList = new ObservableCollection<string>();

            // The convene date comes from the context entry for currentMeetingID, while the
            // details below are queried with the meetingId argument.
            KeyValuePair<string, meetingInfoEntity> meetinginfo = Common.Context.meetinginfo.Where(i => i.Key == Common.Context.currentMeetingID).SingleOrDefault();
            // DateTime.Parse uses the current culture; "yyyyMMdd" then gives the eight-digit
            // year-month-day part of the file name.
            DateTime defualtDate = DateTime.Parse(meetinginfo.Value.conven_date);
            string sConvenDate = defualtDate.ToString("yyyyMMdd");
            // All files go into one fixed directory, which is created when absent.
            string path = "C:\\MIVALIN\\EXPORT\\";
            DirectoryInfo exportExceldir = new DirectoryInfo(path);
            if (!exportExceldir.Exists)
            {
                exportExceldir.Create();
            }
            // The result code is reused for the B file; each market's result is checked right
            // after its own write.
            int rst = 0;
            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO(); 
            // 导出A股表决文件
            if (Common.Context.a_b_distinguish == "0" || Common.Context.a_b_distinguish == "2")
            {
                // 获取A股现场明细投票信息
                ObservableCollection<MTGProgressVoteInputEntity> liveVoteDetailList = mtgProgressVoteInputDAO.getLiveVoteDetails(meetingId, 0);
                // 非空时导出文件
                if (liveVoteDetailList.Count() > 0)
                {
                    // sse2vote_yyyymmdd_agencyno.txt 文件名
                    string exportFileName = "sse2vote_" + sConvenDate.ToString() + "_" + Common.Context.a_code + ".txt";
                    string exportFilePath = path + exportFileName;
                    // 导出现场上传文件
                    rst = writeLiveDetailsFile(exportFilePath, Common.Context.a_code, liveVoteDetailList);
                    if (rst == 0)
                    {
                        exportedFileList.Add(exportFilePath);
                        m_Logger.Info("导出A股现场上传文件完毕");
                    }
                    else
                    {
                        m_Logger.Info("导出A股现场上传文件失败");
                    }
                }
            }

            // 导出B股表决文件
            if (Common.Context.a_b_distinguish == "1" || Common.Context.a_b_distinguish == "2")
            {
                // 获取B股现场明细投票信息
                ObservableCollection<MTGProgressVoteInputEntity> liveVoteDetailList = mtgProgressVoteInputDAO.getLiveVoteDetails(meetingId, 1);
                // 非空时导出文件
                if (liveVoteDetailList.Count() > 0)
                {
                    // sse2vote_yyyymmdd_agencyno.txt 文件名
                    string exportFileName = "sse2vote_" + sConvenDate.ToString() + "_" + Common.Context.b_code + ".txt";
                    string exportFilePath = path + exportFileName;
                    // 导出现场上传文件
                    rst = writeLiveDetailsFile(exportFilePath, Common.Context.b_code, liveVoteDetailList);
                    if (rst == 0)
                    {                        
                        exportedFileList.Add(exportFilePath);
                        m_Logger.Info("导出B股现场上传文件完毕");
                    }
                    else
                    {
                        m_Logger.Info("导出B股现场上传文件失败");
                    }
                }
            }

            m_Logger.Info("导出现场上传文件 结束");
            return exportedFileList;
        }

        /// <summary>
        /// 写出股东投票明细文件
        /// </summary>
        /// <returns>处理结果</returns>
        private int writeLiveDetailsFile(string filePath, string companyCode, ObservableCollection<MTGProgressVoteInputEntity> VoteDetailList)
        {

            // Writes one "code|motion|account|value" line per qualifying entity. Type 2 motions
            // use the summed vote count as the value. General and type 1 motions use a direction:
            // vote_status 1 writes "1" (agree), 0 writes "2" (oppose) and 2 writes "3" (abstain).
            // Other statuses, such as null, and other motion types write no line. Example: code
            // "C", motion "3", account "X", status 0 gives "C|3|X|2".
            int liveVoteType = 2;    // 议案类型：按数量投票的议案
            int noticeLiveVoteType = 1;  // 议案类型：按表决方向投票的议案

            m_Logger.Info("现场表决明细文件作成 开始");
            // 开启写数据文件流
            FileStream fsw = new FileStream(filePath, FileMode.Create);
            // 打开数据文件流写入器
            StreamWriter mySw = new StreamWriter(fsw);
            // The stream is opened before the try with FileMode.Create, which truncates an
            // existing file of the same name; an exception while opening leaves this method
            // instead of returning -1.
            try
            {
                string sWriteLiveVoteData = string.Empty;
                // Four pipe-separated fields, with no quoting or escaping of the values.
                string sNameF1 = "{0}|{1}|{2}|{3}";
                foreach (MTGProgressVoteInputEntity entity in VoteDetailList)
                {
                    // Resetting per entity stops a skipped entity from writing the previous
                    // entity's line again.
                    sWriteLiveVoteData = string.Empty;
                    if (entity.motion_type == liveVoteType)
                    {
                        // A null or zero total means this account put no quantity on the motion,
                        // so no line is written.
                        if (entity.sum_motion_holder_vote_cnt == null || entity.sum_motion_holder_vote_cnt == 0)                
                        {
                            continue;
                        }
                        else
                        {
                            sWriteLiveVoteData = string.Format(sNameF1, new object[]
                                    {
                                        companyCode,                           //公司代码
                                        entity.motion_no,                           //议案编号
                                        entity.security_account,                                //投票账户
                                        entity.sum_motion_holder_vote_cnt,                      //投票数量
                                    });
                        }
                    }
                    else if (entity.motion_type == (int)Constant.MotionType.General || entity.motion_type == noticeLiveVoteType)
                    {
                        // Note the order of the codes: stored 1 maps to "1", stored 0 maps to "2",
                        // and stored 2 maps to "3".
                        if (entity.vote_status == 1)
                        {
                            sWriteLiveVoteData = string.Format(sNameF1, new object[]
                                    {
                                        companyCode,                                //公司代码
                                        entity.motion_no,                           //议案编号
                                        entity.security_account,                    //投票账户
                                        "1",                                        //表决方向 "1" 赞成
                                    });
                        }
                        else if (entity.vote_status == 0)
                        {
                            sWriteLiveVoteData = string.Format(sNameF1, new object[]
                                    {
                                        companyCode,                                //公司代码
                                        entity.motion_no,                           //议案编号
                                        entity.security_account,                    //投票账户
                                        "2",                                        //表决方向 "2" 反对
                                    });
                        }
                        else if (entity.vote_status == 2)
                        {
                            sWriteLiveVoteData = string.Format(sNameF1, new object[]
                                    {
                                        companyCode,                                //公司代码
                                        entity.motion_no,                           //议案编号
                                        entity.security_account,                    //投票账户
                                        "3",                                        //表决方向 "3" 弃权
                                    });
                        }
                    }
                    // 写入文件
                    if (!string.IsNullOrEmpty(sWriteLiveVoteData))
                    {
                        // StreamWriter's default encoding is UTF-8 without a byte-order mark, and
                        // each line ends with Environment.NewLine.
                        mySw.WriteLine(sWriteLiveVoteData);
                    }
                }

                // Flushing inside the try means a write error during flush still reaches the catch
                // and returns -1.
                mySw.Flush();
            }
            catch (Exception)
            {
                // The file already exists at this point, so a failure can leave a partly written
                // file behind.
                m_Logger.Info("现场表决明细文件作成 失败");
                return -1;
            }
            finally
            {
                // Closing the writer also closes the stream; closing the stream again afterwards
                // is allowed.
                mySw.Close();
                fsw.Close();
            }
            m_Logger.Info("现场表决明细文件作成 结束");
            return 0;
        }

        /// <summary>
        /// 一键同意
        /// </summary>
        /// <returns>处理结果</returns>
        public void oneKeyAgreement(ref ObservableCollection<MTGProgressVoteInputDTO> holderList)
        {
            // holderList is only checked for being non-empty and is not changed. The action is
            // refused with I0040 when there are no holders and with I0039 when the meeting has no
            // motions. It is also refused with I0037 when any motion is type 2 or mutually
            // exclusive; otherwise it goes through the network and live-data prompts.
            int liveVoteType = 2;    // 议案类型：按数量投票的议案

            ObservableCollection<MTGProgressVoteInputEntity> motionList = new ObservableCollection<MTGProgressVoteInputEntity>();

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 获取会议议案信息列表
            motionList = mtgProgressVoteInputDAO.getMotionList(Common.Context.currentMeetingID);

            // Acts as a flag: it stays 0 unless a blocking motion is found, and then takes the
            // motion count, which is at least 1.
            int mutexMotionCnt = 0;
            if (holderList != null && holderList.Count > 0) 
            {
                if (motionList != null && motionList.Count > 0)
                {
                    foreach (var item in motionList)
                    {
                        // 议案中是否有累计投票制议案或互斥议案
                        if (item.motion_type == liveVoteType || item.mutex_motion == 1)
                        {
                            // The first blocking motion is enough, so the scan stops there.
                            mutexMotionCnt = motionList.Count();
                            break;
                        }
                    }
                }
                else
                {
                    Utility.ShowMessage(MessageInfo.getMessageInfo("I0039"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    return;
                }
            }
            else 
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0040"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                return;
            }
            
            // Four outcomes come from two questions: whether network rows exist, and whether live
            // detail rows exist. Saving with network data present always ends with the network
            // rows deleted.
            if (mutexMotionCnt == 0)
            {
                    // 存在非股东网络数据
                    // 存在非股东现场数据
                    // 网络数据选中
                    if (selectAllNetDatas() == 1)
                    {
                        // 提示信息 Q0033
                        MessageBoxResult messageResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0033"), VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                        if (messageResult == MessageBoxResult.No || messageResult == MessageBoxResult.Cancel)
                        {
                            Utility.CloseWin(this);
                        }
                        else
                        {

                            // 现场股东
                            if (selectLiveVoteAllDatas() == 1)
                            {
                                // 提示信息 Q0036
                                MessageBoxResult messageResult1 = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0036"), VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                                if (messageResult1 == MessageBoxResult.Yes)
                                {

                                    // 赞成数据更新
                                    agreeSave();

                                    // 删除网络数据
                                    delNetDatas(Constant.MEETING_PROCESS.VOTE_INPUT);

                                    // 提示信息 I0038
                                    MessageBoxResult messageResult2 = Utility.ShowMessage(MessageInfo.getMessageInfo("I0038"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                                    if (messageResult2 == MessageBoxResult.OK || MessageBoxResult.Cancel == messageResult2)
                                    {
                                        Utility.CloseWin(this);
                                    }
                                }
                            }
                            // 无非股东数据或者用户选择“是”更新数据源
                            else
                            {
                                // 赞成数据更新
                                agreeSave();

                                // 删除网络数据
                                delNetDatas(Constant.MEETING_PROCESS.VOTE_INPUT);

                                // 提示信息 I0038
                                MessageBoxResult messageResult3 = Utility.ShowMessage(MessageInfo.getMessageInfo("I0038"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                                if (messageResult3 == MessageBoxResult.OK || MessageBoxResult.Cancel == messageResult3)
                                {
                                    Utility.CloseWin(this);
                                }
                            }
                        }

                    }
                    else
                    {
                        // 现场股东
                        if (selectLiveVoteAllDatas() == 1)
                        {
                            // 提示信息 Q0036
                            MessageBoxResult messageResult2 = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0036"), VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                            if (messageResult2 == MessageBoxResult.Yes)
                            {
                                // 赞成数据更新
                                agreeSave();

                                // 提示信息 I0038
                                MessageBoxResult messageResult3 = Utility.ShowMessage(MessageInfo.getMessageInfo("I0038"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                                if (messageResult3 == MessageBoxResult.OK || MessageBoxResult.Cancel == messageResult3)
                                {
                                    Utility.CloseWin(this);
                                }
                            }
                        }
                        else
                        {
                            // 赞成数据更新
                            agreeSave();

                            // 删除网络数据
                            delNetDatas(Constant.MEETING_PROCESS.VOTE_INPUT);
                            // 提示信息 I0038
                            MessageBoxResult messageResult2 = Utility.ShowMessage(MessageInfo.getMessageInfo("I0038"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                            if (messageResult2 == MessageBoxResult.OK || MessageBoxResult.Cancel == messageResult2)
                            {
                                Utility.CloseWin(this);
                            }
                        }
                    }
            }
            else
            {
                // 含特别决议议案时 弹出提示请去议案列表双击选择需要表决议案

                //I0037	含有特别议案时无法进行一键操作！
                MessageBoxResult messageResult = Utility.ShowMessage(MessageInfo.getMessageInfo("I0037"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                // Acknowledging the I0037 message closes the window without saving.
                if (messageResult == MessageBoxResult.OK || MessageBoxResult.Cancel == messageResult)
                {
                    Utility.CloseWin(this);
                }
            }
        }

        /// <summary>
        /// 一键同意数据更新
        /// </summary>
        /// <returns>处理结果</returns>
        public bool agreeSave()
        {
            // Rebuilds the meeting's vote details as "all agree". Existing details are deleted,
            // and then one row is inserted for each holder-motion row that needs a vote and is not
            // marked to avoid. The result of the insert call is returned.
            int statusVoted = 1;    // 状态 1 已表决（全票同意）

            ObservableCollection<MTGProgressVoteInputEntity> insertList = new ObservableCollection<MTGProgressVoteInputEntity>();
            ObservableCollection<MTGProgressVoteInputEntity> holderDatas = new ObservableCollection<MTGProgressVoteInputEntity>();

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 删除原来登录内容
            mtgProgressVoteInputDAO.deleteHolderVoteDetail(Common.Context.currentMeetingID);

            // Each returned row pairs one holder with one motion, so a holder with three countable
            // motions gets three rows.
            holderDatas = mtgProgressVoteInputDAO.getHolderMotionInfo(Common.Context.currentMeetingID);
            for (int i = 0; i < holderDatas.Count; i++)
            {
                MTGProgressVoteInputEntity inputEntity = new MTGProgressVoteInputEntity();
                // 仅处理需表决且未作废的议案
                if (holderDatas.ElementAt(i).need_vote == 1 && string.IsNullOrEmpty(holderDatas.ElementAt(i).aVoidFlag))
                {
                    inputEntity.meeting_id = Common.Context.currentMeetingID;
                    inputEntity.holder_name = holderDatas.ElementAt(i).holder_name;
                    inputEntity.certificate_id = holderDatas.ElementAt(i).certificate_id;
                    inputEntity.a_b_distinguish = holderDatas.ElementAt(i).a_b_distinguish;
                    // The vote account is the holder's min_security_account.
                    inputEntity.security_account = holderDatas.ElementAt(i).min_security_account;
                    inputEntity.motion_id = holderDatas.ElementAt(i).motion_id;
                    // 需判断集合账户与非集合账户的表决状态值
                    inputEntity.if_collection_account = holderDatas.ElementAt(i).if_collection_account;

                    // A collection account gets a null status and a non-collection account gets 1.
                    // Example: flag 1 gives null, and flag 0 gives 1.
                    if(holderDatas.ElementAt(i).if_collection_account == 1)
                    {
                        // vote_status = null
                        inputEntity.vote_status = null;
                    }
                    else
                    {
                        // vote_status = 赞成（1）
                        inputEntity.vote_status = statusVoted;
                    }
                    
                    // No quantity is stored, so writeLiveDetailsFile would skip these rows for a
                    // type 2 motion.
                    inputEntity.sum_motion_holder_vote_cnt = null;
                    // 仅同意列添加股权之和
                    inputEntity.holder_account_agree_cnt = holderDatas.ElementAt(i).attend_cnt;
                    inputEntity.holder_account_oppose_cnt = 0;
                    inputEntity.holder_account_waiver_cnt = 0;
                    inputEntity.update_user = Common.Context.username;
                    inputEntity.create_user = Common.Context.username;

                    insertList.Add(inputEntity);
                }
            }

            // 更新为赞成
            return mtgProgressVoteInputDAO.insertVoteDetail(insertList);

        }

        /// <summary>
        /// 查询网络数据
        /// </summary>
        /// <returns>处理结果</returns>
        public int selectAllNetDatas()
        {
            // Returns 1 when the network-data query gives at least one row, and 0 for null or
            // empty; oneKeyAgreement uses this flag to decide whether to ask Q0033.
            m_Logger.Info("现场表决 查询网络导入数据 开始");

            ObservableCollection<MTGProgressVoteInputEntity> netDatas = new ObservableCollection<MTGProgressVoteInputEntity>();

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            netDatas = mtgProgressVoteInputDAO.selectNetMotionAllDatas(Common.Context.currentMeetingID);

            if (netDatas != null && netDatas.Count > 0)
            {
                m_Logger.Info("现场表决 查询网络导入数据 结束");
                return 1;
            }
            else
            {
                m_Logger.Info("现场表决 查询网络导入数据 结束");
                return 0;
            }
        }

        /// <summary>
        /// 查询现场股东数据
        /// </summary>
        /// <returns>处理结果</returns>
        public int selectLiveVoteAllDatas()
        {
            // Returns 1 when the live detail query gives rows and 0 for null or empty;
            // oneKeyAgreement then asks Q0036 before overwriting.
            m_Logger.Info("现场表决 查询网络导入数据 开始");

            ObservableCollection<MTGProgressVoteInputEntity> netDatas = new ObservableCollection<MTGProgressVoteInputEntity>();

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            netDatas = mtgProgressVoteInputDAO.selectLiveVoteDetailAllDatas(Common.Context.currentMeetingID);
            
            if (netDatas != null && netDatas.Count > 0)
            {
                m_Logger.Info("现场表决 查询股东投票明细表数据 结束");
                return 1;
            }
            else
            {
                m_Logger.Info("现场表决 查询股东投票明细表数据 结束");
                return 0;
            }
        }

        /// <summary>
        /// 删除网络数据
        /// </summary>
        /// <returns>处理结果</returns>
        public void delNetDatas(Constant.MEETING_PROCESS MeetingProcess)
        {
            // Deletes the meeting's network rows first. Only when the current progress value, cast
            // to int, is above 225 does it then update the stored progress to NETWORK_VOTE and the
            // UI progress to the given step. At or below that value, only the deletion happens.
            m_Logger.Info("现场表决 删除网络导入数据，并更新会议进度 开始");

            ComProcessServices comProcessServices = new ComProcessServices();

            MTGProgressVoteInputDAO mtgProgressVoteInputDAO = new MTGProgressVoteInputDAO();

            // 删除网络表中的信息
            mtgProgressVoteInputDAO.delNetAllDatas(Common.Context.currentMeetingID);

            // 当前会议进度超过 225 时
            if((int)Common.Context.currentMeetingProcess > 225)
            {
                // 更新会议进度
                comProcessServices.updateMeetingProcess(Common.Context.currentMeetingID, Constant.MEETING_PROCESS.NETWORK_VOTE, false);
                // The UI progress takes the caller's step, which is VOTE_INPUT on every call from
                // oneKeyAgreement.
                comProcessServices.updateUIMeetingProcess(Common.Context.currentMeetingID, MeetingProcess);
            }

            m_Logger.Info("现场表决 删除网络导入数据，并更新会议进度 结束");
        }
    }
}
