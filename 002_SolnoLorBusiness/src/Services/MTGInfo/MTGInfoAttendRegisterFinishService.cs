/*
 * Builds the data behind the pre-attendance registration screen for the meeting held in
 * Context.currentMeetingID. The list and totals methods turn DAO entity rows into display DTOs
 * with formatted counts and ratios, and hand back a fresh collection through their ref parameter.
 * deleteAttendHolderInfo removes a holder from storage and from the bound list, and may move the
 * meeting stage back. The remaining methods read or change a holder's collection-account flag and
 * fetch the sign-in list, the meeting name, the network-data flags and the director list. Each
 * method creates its own DAO, so no state carries over between calls apart from the logger and the
 * static Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Entity.MTGInfo;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Data;
using SolnoLor.Business.Common.Services;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.DTO.Reports;
using SolnoLor.Business.Entity.Reports;

namespace SolnoLor.Business.Services.MTGInfo
{
    /// <summary>
    /// Holds no per-call state: each method reads meeting and share-class settings from the static
    /// Context and opens its own MTGInfoAttendRegisterFinishDao, so the methods can be called in
    /// any order.
    /// </summary>
    public class MTGInfoAttendRegisterFinishService
    {
        /// <summary>
        /// 取得log处理类
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 预出席登记 删除行信息，并更新会议进程
        /// </summary>
        /// <returns>0：正常 -1：异常</returns>
        public int deleteAttendHolderInfo(DataGrid dgList, ref ObservableCollection<MTGInfoAttendRegisterFinishDTO> preAttendList)
        {
            // Precondition: dgList must have a selected row, and that row must be a
            // MTGInfoAttendRegisterFinishDTO. Its holder name, certificate id and hidden A/B value
            // form the key used both for the delete in storage and for finding the row in
            // preAttendList below.
            m_Logger.Info("预出席登记 删除行信息，并更新会议进程 开始");

            #region 删除股东

            // 股东名称
            string sHolder_name = (dgList.SelectedItem as MTGInfoAttendRegisterFinishDTO).holder_name;

            // 证件号码
            string sCertificate_id = (dgList.SelectedItem as MTGInfoAttendRegisterFinishDTO).certificate_id;

            // A B 股区分
            string sA_B_distinguish = (dgList.SelectedItem as MTGInfoAttendRegisterFinishDTO).a_b_distinguish_hid;

            // 删除参加会议的人
            DelAttendEntityService.DelAttendEntityHolder(sHolder_name, Context.currentMeetingID, sCertificate_id, sA_B_distinguish);

            #endregion

            #region 预出席登记 更新会议进程

            // 会议进程已超过网络投票时，需要修改会议进程
            if (Context.currentMeetingProcess > MEETING_PROCESS.NETWORK_VOTE)
            {
                // Removing an attendee invalidates the network vote work, so a meeting already
                // past NETWORK_VOTE is rolled back to it here, as the sibling services do. An
                // earlier stage is left as it is (never moved forward).
                ComProcessServices svComProcess = new ComProcessServices();
                // The stored stage and the stage shown in the UI are set by separate calls.
                // Storage is set to NETWORK_VOTE while the UI is set to ATTEND_REGISTER.
                svComProcess.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, false);
                svComProcess.updateUIMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.ATTEND_REGISTER);
            }

            #endregion

            // 取得要删除的股东行的NO
            int iNo = preAttendList.IndexOf(preAttendList.Where(list => list.holder_name == sHolder_name && list.certificate_id == sCertificate_id && list.a_b_distinguish_hid == sA_B_distinguish).FirstOrDefault());

            //删除此行
            preAttendList.RemoveAt(iNo);

            // By now the first row in preAttendList that matched all three key values has been
            // removed. Because the list is an ObservableCollection, a grid bound to it drops that
            // row without a reload.
            m_Logger.Info("预出席登记 删除行信息，并更新会议进程 结束");
            // The only return in this method is 0, so a failure reaches the caller as an exception
            // rather than as -1.
            return 0;
        }

        /// <summary>
        /// 预出席登记 检索预出席股东列表信息
        /// </summary>
        /// <returns>0：正常 -1：异常 </returns>
        public int searchPreAttendHoldersList(ref ObservableCollection<MTGInfoAttendRegisterFinishDTO> attendRegisterFinishDTOList, string sSearchContents)
        {
            // Same entity-to-DTO mapping as loadPreAttendList, but the DAO filters the current
            // meeting's pre-attend holders by sSearchContents.
            m_Logger.Info("预出席登记 检索预出席股东列表信息 开始");

            // 设定正常
            int iResult = 0;

            // 取得预出席股东列表信息DAO
            MTGInfoAttendRegisterFinishDao attendRegisterFinishDao = new MTGInfoAttendRegisterFinishDao();
            MTGInfoAttendRegisterFinishDTO attendRegisterFinishDTO;
            // The caller's collection is replaced with a new instance, not cleared. A control
            // still bound to the old instance keeps showing the old rows until the new one is
            // assigned to it.
            attendRegisterFinishDTOList = new ObservableCollection<MTGInfoAttendRegisterFinishDTO>();

            // 取得预出席股东列表Entity
            var searchAttendHoldersList = attendRegisterFinishDao.getPreAttendListBySearch(Context.currentMeetingID, sSearchContents);

            // A null result and an empty result are handled the same way: the caller gets an empty
            // collection and -1.
            if (searchAttendHoldersList != null && searchAttendHoldersList.Count > 0)
            {
                // Each entity becomes one DTO. holding_cnt_report uses "#,##0", so 1234567 becomes
                // "1,234,567". if_collection_account is turned into an int and then a bool, so 0
                // gives false and any other value gives true.
                foreach (var entity in searchAttendHoldersList)
                {
                    // 取得预出席股东列表
                    attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                    // 存入股东名称
                    attendRegisterFinishDTO.holder_name = entity.holder_name;
                    // 存入证件号码
                    attendRegisterFinishDTO.certificate_id = entity.certificate_id;
                    // 存入证券账号
                    attendRegisterFinishDTO.min_security_account = entity.min_security_account;
                    // 存入A股B股 HID
                    attendRegisterFinishDTO.a_b_distinguish_hid = entity.a_b_distinguish.ToString();
                    // 存入A股B股文字
                    if (entity.a_b_distinguish == 0)
                    {
                        // a_b_distinguish 0 is shown as A股 and any other value as B股. The raw
                        // number is kept as text in a_b_distinguish_hid: for example 1 gives "1"
                        // and B股. That hidden text is the value deleteAttendHolderInfo matches on.
                        attendRegisterFinishDTO.a_b_distinguish = "A股";
                    }
                    else
                    {
                        attendRegisterFinishDTO.a_b_distinguish = "B股";
                    }
                    // 存入持股股数
                    attendRegisterFinishDTO.holding_cnt = entity.holding_cnt;
                    // 存入持股股数报表
                    attendRegisterFinishDTO.holding_cnt_report = entity.holding_cnt.ToString("#,##0");
                    // 存入持股比例
                    attendRegisterFinishDTO.holding_cnt_ratio = entity.holding_cnt_ratio;
                    // 存入是否是集合类账户
                    attendRegisterFinishDTO.if_collection_account = Convert.ToBoolean(Convert.ToInt32(entity.if_collection_account));

                    // 在预出席股东列表中追加一行
                    attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);
                }

            }
            else
            {
                m_Logger.Info("预出席登记 检索预出席股东列表信息 结束");
                iResult = -1;
            }

            m_Logger.Info("预出席登记 检索预出席股东列表信息 结束");

            // Returns 0 when at least one row was mapped and -1 when the search found nothing.
            return iResult;
        }

        /// <summary>
        /// 预出席登记 显示预出席股东列表
        /// </summary>
        /// <returns>0：正常 -1：异常</returns>
        public int loadPreAttendList(ref ObservableCollection<MTGInfoAttendRegisterFinishDTO> attendRegisterFinishDTOList)
        {
            // Loads every pre-attend holder of the current meeting with no filter, using the same
            // field mapping as searchPreAttendHoldersList.
            m_Logger.Info("预出席登记 显示预出席股东列表 开始");

            // 取得预出席股东列表信息DAO
            MTGInfoAttendRegisterFinishDao attendRegisterFinishDao = new MTGInfoAttendRegisterFinishDao();
            ObservableCollection<Entity.SingleTable.implicationHolderEntity> attendHoldersList;
            MTGInfoAttendRegisterFinishDTO attendRegisterFinishDTO;
            int iResult = 0;
            // A new collection is handed back through ref even when the DAO returns nothing, so
            // the caller never keeps the previous rows.
            attendRegisterFinishDTOList = new ObservableCollection<MTGInfoAttendRegisterFinishDTO>();

            // 取得预出席股东列表Entity
            attendHoldersList = attendRegisterFinishDao.getPreAttendList(Context.currentMeetingID);

            // Null and empty DAO results both leave the collection empty and return -1.
            if (attendHoldersList != null && attendHoldersList.Count > 0)
            {
                // The A/B text, the thousands-separated share count and the bool collection flag
                // are derived exactly as in the search method.
                foreach (var entity in attendHoldersList)
                {
                    // 取得预出席股东列表
                    attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                    // 存入股东名称
                    attendRegisterFinishDTO.holder_name = entity.holder_name;
                    // 存入证件号码
                    attendRegisterFinishDTO.certificate_id = entity.certificate_id;
                    // 存入证券账号
                    attendRegisterFinishDTO.min_security_account = entity.min_security_account;
                    // 存入A股B股 HID
                    attendRegisterFinishDTO.a_b_distinguish_hid = entity.a_b_distinguish.ToString();
                    // 存入A股B股文字
                    if (entity.a_b_distinguish == 0)
                    {
                        attendRegisterFinishDTO.a_b_distinguish = "A股";
                    }
                    else
                    {
                        attendRegisterFinishDTO.a_b_distinguish = "B股";
                    }
                    // 存入持股股数
                    attendRegisterFinishDTO.holding_cnt = entity.holding_cnt;
                    // 存入持股股数报表
                    attendRegisterFinishDTO.holding_cnt_report = entity.holding_cnt.ToString("#,##0");
                    // 存入持股比例
                    attendRegisterFinishDTO.holding_cnt_ratio = entity.holding_cnt_ratio;
                    // 存入是否是集合类账户
                    attendRegisterFinishDTO.if_collection_account = Convert.ToBoolean(Convert.ToInt32(entity.if_collection_account));

                    // 在预出席股东列表中追加一行
                    attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);
                }

            }
            else
            {
                m_Logger.Info("预出席登记 显示预出席股东列表 结束");
                iResult = -1;
            }

            m_Logger.Info("预出席登记 显示预出席股东列表 结束");

            return iResult;
        }

        /// <summary>
        /// 预出席登记 合计部表示
        /// </summary>
        public int loadSharesTotalInfo(ref ObservableCollection<MTGInfoAttendRegisterFinishDTO> attendRegisterFinishDTOList)
        {
            // Builds the totals area from Context.a_b_distinguish. "0" (A-share meeting) and "1"
            // (B-share meeting) each give one row. "2" (AB meeting) gives three rows, in the order
            // combined, A only, B only. Any other value returns -1 with an empty collection.
            m_Logger.Info("预出席登记 取得合计部数据 开始");

            // 取得预出席股东列表信息DAO
            MTGInfoAttendRegisterFinishDao attendRegisterFinishDao = new MTGInfoAttendRegisterFinishDao();

            attendRegisterFinishDTOList = new ObservableCollection<MTGInfoAttendRegisterFinishDTO>();

            // 当前会议为A股大会时
            if (Context.a_b_distinguish == "0")
            {
                // 取得合计股份出席信息Entity
                MTGInfoAttendRegisterFinishEntity entity = attendRegisterFinishDao.getASharesTotalInfo(Context.currentMeetingID);

                // 取得合计部数据DTO
                MTGInfoAttendRegisterFinishDTO attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                // 设置总股数
                attendRegisterFinishDTO.totalCnt_title = "总股数";
                // Counts use "#,##0" (thousands separators, no decimals). For single-class
                // meetings the ratio is shown as the entity supplies it and is not recalculated
                // here.
                attendRegisterFinishDTO.totalCnt = entity.a_totalCnt.ToString("#,##0");
                // 设置出席总人数
                attendRegisterFinishDTO.preAttend_personCnt_title = "预出席人数";
                attendRegisterFinishDTO.preAttend_personCnt = entity.a_preAttend_personCnt.ToString("#,##0");
                // 设置预出席总股数
                attendRegisterFinishDTO.preAttend_totalCnt_title = "预出席总股数";
                attendRegisterFinishDTO.preAttend_totalCnt = entity.a_preAttend_totalCnt.ToString("#,##0");
                // 设置预出席比例
                attendRegisterFinishDTO.preAttend_totalRatio_title = "预出席比例";
                // The ratio is shown with four decimals and a trailing %, so 12.5 becomes
                // "12.5000%".
                attendRegisterFinishDTO.preAttend_totalRatio = entity.a_preAttend_totalRatio.ToString("#0.0000") + "%";

                // 将本条数据追加到合计部集合类
                attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);
            }
            // 当前会议为B股大会时
            else if (Context.a_b_distinguish == "1")
            {
                // 取得合计股份出席信息Entity
                MTGInfoAttendRegisterFinishEntity entity = attendRegisterFinishDao.getBSharesTotalInfo(Context.currentMeetingID);

                // 取得合计部数据DTO
                MTGInfoAttendRegisterFinishDTO attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                // 设置总股数
                attendRegisterFinishDTO.totalCnt_title = "总股数";
                // Same layout as the A-share row, filled from the B-share fields of the entity
                // returned by getBSharesTotalInfo.
                attendRegisterFinishDTO.totalCnt = entity.b_totalCnt.ToString("#,##0");
                // 设置出席总人数
                attendRegisterFinishDTO.preAttend_personCnt_title = "预出席人数";
                attendRegisterFinishDTO.preAttend_personCnt = entity.b_preAttend_personCnt.ToString("#,##0");
                // 设置预出席总股数
                attendRegisterFinishDTO.preAttend_totalCnt_title = "预出席总股数";
                attendRegisterFinishDTO.preAttend_totalCnt = entity.b_preAttend_totalCnt.ToString("#,##0");
                // 设置预出席比例
                attendRegisterFinishDTO.preAttend_totalRatio_title = "预出席比例";
                attendRegisterFinishDTO.preAttend_totalRatio = entity.b_preAttend_totalRatio.ToString("#0.0000") + "%";

                // 将本条数据追加到合计部集合类
                attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);
            }
            // 当前会议为AB股大会时
            else if (Context.a_b_distinguish == "2")
            {
                // 取得A股合计股份出席信息Entity
                MTGInfoAttendRegisterFinishEntity entityA = attendRegisterFinishDao.getASharesTotalInfo(Context.currentMeetingID);

                // 取得B股合计股份出席信息Entity
                MTGInfoAttendRegisterFinishEntity entityB = attendRegisterFinishDao.getBSharesTotalInfo(Context.currentMeetingID);

                // 取得合计人数信息Entity
                MTGInfoAttendRegisterFinishEntity entityAB = attendRegisterFinishDao.getABPersonInfo(Context.currentMeetingID);

                // 取得合计部数据DTO
                MTGInfoAttendRegisterFinishDTO attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                // 设置总股数
                attendRegisterFinishDTO.totalCnt_title = "总股数";
                // The combined total share count is the sum of the A and B totals.
                attendRegisterFinishDTO.totalCnt = (entityA.a_totalCnt + entityB.b_totalCnt).ToString("#,##0");
                // 设置预出席总人数
                attendRegisterFinishDTO.preAttend_personCnt_title = "预出席人数";
                // The combined person count comes from its own query (getABPersonInfo) and is not
                // the sum of the A and B person counts.
                attendRegisterFinishDTO.preAttend_personCnt = entityAB.ab_preAttend_personCnt.ToString("#,##0");
                // 设置预出席总股数
                attendRegisterFinishDTO.preAttend_totalCnt_title = "预出席总股数";
                attendRegisterFinishDTO.preAttend_totalCnt = (entityA.a_preAttend_totalCnt + entityB.b_preAttend_totalCnt).ToString("#,##0");
                // 设置预出席比例
                attendRegisterFinishDTO.preAttend_totalRatio_title = "预出席比例";
                // When the combined total is 0 there is nothing to divide by, so a fixed zero
                // ratio string is shown instead.
                if (entityA.a_totalCnt + entityB.b_totalCnt == 0)
                {
                    attendRegisterFinishDTO.preAttend_totalRatio = "0.0000 %";
                }
                else
                {
                    // The combined ratio is calculated here, not read from storage. Example: A
                    // pre-attend 300 and B pre-attend 200, with totals 4000 and 6000, gives
                    // 500×100 / 10000 = 5, which is rounded to four places and shown as "5.0000%".
                    attendRegisterFinishDTO.preAttend_totalRatio = Math.Round(Convert.ToDecimal((entityA.a_preAttend_totalCnt + entityB.b_preAttend_totalCnt) * 100) / Convert.ToDecimal(entityA.a_totalCnt + entityB.b_totalCnt), 4).ToString("#0.0000") + "%";
                }

                // 将本条数据追加到合计部集合类
                attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);

                // 取得合计部数据DTO
                attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                // 设置总股数
                attendRegisterFinishDTO.totalCnt_title = "A股总股数";
                // The second row repeats the A-class figures with titles prefixed A股, so they can
                // be read next to the combined row.
                attendRegisterFinishDTO.totalCnt = entityA.a_totalCnt.ToString("#,##0");
                // 设置出席总人数
                attendRegisterFinishDTO.preAttend_personCnt_title = "A股预出席人数";
                attendRegisterFinishDTO.preAttend_personCnt = entityA.a_preAttend_personCnt.ToString("#,##0");
                // 设置预出席总股数
                attendRegisterFinishDTO.preAttend_totalCnt_title = "A股预出席总股数";
                attendRegisterFinishDTO.preAttend_totalCnt = entityA.a_preAttend_totalCnt.ToString("#,##0");
                // 设置预出席比例
                attendRegisterFinishDTO.preAttend_totalRatio_title = "A股预出席比例";
                attendRegisterFinishDTO.preAttend_totalRatio = entityA.a_preAttend_totalRatio.ToString("#0.0000") + "%";

                // 将本条数据追加到合计部集合类
                attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);

                // 取得合计部数据DTO
                attendRegisterFinishDTO = new MTGInfoAttendRegisterFinishDTO();
                // 设置总股数
                attendRegisterFinishDTO.totalCnt_title = "B股总股数";
                // The third row holds the B-class figures with titles prefixed B股.
                attendRegisterFinishDTO.totalCnt = entityB.b_totalCnt.ToString("#,##0");
                // 设置出席总人数
                attendRegisterFinishDTO.preAttend_personCnt_title = "B股预出席人数";
                attendRegisterFinishDTO.preAttend_personCnt = entityB.b_preAttend_personCnt.ToString("#,##0");
                // 设置预出席总股数
                attendRegisterFinishDTO.preAttend_totalCnt_title = "B股预出席总股数";
                attendRegisterFinishDTO.preAttend_totalCnt = entityB.b_preAttend_totalCnt.ToString("#,##0");
                // 设置预出席比例
                attendRegisterFinishDTO.preAttend_totalRatio_title = "B股预出席比例";
                attendRegisterFinishDTO.preAttend_totalRatio = entityB.b_preAttend_totalRatio.ToString("#0.0000") + "%";

                // 将本条数据追加到合计部集合类
                attendRegisterFinishDTOList.Add(attendRegisterFinishDTO);
            }
            else
            {

                m_Logger.Info("预出席登记 取得合计部数据 结束");
                // This return is for an unrecognised share-class value. The collection was already
                // replaced above and stays empty.
                return -1;
            }

            m_Logger.Info("预出席登记 取得合计部数据 结束");
            return 0;
        }

        /// <summary>
        /// 预出席登记 取得选择行集合类状态
        /// </summary>
        /// <param name="sHolder_name">股东名称</param>
        /// <param name="sCertificate_id">证件号码</param>
        /// <param name="sA_B_distinguish">A B股区分</param>
        /// <returns> true：集合类账户 false：非集合类账户 </returns>
        public bool getCollectionStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            // Asks the DAO how many collection-type rows match this holder key in the current
            // meeting. A count of 0 gives false and any other count gives true.
            m_Logger.Info("预出席登记 取得选择行集合类状态 开始");

            // 取得预出席股东列表信息DAO
            MTGInfoAttendRegisterFinishDao attendRegisterFinishDao = new MTGInfoAttendRegisterFinishDao();

            // 取得集合类股东人数
            int iCnt = attendRegisterFinishDao.checkCollectionStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish);

            if (iCnt == 0)
            {
                m_Logger.Info("预出席登记 取得选择行集合类状态 结束");
                return false;
            }
            m_Logger.Info("预出席登记 取得选择行集合类状态 结束");
            return true;
        }

        /// <summary>
        /// 更新集合类账户状态
        /// </summary>
        /// <param name="sHolder_name">股东名称</param>
        /// <param name="sCertificate_id">证件号码</param>
        /// <param name="sA_B_distinguish">A B股区分</param>
        /// <param name="iIf_collection_account">是否是集合类账户状态</param>
        public void UpdateCollectionStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish, int iIf_collection_account)
        {
            // Returns nothing and catches nothing, so a DAO failure reaches the caller as an
            // exception. iIf_collection_account is passed to the DAO unchanged.
            m_Logger.Info("预出席登记 变更集合类状态 开始");

            // 取得预出席股东列表信息DAO
            MTGInfoAttendRegisterFinishDao attendRegisterFinishDao = new MTGInfoAttendRegisterFinishDao();

            // 更新集合类账户状态   同时删除投票股东表中的对应数据
            attendRegisterFinishDao.updateCollectionTypeAndDeleteHolderVote(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, iIf_collection_account);

            m_Logger.Info("预出席登记 变更集合类状态 结束");
        }

        /// <summary>
        /// 预出席登记 取得签到股东数据
        /// </summary>
        /// <returns></returns>
        public List<MTGInfoAttendRegisterFinishDTO> getSignHolderDatas()
        {
            // Returns null when the DAO returns null, but an empty list when it returns an empty
            // collection. Rows keep the DAO's order.
            m_Logger.Info("预出席登记 取得签到股东数据 开始");

            // 取得DTO
            List<MTGInfoAttendRegisterFinishDTO> DTO = new List<MTGInfoAttendRegisterFinishDTO>();
            ObservableCollection<Entity.SingleTable.implicationHolderEntity> Entitys;
            MTGInfoAttendRegisterFinishDTO data;
            // Row numbers start at 1.
            int iNo = 1;

            // 检索签到股东数据
            MTGInfoAttendRegisterFinishDao dao = new MTGInfoAttendRegisterFinishDao();
            Entitys = dao.getSignHolderList(Context.currentMeetingID);

            // 如果没有数据 返回null
            if (Entitys == null)
            {
                m_Logger.Info("预出席登记 取得签到股东数据 结束");
                return null;
            }

            // 循环转换
            foreach (Entity.SingleTable.implicationHolderEntity itemEntity in Entitys)
            {
                // 取得DTO
                data = new MTGInfoAttendRegisterFinishDTO();
                // Post-increment gives the current number and then advances it: the first row gets
                // 1, the second gets 2.
                data.row_no = iNo++;
                data.holder_name = itemEntity.holder_name;
                data.min_security_account = itemEntity.min_security_account;
                // The share count goes in only as formatted text ("#,##0"). holding_cnt and the
                // certificate fields stay unset on these DTOs.
                data.holding_cnt_report = itemEntity.holding_cnt.ToString("#,##0");
                DTO.Add(data);

            }
            m_Logger.Info("预出席登记 取得签到股东数据 结束");
            return DTO;
        }

        /// <summary>
        /// 预出席登记 取得会议名称
        /// </summary>
        /// <returns></returns>
        public string getMeetingName()
        {
            // Passes the current meeting id to the DAO and returns its result unchanged.
            m_Logger.Info("预出席登记 取得会议名称 开始");
            MTGInfoAttendRegisterFinishDao dao = new MTGInfoAttendRegisterFinishDao();
            string result = dao.getMeetingName(Context.currentMeetingID);
            m_Logger.Info("预出席登记 取得会议名称 结束");
            return result;
        }

        /// <summary>
        /// 预出席登记 取得网络数据是否导入或输入
        /// </summary>
        /// <returns></returns>
        public bool getNetDatasExist()
        {
            // Network data counts as present if either the detail data or the total data exists.
            // Unlike the other DAO calls in this class, these two take no meeting id.
            m_Logger.Info("预出席登记 取得网络数据是否导入或输入 开始");

            // 设定存在标志
            bool bExistDetail = false;
            bool bExistTotal = false;

            // 检索是否已经导入网络数据
            MTGInfoAttendRegisterFinishDao dao = new MTGInfoAttendRegisterFinishDao();
            bExistDetail = dao.isExistNetDataDetail();
            bExistTotal = dao.isExistNetDataTotal();

            // Either flag being set is enough to return true.
            if (bExistDetail || bExistTotal)
            {
                m_Logger.Info("预出席登记 取得网络数据是否导入或输入 结束");
                return true;
            }

            m_Logger.Info("预出席登记 取得网络数据是否导入或输入 结束");
            return false;
        }

        /// <summary>
        /// 预出席登记 取得董监高列表
        /// </summary>
        /// <returns></returns>
        public List<ReportDirectorSignTableDTO> getDirectorDatas()
        {
            // Returns null when the DAO returns null, and otherwise one formatted DTO per director
            // entity, in the DAO's order.
            m_Logger.Info("预出席登记 取得董监高列表 开始");

            // 取得结果列表
            List<ReportDirectorSignTableDTO> DTO = new List<ReportDirectorSignTableDTO>();
            ReportDirectorSignTableDTO data;

            // 取得实体列
            MTGInfoAttendRegisterFinishDao dao = new MTGInfoAttendRegisterFinishDao();
            ObservableCollection<ReportDirectorSignTableEntity> Entitys = dao.getDirectorsList(Context.currentMeetingID);

            if (Entitys == null)
            {
                m_Logger.Info("预出席登记 取得董监高列表 结束");
                return null;
            }

            // 循环转换
            foreach (ReportDirectorSignTableEntity entity in Entitys)
            {
                // 取得DTO
                data = new ReportDirectorSignTableDTO();
                // number_id is turned into text so it can be shown as it is.
                data.number_id = entity.number_id.ToString();
                data.directors_name = entity.directors_name;
                data.directors_position = entity.directors_position;
                data.directors_identity = entity.directors_identity;
                // A director with both zero shares and a zero ratio is shown as "--" in both
                // columns. If only one is zero, both are formatted: 0 shares with 0.5 gives "0"
                // and "0.50%".
                if (entity.holding_cnt == 0 && entity.holding_cnt_ratio == 0)
                {
                    data.holding_cnt = "--";
                    data.holding_cnt_ratio = "--";
                }
                else
                {
                    data.holding_cnt = entity.holding_cnt.ToString("#,##0");
                    // Director ratios use two decimals, while the totals area uses four.
                    data.holding_cnt_ratio = entity.holding_cnt_ratio.ToString("#0.00") + "%";
                }
                // 添加到列表
                DTO.Add(data);
            }

            m_Logger.Info("预出席登记 取得董监高列表 结束");
            return DTO;
        }
    }
}
