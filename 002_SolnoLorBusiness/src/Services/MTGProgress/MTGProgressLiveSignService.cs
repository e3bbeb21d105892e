/*
 * Loads and edits the data behind a meeting's live sign-in step: the directors, lawyers and
 * signed-in holders, plus the attendance totals for the share classes. Queries go through
 * MTGProgressLiveSignDAO and are mostly scoped to Context.currentMeetingID, with
 * Context.a_b_distinguish choosing which share classes the totals cover. Load methods replace the
 * caller's ObservableCollection through a ref parameter with new DTOs shaped for grid binding, and
 * return 0, or -1 when there is nothing to show. Edit methods mostly read the selected DataGrid
 * row as a MTGProgressLiveSignDTO, then write back through the DAO. Attendance-type changes funnel
 * into batchChangeHolderAttendTypes, and deleting a holder or the network data can move the
 * meeting progress back through ComProcessServices.
 */
namespace SolnoLor.Business.Services.MTGProgress
{
    using VOCore.Services;
    using SolnoLor.Business.Common;
    using static SolnoLor.Business.Common.Constant;
    using SolnoLor.Business.Common.Services;
    using SolnoLor.Business.DAO.MTGProgress;
    using SolnoLor.Business.DTO.MTGProgress;
    using SolnoLor.Business.DTO.Reports;
    using SolnoLor.Business.Entity.MTGProgress;
    using SolnoLor.Business.Entity.Reports;
    using SolnoLor.Business.Entity.SingleTable;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Holds no state apart from the logger: every method that needs data access creates its own
    /// MTGProgressLiveSignDAO, and the meeting is always read from Context when the call is made,
    /// so calls can come in any order.
    /// </summary>
    public class MTGProgressLiveSignService
    {
        /// <summary>
        /// The logger is keyed on BusinessModule, not on this class, so its entries appear under
        /// that logger name; each method logs a start message and an end message around its work.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得出席董监高人数（出席数）
        /// </summary>
        /// <returns>董监高人数</returns>
        public string loadAttendDirectorsCount()
        {
            m_Logger.Info("现场签到 取得出席董监高人数 开始");
            MTGProgressLiveSignDAO directorsDao = new MTGProgressLiveSignDAO();

            // The count comes back from the DAO already as a string and is passed through
            // unchanged, ready for direct display.
            string iCount = directorsDao.getAttendDirectorsCount(Context.currentMeetingID);
            m_Logger.Info("现场签到 取得出席董监高人数 结束");
            return iCount;
        }

        /// <summary>
        /// 取得出席董监高列表
        /// </summary>
        /// <param name="directorsDtoList"></param>
        /// <returns></returns>
        public int loadDirectorsList(ref ObservableCollection<MTGProgressLiveSignDTO> directorsDtoList)
        {
            m_Logger.Info("现场签到 取得出席董监高列表 开始");
            int iRtnVal = 0;
            MTGProgressLiveSignDAO directorsDao = new MTGProgressLiveSignDAO();
            // Assigning a new collection to the ref parameter replaces the caller's variable, so
            // the collection the caller held before the call is left as it was and a bound control
            // must be pointed at the new one.
            directorsDtoList = new ObservableCollection<MTGProgressLiveSignDTO>();
            ObservableCollection<directorsInfoEntity>  directorsEntitys = directorsDao.getAttendDirectorsList(Context.currentMeetingID);

            // A null result and an empty result are treated the same: the caller gets an empty
            // collection, not null, together with -1.
            if (directorsEntitys != null && directorsEntitys.Count > 0)
            {

                foreach (directorsInfoEntity directorsEntity in directorsEntitys)
                {
                    var mtgProSignDTO = new MTGProgressLiveSignDTO();
                    // number_id and attend_status from the entity go through Convert.ToInt32
                    // because the DTO stores them as int.
                    mtgProSignDTO.number_id = Convert.ToInt32(directorsEntity.number_id);
                    mtgProSignDTO.directors_id = directorsEntity.directors_id;
                    mtgProSignDTO.directors_name = directorsEntity.directors_name;
                    mtgProSignDTO.directors_position = directorsEntity.directors_position;
                    mtgProSignDTO.directors_identity = directorsEntity.directors_identity;
                    mtgProSignDTO.attend_status = Convert.ToInt32(directorsEntity.attend_status);
                    // Only attend_status 3 makes the absent-reason field visible. Every other
                    // status, including unexpected values, gets "Hidden", so the reason column
                    // appears only on rows that need it.
                    if (mtgProSignDTO.attend_status == 3)
                    {
                        mtgProSignDTO.AbsentReasonVisibilityStatus = "Visible";
                    }
                    else
                    {
                        mtgProSignDTO.AbsentReasonVisibilityStatus = "Hidden";
                    }
                    directorsDtoList.Add(mtgProSignDTO);
                }
            }
            else
            {
                iRtnVal = -1;
            }
            m_Logger.Info("现场签到 取得出席董监高列表 结束");
            return iRtnVal;
        }

        public int loadLawyersList(ref ObservableCollection<MTGProgressLiveSignDTO> lawyersDtoList)
        {
            m_Logger.Info("现场签到 取得出席律师信息列表 开始");
            int iRtnVal = 0;
            // Row numbers start at 1 and are assigned in the order the DAO returns lawyers, so
            // they are display positions and not stored ids; the third lawyer returned gets
            // row_no_lawyer 3.
            int iRowCnt = 1;
            MTGProgressLiveSignDAO daoLawyerSignAttend = new MTGProgressLiveSignDAO();
            lawyersDtoList = new ObservableCollection<MTGProgressLiveSignDTO>();
            ObservableCollection<lawyerEntity> lawyerEntitys = daoLawyerSignAttend.getAttendLawyersList(Context.currentMeetingID);

            if (lawyerEntitys != null && lawyerEntitys.Count > 0)
            {
                foreach (lawyerEntity lawyerEntity in lawyerEntitys)
                {
                    var lawyerDTO = new MTGProgressLiveSignDTO();
                    lawyerDTO.row_no_lawyer = iRowCnt++;
                    lawyerDTO.client_lawyer_id = lawyerEntity.client_lawyer_id;
                    lawyerDTO.lawyer_name = lawyerEntity.lawyer_name;
                    lawyerDTO.lawyer_company = lawyerEntity.lawyer_company;
                    lawyersDtoList.Add(lawyerDTO);
                }
            }
            else
            {
                // As with the directors, a null or empty DAO result leaves an empty collection in
                // the caller's variable and returns -1.
                iRtnVal = -1;
            }
            m_Logger.Info("现场签到 取得出席律师信息列表 结束");
            return iRtnVal;
        }

        /// <summary>
        /// 取得出席律师数
        /// </summary>
        /// <returns>律师数</returns>
        public string loadAttendLawyersCount()
        {
            m_Logger.Info("现场签到 取得出席律师数 开始");
            MTGProgressLiveSignDAO daoLawyer = new MTGProgressLiveSignDAO();
            string iCount = daoLawyer.getAttendLawyersCount(Context.currentMeetingID);
            m_Logger.Info("现场签到 取得出席律师数 结束");
            return iCount;
        }

        /// <summary>
        /// 删除律师信息
        /// </summary>
        /// <param name="dgList">DataGrid控件</param>
        /// <param name="lawyersList">List</param>
        /// <returns></returns>
        public int deleteAttendLawyerInfo(DataGrid dgList, ref ObservableCollection<MTGProgressLiveSignDTO> lawyersList)
        {
            m_Logger.Info("现场签到 删除律师信息 开始");
            // The selected grid item must be a MTGProgressLiveSignDTO, and a row must be selected.
            // The id is turned into a string for the DAO and is parsed back to decimal below to
            // find the same row in the list, so 12 becomes "12" and then 12m.
            string sLawyerId = (dgList.SelectedItem as MTGProgressLiveSignDTO).client_lawyer_id.ToString();
            MTGProgressLiveSignDAO daoLawyerSignAttend = new MTGProgressLiveSignDAO();
            // The database row is deleted first, and only then is updateLawyerFlg run for the
            // whole meeting, so that step works on the meeting's lawyers after this one has gone.
            daoLawyerSignAttend.deleteLawyerInfo(Context.currentMeetingID, sLawyerId);
            daoLawyerSignAttend.updateLawyerFlg(Context.currentMeetingID);
            // The row is found by client_lawyer_id, not by the grid's selection index, so the
            // removal stays right even when the grid is sorted differently from the list. Removing
            // it from the ObservableCollection tells any bound grid about the change.
            int index = lawyersList.IndexOf(lawyersList.Where(list => list.client_lawyer_id == decimal.Parse(sLawyerId)).FirstOrDefault());
            lawyersList.RemoveAt(index);
            m_Logger.Info("现场签到 删除律师信息 结束");
            // The method always returns 0; nothing in it produces any other code.
            return 0;
        }
        /// <summary>
        /// 取得出席计数合计信息
        /// </summary>
        /// <param name="attendHolderTotalList">合计结果集</param>
        /// <returns></returns>
        public int loadAttendTotalInfo(ref ObservableCollection<MTGProgressLiveSignDTO> attendHolderTotalList)
        {
            m_Logger.Info("现场签到 显示出席股东合计部 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            attendHolderTotalList = new ObservableCollection<MTGProgressLiveSignDTO>();
            // a_b_distinguish is compared as a string: "0" builds one A-share row, "1" builds one
            // B-share row, "2" builds three rows, and any other value returns -1 and leaves an
            // empty list.
            if (Context.a_b_distinguish == "0")
            {
                //a股
                MTGProgressLiveSignEntity aAttendTotalEntity = liveSignDao.getASharesTotalInfo(Context.currentMeetingID);
                var attendTotalDTO = new MTGProgressLiveSignDTO();
                attendTotalDTO.totalCnt_title = "总股数";
                // "#,##0" adds thousands separators and drops decimals, so 1234567 shows as
                // "1,234,567".
                attendTotalDTO.totalCnt = aAttendTotalEntity.a_totalCnt.ToString("#,##0");
                attendTotalDTO.attend_personCnt_title = "出席总人数";
                attendTotalDTO.attend_personCnt = aAttendTotalEntity.a_attend_personCnt.ToString("#,##0");
                attendTotalDTO.attend_totalCnt_title = "出席总股数";
                attendTotalDTO.attend_totalCnt = aAttendTotalEntity.a_attend_totalCnt.ToString("#,##0");
                attendTotalDTO.attend_totalRatio_title = "出席比例";
                // The entity's ratio is formatted to four decimals with "%" appended and is not
                // scaled, so a stored 12.5 shows as "12.5000%".
                attendTotalDTO.attend_totalRatio = aAttendTotalEntity.a_attend_totalRatio.ToString("#0.0000") + "%";
                attendHolderTotalList.Add(attendTotalDTO);
            }
            else if (Context.a_b_distinguish == "1")
            {
                //b股
                MTGProgressLiveSignEntity bAttendTotalEntity = liveSignDao.getBSharesTotalInfo(Context.currentMeetingID);
                var attendTotalDTO = new MTGProgressLiveSignDTO();
                attendTotalDTO.totalCnt_title = "总股数";
                // The B-share row is built the same way as the A-share row, from the B fields of
                // the entity that getBSharesTotalInfo returns.
                attendTotalDTO.totalCnt = bAttendTotalEntity.b_totalCnt.ToString("#,##0");
                attendTotalDTO.attend_personCnt_title = "出席总人数";
                attendTotalDTO.attend_personCnt = bAttendTotalEntity.b_attend_personCnt.ToString("#,##0");
                attendTotalDTO.attend_totalCnt_title = "出席总股数";
                attendTotalDTO.attend_totalCnt = bAttendTotalEntity.b_attend_totalCnt.ToString("#,##0");
                attendTotalDTO.attend_totalRatio_title = "出席比例";
                attendTotalDTO.attend_totalRatio = bAttendTotalEntity.b_attend_totalRatio.ToString("#0.0000") + "%";
                attendHolderTotalList.Add(attendTotalDTO);
            }
            else if (Context.a_b_distinguish == "2")
            {
                //全部
                MTGProgressLiveSignEntity aAttendTotalEntity = liveSignDao.getASharesTotalInfo(Context.currentMeetingID);
                MTGProgressLiveSignEntity bAttendTotalEntity = liveSignDao.getBSharesTotalInfo(Context.currentMeetingID);
                // The combined attendee count comes from its own query, getABPersonInfo, rather
                // than from adding the A and B person counts, while the combined share counts
                // below are plain sums of the A and B values.
                MTGProgressLiveSignEntity abAttendTotalEntity = liveSignDao.getABPersonInfo(Context.currentMeetingID);

                var attendTotalDTO = new MTGProgressLiveSignDTO();
                attendTotalDTO.totalCnt_title = "总股数";
                // Total shares are the sum of A and B totals; with 1,000 A shares and 500 B shares
                // the row shows "1,500".
                attendTotalDTO.totalCnt = (aAttendTotalEntity.a_totalCnt + bAttendTotalEntity.b_totalCnt).ToString("#,##0");
                attendTotalDTO.attend_personCnt_title = "出席总人数";
                attendTotalDTO.attend_personCnt = abAttendTotalEntity.ab_attend_personCnt.ToString("#,##0");
                attendTotalDTO.attend_totalCnt_title = "出席总股数";
                attendTotalDTO.attend_totalCnt = (aAttendTotalEntity.a_attend_totalCnt + bAttendTotalEntity.b_attend_totalCnt).ToString("#,##0");
                attendTotalDTO.attend_totalRatio_title = "出席比例";
                // When the summed total is zero, the ratio is set to "0.0000%" directly, so there
                // is never a division by zero.
                if ((aAttendTotalEntity.a_totalCnt + bAttendTotalEntity.b_totalCnt) == 0)
                {
                    attendTotalDTO.attend_totalRatio = "0.0000%";
                }
                else
                {
                    // The ratio is attended times 100 divided by total, rounded to four places.
                    // For example, with 300 A and 200 B shares attending out of 1,000 A and 1,000
                    // B shares, 50000 / 2000 = 25, shown as "25.0000%". The multiplication by 100
                    // happens on the counts' own type before the conversion to decimal.
                    attendTotalDTO.attend_totalRatio = (Math.Round(Convert.ToDecimal((aAttendTotalEntity.a_attend_totalCnt + bAttendTotalEntity.b_attend_totalCnt) * 100) / Convert.ToDecimal(aAttendTotalEntity.a_totalCnt + bAttendTotalEntity.b_totalCnt), 4)).ToString("#0.0000") + "%";

                }

                attendHolderTotalList.Add(attendTotalDTO);

                // In the combined mode the list holds the combined row first, then the A-share
                // row, then the B-share row. The A and B rows reuse each entity's own ratio and do
                // not recompute it.
                var attendTotalDTO1 = new MTGProgressLiveSignDTO();
                attendTotalDTO1.totalCnt_title = "A股总股数";
                attendTotalDTO1.totalCnt = aAttendTotalEntity.a_totalCnt.ToString("#,##0");
                attendTotalDTO1.attend_personCnt_title = "A股出席总人数";
                attendTotalDTO1.attend_personCnt = aAttendTotalEntity.a_attend_personCnt.ToString("#,##0");
                attendTotalDTO1.attend_totalCnt_title = "A股出席总股数";
                attendTotalDTO1.attend_totalCnt = aAttendTotalEntity.a_attend_totalCnt.ToString("#,##0");
                attendTotalDTO1.attend_totalRatio_title = "A股出席比例";
                attendTotalDTO1.attend_totalRatio = aAttendTotalEntity.a_attend_totalRatio.ToString("#0.0000") + "%";
                attendHolderTotalList.Add(attendTotalDTO1);

                var attendTotalDTO2 = new MTGProgressLiveSignDTO();
                attendTotalDTO2.totalCnt_title = "B股总股数";
                attendTotalDTO2.totalCnt = bAttendTotalEntity.b_totalCnt.ToString("#,##0");
                attendTotalDTO2.attend_personCnt_title = "B股出席总人数";
                attendTotalDTO2.attend_personCnt = bAttendTotalEntity.b_attend_personCnt.ToString("#,##0");
                attendTotalDTO2.attend_totalCnt_title = "B股出席总股数";
                attendTotalDTO2.attend_totalCnt = bAttendTotalEntity.b_attend_totalCnt.ToString("#,##0");
                attendTotalDTO2.attend_totalRatio_title = "B股出席比例";
                attendTotalDTO2.attend_totalRatio = bAttendTotalEntity.b_attend_totalRatio.ToString("#0.0000") + "%";
                attendHolderTotalList.Add(attendTotalDTO2);

            }
            else
            {
                // The end message is logged here too, because this branch returns early and skips
                // the shared log line and return at the bottom.
                m_Logger.Info("现场签到 显示出席股东合计部 结束");
                return -1;
            }
            m_Logger.Info("现场签到 显示出席股东合计部 结束");
            return 0;
        }

        /// <summary>
        /// 取得签到股东列表
        /// </summary>
        /// <param name="liveSignDTOList">签到股东列表</param>
        /// <returns>0:正常 -1:no data</returns>
        public int loadSignHolderList(ref ObservableCollection<MTGProgressLiveSignDTO> liveSignDTOList)
        {
            m_Logger.Info("现场签到 显示签到股东列表 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            int iRtnVal = 0;
            liveSignDTOList = new ObservableCollection<MTGProgressLiveSignDTO>();
            ObservableCollection<implicationHolderEntity> liveSignEntityList = liveSignDao.getSignHolderList(Context.currentMeetingID);
            if (liveSignEntityList != null && liveSignEntityList.Count > 0)
            {
                foreach (implicationHolderEntity liveSignEntity in liveSignEntityList)
                {
                    var liveSignDTO = new MTGProgressLiveSignDTO();
                    // SelectedRow starts out false on every row;
                    // batchUpdateSignHolderAttendTypeToLive later reads it to decide which rows to
                    // send.
                    liveSignDTO.SelectedRow = false;
                    liveSignDTO.holder_name = liveSignEntity.holder_name;
                    liveSignDTO.certificate_id = liveSignEntity.certificate_id;
                    liveSignDTO.min_security_account = liveSignEntity.min_security_account;
                    // The raw share-class code is kept as a string in a_b_distinguish_hid, and the
                    // delete and update methods use it as part of the holder key. The visible
                    // a_b_distinguish text is "A股" for 0 and "B股" for every other value.
                    liveSignDTO.a_b_distinguish_hid = liveSignEntity.a_b_distinguish.ToString();
                    if (liveSignEntity.a_b_distinguish == 0)
                    {
                        liveSignDTO.a_b_distinguish = "A股";
                    }
                    else
                    {
                        liveSignDTO.a_b_distinguish = "B股";
                    }
                    liveSignDTO.holding_cnt = liveSignEntity.holding_cnt;
                    // holding_cnt keeps the numeric value for calculations, and holding_cnt_report
                    // holds the same number with thousands separators for display.
                    liveSignDTO.holding_cnt_report = liveSignEntity.holding_cnt.ToString("#,##0");
                    // attend_cnt becomes an editable string with the type's default ToString. The
                    // update methods strip commas before sending it back, so a user entry such as
                    // "1,200" is still accepted.
                    liveSignDTO.attend_cnt = liveSignEntity.attend_cnt.ToString();
                    liveSignDTO.attend_type = Convert.ToInt32(liveSignEntity.attend_type);
                    // attend_type 0 and 1 both hide the row's extra control; every other type,
                    // including 2, makes it visible.
                    if (liveSignDTO.attend_type == 0)
                    {
                        liveSignDTO.VisibilityStatus = "Hidden";

                    }
                    else if (liveSignDTO.attend_type == 1)
                    {
                        liveSignDTO.VisibilityStatus = "Hidden";
                    }
                    else
                    {
                        liveSignDTO.VisibilityStatus = "Visible";
                    }

                    // WarningFlg is set to true on every row this method builds.
                    liveSignDTO.WarningFlg = true;
                    // Convert.ToBoolean maps a zero value to false and any non-zero value to true.
                    liveSignDTO.if_collection_account = Convert.ToBoolean(liveSignEntity.if_collection_account);
                    liveSignDTOList.Add(liveSignDTO);
                }
            }
            else
            {
                iRtnVal = -1;
            }
            m_Logger.Info("现场签到 显示签到股东列表 结束");
            return iRtnVal;
        }

        /// <summary>
        /// 检索签到股东
        /// </summary>
        /// <param name="liveSignDTOList"></param>
        /// <param name="sSearchContents"></param>
        /// <returns></returns>
        public int searchSignHoldersList(ref ObservableCollection<MTGProgressLiveSignDTO> liveSignDTOList, string sSearchContents)
        {
            m_Logger.Info("现场签到 检索签到股东列表 开始");
            int iRtnVal = 0;
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            liveSignDTOList = new ObservableCollection<MTGProgressLiveSignDTO>();
            // The search text is passed to the DAO as it is, and the mapping below follows
            // loadSignHolderList field for field, so searched rows and full-list rows look alike
            // in the grid.
            ObservableCollection<implicationHolderEntity> liveSignEntityList = liveSignDao.getSignHolderListBySearch(Context.currentMeetingID, sSearchContents);
            if (liveSignEntityList != null && liveSignEntityList.Count > 0)
            {
                foreach (implicationHolderEntity liveSignEntity in liveSignEntityList)
                {
                    var liveSignDTO = new MTGProgressLiveSignDTO();
                    liveSignDTO.SelectedRow = false;
                    liveSignDTO.holder_name = liveSignEntity.holder_name;
                    liveSignDTO.certificate_id = liveSignEntity.certificate_id;
                    liveSignDTO.min_security_account = liveSignEntity.min_security_account;
                    liveSignDTO.a_b_distinguish_hid = liveSignEntity.a_b_distinguish.ToString();
                    if (liveSignEntity.a_b_distinguish == 0)
                    {
                        liveSignDTO.a_b_distinguish = "A股";
                    }
                    else
                    {
                        liveSignDTO.a_b_distinguish = "B股";
                    }
                    liveSignDTO.holding_cnt = liveSignEntity.holding_cnt;
                    liveSignDTO.holding_cnt_report = liveSignEntity.holding_cnt.ToString("#,##0");
                    liveSignDTO.attend_cnt = liveSignEntity.attend_cnt.ToString();
                    liveSignDTO.attend_type = Convert.ToInt32(liveSignEntity.attend_type);
                    // The same visibility rule as in the full list: types 0 and 1 hide the
                    // control, and any other type shows it.
                    if (liveSignDTO.attend_type == 0)
                    {
                        liveSignDTO.VisibilityStatus = "Hidden";
                    }
                    else if (liveSignDTO.attend_type == 1)
                    {
                        liveSignDTO.VisibilityStatus = "Hidden";
                    }
                    else
                    {
                        liveSignDTO.VisibilityStatus = "Visible";
                    }

                    liveSignDTO.WarningFlg = true;
                    liveSignDTO.if_collection_account = Convert.ToBoolean(liveSignEntity.if_collection_account);
                    liveSignDTOList.Add(liveSignDTO);
                }
            }
            else
            {
                m_Logger.Info("现场签到 检索签到股东列表 结束");
                // An empty or null search result gives -1 and an empty list, so the grid shows no
                // rows instead of keeping the previous results.
                iRtnVal = -1;
            }
            m_Logger.Info("现场签到 检索签到股东列表 结束");
            return iRtnVal;
        }

        /// <summary>
        /// 删除行签到股东，并更新会议进度
        /// </summary>
        /// <param name="dgList">DataGrid控件</param>
        /// <param name="liveSignList">List</param>
        public void deleteSignHolderInfo(DataGrid dgList, ref ObservableCollection<MTGProgressLiveSignDTO> liveSignList)
        {
            m_Logger.Info("现场签到 删除行签到股东，并更新会议进度 开始");
            // 取得该行股东的股东姓名，证件号码，A/B区分
            string sHolder_name = (dgList.SelectedItem as MTGProgressLiveSignDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as MTGProgressLiveSignDTO).certificate_id;
            string sA_B_distinguish = (dgList.SelectedItem as MTGProgressLiveSignDTO).a_b_distinguish_hid;

            // 删除指定的股东相关的数据
            DelAttendEntityService.DelAttendEntityHolder(sHolder_name, Context.currentMeetingID, sCertificate_id, sA_B_distinguish);

            // 直接变更会议进度为网络数据导入前
            if ((int)Context.currentMeetingProcess > 225)
            {
                var processServices = new ComProcessServices();
                processServices.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, false);
                processServices.updateUIMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.LIVE_SIGN);
            }

            // All three key fields must match. Matching on name alone could remove a different
            // holder's row when two holders share a name, or the same holder's row for the other
            // share class.
            int index = liveSignList.IndexOf(liveSignList.Where(list => list.holder_name == sHolder_name && list.certificate_id == sCertificate_id
                && list.a_b_distinguish_hid == sA_B_distinguish).FirstOrDefault());
            liveSignList.RemoveAt(index);
            m_Logger.Info("现场签到 删除行签到股东，并更新会议进度 结束");
        }

        /// <summary>
        /// 更新股东列表出席方式
        /// </summary>
        /// <param name="dgList"></param>
        public void updateSignHolderAttendType(DataGrid dgList)
        {
            m_Logger.Info("现场签到 更新股东列表出席方式 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // A single-row change is wrapped in a one-item list and sent through
            // batchChangeHolderAttendTypes, so it gets the same transaction and the same cleanup
            // of proxy data as a batch change.
            List<implicationHolderEntity> implicationHolderList = new List<implicationHolderEntity>();
            implicationHolderEntity implicationHolderEntity = new implicationHolderEntity();
            implicationHolderEntity.holder_name = (dgList.SelectedItem as MTGProgressLiveSignDTO).holder_name;
            implicationHolderEntity.certificate_id = (dgList.SelectedItem as MTGProgressLiveSignDTO).certificate_id;
            // The A/B code is parsed back from the hidden string column, so it must be numeric
            // text such as "0" or "1".
            implicationHolderEntity.a_b_distinguish = Convert.ToInt32((dgList.SelectedItem as MTGProgressLiveSignDTO).a_b_distinguish_hid);
            implicationHolderEntity.meeting_id = Context.currentMeetingID;
            // attend_type is whatever the grid row holds now. batchChangeHolderAttendTypes
            // compares it with the stored value to decide whether cleanup is needed.
            implicationHolderEntity.attend_type = (dgList.SelectedItem as MTGProgressLiveSignDTO).attend_type;
            implicationHolderList.Add(implicationHolderEntity);
            batchChangeHolderAttendTypes(implicationHolderList);
            m_Logger.Info("现场签到 更新股东列表出席方式 结束");
        }

        /// <summary>
        /// 更新签到股东出席方式，并删除已投票信息
        /// </summary>
        /// <param name="dgList"></param>
        public void updateSignHolderAttendTypeAndDelVoteInfo(DataGrid dgList)
        {
            m_Logger.Info("现场签到 更新签到股东出席方式，并删除已投票信息 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            implicationHolderEntity implicationHolderEntity = new implicationHolderEntity();
            implicationHolderEntity.holder_name = (dgList.SelectedItem as MTGProgressLiveSignDTO).holder_name;
            implicationHolderEntity.certificate_id = (dgList.SelectedItem as MTGProgressLiveSignDTO).certificate_id;
            implicationHolderEntity.a_b_distinguish = Convert.ToInt32((dgList.SelectedItem as MTGProgressLiveSignDTO).a_b_distinguish_hid);
            implicationHolderEntity.meeting_id = Context.currentMeetingID;
            implicationHolderEntity.attend_type = (dgList.SelectedItem as MTGProgressLiveSignDTO).attend_type;
            // This path calls the DAO directly and does not go through
            // batchChangeHolderAttendTypes, so the folder and proxy-data deletion done there is
            // not part of this method.
            liveSignDao.updateHolderAttendTypeAndDelVoteInfo(implicationHolderEntity);
            m_Logger.Info("现场签到 更新签到股东出席方式，并删除已投票信息 结束");
        }

        /// <summary>
        /// 批量出席
        /// </summary>
        /// <param name="signHolderList"></param>
        public void batchUpdateSignHolderAttendTypeToLive(ObservableCollection<MTGProgressLiveSignDTO> signHolderList)
        {
            m_Logger.Info("现场签到 批量出席 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            List<implicationHolderEntity> implicationHolderList = new List<implicationHolderEntity>();
            implicationHolderEntity implicationHolderEntity;
            foreach (var signHolderDto in signHolderList)
            {
                // Only rows the user has ticked are sent. When none are ticked, an empty list is
                // still passed on, and the batch method begins and commits a transaction without
                // updating anything.
                if (signHolderDto.SelectedRow)
                {
                    implicationHolderEntity = new implicationHolderEntity();
                    implicationHolderEntity.holder_name = signHolderDto.holder_name;
                    implicationHolderEntity.certificate_id = signHolderDto.certificate_id;
                    implicationHolderEntity.a_b_distinguish = Convert.ToDecimal(signHolderDto.a_b_distinguish_hid);
                    implicationHolderEntity.meeting_id = Context.currentMeetingID;
                    // Each selected row's current attend_type is written as it is. The method
                    // assigns no attendance type of its own, so the caller must set the rows'
                    // attend_type before calling it.
                    implicationHolderEntity.attend_type = Convert.ToDecimal(signHolderDto.attend_type);
                    implicationHolderList.Add(implicationHolderEntity);
                }
            }
            batchChangeHolderAttendTypes(implicationHolderList);
            m_Logger.Info("现场签到 批量出席 结束");
        }

        /// <summary>
        /// Writes the given director's attend_status for the current meeting, one DTO per call; a
        /// batch caller would loop over its rows and call this method for each.
        /// </summary>
        public void batchUpdateSignDirectorsAttendTypeToLive1(MTGProgressLiveSignDTO dto)
        {
            m_Logger.Info("现场签到 董监高批量出席 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            liveSignDao.updateDirectorAttendStatus(Context.currentMeetingID, dto.directors_id, dto.attend_status); 
            m_Logger.Info("现场签到 董监高批量出席 结束");
        }

        /// <summary>
        /// 批量修改出席股东状态
        /// </summary>
        /// <param name="implicationHolderEntityList"></param>
        public void batchChangeHolderAttendTypes(List<implicationHolderEntity> implicationHolderEntityList)
        {
            m_Logger.Info("现场签到 批量修改出席股东状态 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            try
            {
                // All attendance-type changes in the list, including any mandatary deletions, run
                // inside one database transaction, so either every row is updated or, after an
                // exception, the database rolls back. The exception is then logged; callers reload
                // the list from the database, which shows the rolled-back state.
                DBService.beginTrans();
                foreach (var implicationHolderEntity in implicationHolderEntityList)
                {
                    // The stored type is read before the update. Cleanup runs only when a holder
                    // stored as type 2 is moved to any other type: stored 2 to new 0 triggers it,
                    // stored 1 to new 0 does not, and 2 to 2 does not.
                    if (liveSignDao.getHolderAttendTypeBef(implicationHolderEntity) == 2 && implicationHolderEntity.attend_type != 2)
                    {
                        // 将出席股东变更为非出席股东时 
                        string path = Path.Combine(@"C:\MIVALIN\Doc\", implicationHolderEntity.a_b_distinguish.ToString(), implicationHolderEntity.certificate_id);
                        if (Directory.Exists(path))
                        {
                            if (File.GetAttributes(path) == FileAttributes.Directory)
                            {
                                // The recursive delete removes the folder together with everything
                                // inside it.
                                Directory.Delete(path, true);
                            }
                            else
                            {
                                File.Delete(path);
                            }
                        }
                        // The files are deleted before the database rows. Deletions on disk are
                        // outside the database transaction, so rollbackTrans does not bring them
                        // back.
                        liveSignDao.deleteMandataryData(implicationHolderEntity);
                    }
                    //变更出席方式
                    liveSignDao.updateHolderAttendType(implicationHolderEntity);
                }
                // The commit comes only after every entity has been processed, so one failure
                // anywhere in the loop rolls back every database change made in it.
                DBService.commitTrans();
            }
            catch (Exception ex)
            {
                // After the rollback the exception is only logged, and the method returns
                // normally, so callers get no sign that the update failed.
                DBService.rollbackTrans();
                m_Logger.Error("现场签到 批量修改出席股东状态 异常", ex);
            }
            m_Logger.Info("现场签到 批量修改出席股东状态 结束");
        }

        /// <summary>
        /// 更新参会董监高出席状态
        /// </summary>
        /// <param name="sDirectorsId">董监高信息ID</param>
        /// <param name="iAttendStatus">出席状态</param>
        public void updateDirectorAttendStatus(string sDirectorsId,int iAttendStatus)
        {
            m_Logger.Info("现场签到 更新参会董监高出席状态 开始");
            MTGProgressLiveSignDAO liveSignAttendDao = new MTGProgressLiveSignDAO();
            // The status is written as given, with no check on its value, for the director in the
            // current meeting.
            liveSignAttendDao.updateDirectorAttendStatus(Context.currentMeetingID, sDirectorsId, iAttendStatus);
            m_Logger.Info("现场签到 更新参会董监高出席状态 结束");
        }
        /// <summary>
        /// 设置所有董监高为出席
        /// </summary>
        public void setDirectorAttendStatusToLive()
        {
            m_Logger.Info("现场签到 设置所有董监高为出席 开始");
            MTGProgressLiveSignDAO liveSignAttendDao = new MTGProgressLiveSignDAO();
            // One DAO call sets the status for all directors of the current meeting, instead of
            // updating them one row at a time.
            liveSignAttendDao.setDirectorAttendStatusToLive(Context.currentMeetingID);
            m_Logger.Info("现场签到 设置所有董监高为出席 结束");
        }

        /// <summary>
        /// 修改出席股东 出席持股，并删除投票信息
        /// </summary>
        /// <param name="dgList"></param>
        public void updateHolderAttendCntAndDelVoteInfo(DataGrid dgList)
        {
            m_Logger.Info("现场签到 更新签到股东出席持股，并删除已投票信息 开始");
            // 取得该行股东的股东姓名，证件号码，A/B区分
            string sHolder_name = (dgList.SelectedItem as MTGProgressLiveSignDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as MTGProgressLiveSignDTO).certificate_id;
            string sA_B_distinguish = (dgList.SelectedItem as MTGProgressLiveSignDTO).a_b_distinguish_hid;
            // Thousands separators are removed before the count is sent, so "1,200" is passed on
            // as "1200". The value stays a string, and the DAO receives it unparsed.
            string sAttend_cnt = ((dgList.SelectedItem as MTGProgressLiveSignDTO).attend_cnt).Replace(",","");


            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            liveSignDao.updateHolderAttendCntAndDelVoteInfo(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, sAttend_cnt);
            m_Logger.Info("现场签到 更新签到股东出席持股，并删除已投票信息 结束");
        }

        /// <summary>
        /// 修改出席股东 出席持股
        /// </summary>
        /// <param name="dgList"></param>
        public void updateHolderAttendCnt(DataGrid dgList)
        {
            m_Logger.Info("现场签到 更新签到股东出席持股 开始");
            // 取得该行股东的股东姓名，证件号码，A/B区分
            string sHolder_name = (dgList.SelectedItem as MTGProgressLiveSignDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as MTGProgressLiveSignDTO).certificate_id;
            string sA_B_distinguish = (dgList.SelectedItem as MTGProgressLiveSignDTO).a_b_distinguish_hid;
            // The comma handling matches the vote-deleting variant above; this method differs only
            // in the DAO call it makes.
            string sAttend_cnt = ((dgList.SelectedItem as MTGProgressLiveSignDTO).attend_cnt).Replace(",", "");


            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            liveSignDao.updateHolderAttendCnt(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, sAttend_cnt);
            m_Logger.Info("现场签到 更新签到股东出席持股 结束");
        }

        /// <summary>
        /// 获得集合类状态
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <returns></returns>
        public bool getCollectionStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            m_Logger.Info("现场签到 取得选择行集合类状态 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // The DAO result is reduced to a bool: 0 becomes false, and any other value, negative
            // ones included, becomes true.
            if (liveSignDao.checkCollectionStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish) == 0)
            {
                m_Logger.Info("现场签到 取得选择行集合类状态 结束");
                return false;
            }
            else
            {
                m_Logger.Info("现场签到 取得选择行集合类状态 结束");
                return true;
            }
        }

        /// <summary>
        /// 修改集合类状态 
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <param name="iIf_collection_account"></param>
        public void UpdateCollectionStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish, int iIf_collection_account)
        {
            m_Logger.Info("现场签到 变更集合类状态 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // The new collection-account flag is passed as an int together with the holder's key
            // triple for the current meeting.
            liveSignDao.updateCollectionTypeAndDeleteHolderVote(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, iIf_collection_account);
            m_Logger.Info("现场签到 变更集合类状态 结束");
        }

        /// <summary>
        /// 判断该股东的出席股数是否改变
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <param name="sAttend_cnt"></param>
        /// <returns></returns>
        public int checkAttendCntChangeStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish, string sAttend_cnt)
        {
            m_Logger.Info("现场签到 判断该股东的出席股数是否改变 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // The DAO's integer is returned unchanged; callers read its meaning from
            // getAttendCntChangeStatus.
            int iCnt = liveSignDao.getAttendCntChangeStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, sAttend_cnt);
            m_Logger.Info("现场签到 判断该股东的出席股数是否改变 结束");
            return iCnt;
        }

        /// <summary>
        /// 判断该股东的出席方式是否改变
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <param name="sAttend_type"></param>
        /// <returns></returns>
        public int checkAttendTypeChangeStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish, string sAttend_type)
        {
            m_Logger.Info("现场签到 取得股东出席方式状态 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // The attendance type is compared as a string, so callers pass the type's text form,
            // for example "2".
            int iCnt = liveSignDao.getAttendTypeChangeStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish, sAttend_type);
            m_Logger.Info("现场签到 取得股东出席方式状态 结束");
            return iCnt;
        }

        /// <summary>
        /// 取得原有出席股数
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <returns></returns>
        public decimal getBefChangeAttendCnt(string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            m_Logger.Info("现场签到 取得原有出席股数 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // Returns the stored attended share count as a decimal, which a caller can compare
            // with a newly entered count before deciding to save it.
            decimal iCnt = liveSignDao.getBefChangeAttendCnt(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish);
            m_Logger.Info("现场签到 取得原有出席股数 结束");
            return iCnt;
        }

        /// <summary>
        /// 取得出席状态
        /// </summary>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <returns></returns>
        public int getBefChangeSignStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            m_Logger.Info("现场签到 取得变更前的出席状态 开始");
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // Reads the stored sign-in status before a change, keyed by the same triple as the
            // other per-holder methods.
            int iStatus = liveSignDao.getBefChangeSignStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish);
            m_Logger.Info("现场签到 取得变更前的出席状态 结束");
            return iStatus;
        }

        /// <summary>
        /// 删除网络导入数据，并更新会议进度
        /// </summary>
        public void delNetData()
        {
            m_Logger.Info("现场签到 删除网络导入数据，并更新会议进度 开始");

            // 删除网络数据
            MTGProgressLiveSignDAO liveSignDao = new MTGProgressLiveSignDAO();
            // The network data is deleted first, and then progress is moved back under the same
            // rule, at the same threshold, as in deleteSignHolderInfo.
            liveSignDao.delNetDatas(Context.currentMeetingID);

            // 直接变更会议进度为网络数据导入前
            if ((int)Context.currentMeetingProcess > 225)
            {
                var processServices = new ComProcessServices();
                processServices.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, false);
                processServices.updateUIMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.LIVE_SIGN);
            }
            m_Logger.Info("现场签到 删除网络导入数据，并更新会议进度 结束");
        }

        /// <summary>
        /// 取得网络数据是否存在明细或者总计
        /// </summary>
        /// <returns></returns>
        public bool getNetDatasExist()
        {
            m_Logger.Info("现场签到 取得网络数据是否导入或输入 开始");
            bool isNetDetailExist = false;
            bool isNetTotalExist = false;
            MTGProgressLiveSignDAO daoFrictionConfirm = new MTGProgressLiveSignDAO();

            // Both checks always run, because each is stored before the test. The result is true
            // when either detail data or total data exists.
            isNetDetailExist = daoFrictionConfirm.isExistNetDataDetail();
            isNetTotalExist = daoFrictionConfirm.isExistNetDataTotal();
            if (isNetDetailExist || isNetTotalExist)
            {
                m_Logger.Info("现场签到 取得网络数据是否导入或输入 结束");
                return true;
            }
            else
            {
                m_Logger.Info("现场签到 取得网络数据是否导入或输入 结束");
                return false;
            }
        }

        /// <summary>
        /// 获取参会董监高列表
        /// </summary>
        /// <returns></returns>
        public List<ReportDirectorSignTableDTO> getDirectorDatas()
        {
            m_Logger.Info("现场签到 取得董监高列表 开始");
            List<ReportDirectorSignTableDTO> resultList = new List<ReportDirectorSignTableDTO>();
            MTGProgressLiveSignDAO daoSignDate = new MTGProgressLiveSignDAO();
            ReportDirectorSignTableDTO reportDTO;

            ObservableCollection<ReportDirectorSignTableEntity> resultEntityList = daoSignDate.getDirectorsList(Context.currentMeetingID);
            // A null DAO result gives null to the caller, while an empty collection gives an empty
            // list, so callers must handle both cases.
            if (resultEntityList == null)
            {
                m_Logger.Info("现场签到 取得董监高列表 结束");
                return null;
            }
            foreach (ReportDirectorSignTableEntity resultEntity in resultEntityList)
            {
                reportDTO = new ReportDirectorSignTableDTO();
                // number_id is turned into text here because the report DTO holds every column as
                // a string.
                reportDTO.number_id = resultEntity.number_id.ToString();
                reportDTO.directors_name = resultEntity.directors_name;
                reportDTO.directors_position = resultEntity.directors_position;
                reportDTO.directors_identity = resultEntity.directors_identity;
                // The non-short-circuit & is used on two bools, so both comparisons are evaluated.
                // Only when both the count and the ratio are zero are they shown as "--".
                if ((resultEntity.holding_cnt == 0) & (resultEntity.holding_cnt_ratio == 0))
                {
                    reportDTO.holding_cnt = "--";
                    reportDTO.holding_cnt_ratio = "--";
                }
                else
                {
                    reportDTO.holding_cnt = resultEntity.holding_cnt.ToString("#,##0");
                    // When either value is non-zero, both are formatted, so a count of 0 with a
                    // ratio of 0.5 shows "0" and "0.50%", and a ratio of 3.456 shows "3.46%".
                    reportDTO.holding_cnt_ratio = resultEntity.holding_cnt_ratio.ToString("#0.00") + "%";
                }
                resultList.Add(reportDTO);
            }
            m_Logger.Info("现场签到 取得董监高列表 结束");
            return resultList;
        }
    }
}
