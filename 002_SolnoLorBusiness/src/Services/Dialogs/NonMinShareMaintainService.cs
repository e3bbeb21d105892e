/*
 * Backs the non-minority shareholder dialog for the meeting in Context.currentMeetingID.
 * loadNonMinShareMaintainList turns DAO entities into display DTOs, puts "--" in place of empty
 * values, and chooses which of three row buttons is visible from if_matching. delNoMinHolderInfo
 * and setToNoMateDirector act on the grid's selected row: they persist through the DAO first, then
 * change the bound collection in place. getNetDatasExist and delNetDatas check for and remove
 * imported network vote data, and delNetDatas can move the meeting process back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 非中小股东维护认定弹窗业务类
    /// 
    /// </summary>
    public class NonMinShareMaintainService
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 读取所有非中小股东
        /// </summary>
        /// <param name="nonMinShareMaintainDTOList"></param>
        /// <param name="sSearchContents"></param>
        public void loadNonMinShareMaintainList(ref ObservableCollection<NonMinShareMaintainDTO> nonMinShareMaintainDTOList, string sSearchContents)
        {
            m_Logger.Info("设置非中小股东 取得非中小股东列表 开始");
            NonMinShareMaintainDAO dao = new NonMinShareMaintainDAO();

            // A new collection replaces the caller's; when the DAO returns null or no rows, the
            // caller gets this empty list.
            nonMinShareMaintainDTOList = new ObservableCollection<NonMinShareMaintainDTO>();
            ObservableCollection<NonMinShareMaintainEntity> nonMinShareMaintainEntityList = dao.getNonMinShareMaintainList(SolnoLor.Business.Common.Context.currentMeetingID, sSearchContents);
            if (nonMinShareMaintainEntityList != null && nonMinShareMaintainEntityList.Count > 0)
            {
                NonMinShareMaintainDTO nonMinShareMaintainDTO;
                foreach (NonMinShareMaintainEntity nonMinShareMaintain in nonMinShareMaintainEntityList)
                {
                    // 数据Entity -> Dto
                    nonMinShareMaintainDTO = new NonMinShareMaintainDTO();
                    nonMinShareMaintainDTO.directors_id = nonMinShareMaintain.directors_id;
                    nonMinShareMaintainDTO.holder_name = nonMinShareMaintain.holder_name;

                    // Null or empty text fields are shown as "--". This displayed value is what
                    // delNoMinHolderInfo later reads back as a key.
                    if (string.IsNullOrEmpty(nonMinShareMaintain.certificate_id))
                        nonMinShareMaintainDTO.certificate_id = "--";
                    else
                        nonMinShareMaintainDTO.certificate_id = nonMinShareMaintain.certificate_id;

                    if (string.IsNullOrEmpty(nonMinShareMaintain.min_security_account))
                        nonMinShareMaintainDTO.min_security_account = "--";
                    else
                        nonMinShareMaintainDTO.min_security_account = nonMinShareMaintain.min_security_account;

                    // 0 is A share, 1 is B share, and any other value is "--". The raw number is
                    // kept in a_b_distinguish_hid, so later lookups do not depend on the label.
                    if (nonMinShareMaintain.a_b_distinguish == 0)
                        nonMinShareMaintainDTO.a_b_distinguish = "A股";
                    else if (nonMinShareMaintain.a_b_distinguish == 1)
                        nonMinShareMaintainDTO.a_b_distinguish = "B股";
                    else
                        nonMinShareMaintainDTO.a_b_distinguish = "--";

                    nonMinShareMaintainDTO.a_b_distinguish_hid = nonMinShareMaintain.a_b_distinguish.ToString();

                    // A zero holding is shown as "--". Otherwise #,##0 groups thousands with the
                    // culture's separator, so 1234567 becomes 1,234,567.
                    if (nonMinShareMaintain.holding_cnt == 0)
                        nonMinShareMaintainDTO.holding_cnt = "--";
                    else
                        nonMinShareMaintainDTO.holding_cnt = nonMinShareMaintain.holding_cnt.ToString("#,##0");

                    // The ratio is hidden only when both it and the holding are zero. It is
                    // printed unscaled with two decimals and a percent sign, so 0.5 becomes 0.50%.
                    if (nonMinShareMaintain.holding_cnt_ratio == 0 && nonMinShareMaintain.holding_cnt == 0)
                        nonMinShareMaintainDTO.holding_cnt_ratio = "--";
                    else
                        nonMinShareMaintainDTO.holding_cnt_ratio = nonMinShareMaintain.holding_cnt_ratio.ToString("#0.00") + "%";

                    if (string.IsNullOrEmpty(nonMinShareMaintain.directors_position))
                        nonMinShareMaintainDTO.directors_position = "--";
                    else
                        nonMinShareMaintainDTO.directors_position = nonMinShareMaintain.directors_position;

                    if (string.IsNullOrEmpty(nonMinShareMaintain.directors_identity))
                        nonMinShareMaintainDTO.directors_identity = "--";
                    else
                        nonMinShareMaintainDTO.directors_identity = nonMinShareMaintain.directors_identity;

                    // if_matching 1 shows only noMateVisibilityStatus, 0 shows only
                    // mateVisibilityStatus, and 2 shows only delVisibilityStatus. The strings are
                    // WPF Visibility names. Any other if_matching value leaves all three unset.
                    if (nonMinShareMaintain.if_matching == 1)
                    {
                        nonMinShareMaintainDTO.noMateVisibilityStatus = "Visible";
                        nonMinShareMaintainDTO.mateVisibilityStatus = "Collapsed";
                        nonMinShareMaintainDTO.delVisibilityStatus = "Collapsed";
                    }
                    else if (nonMinShareMaintain.if_matching == 0)
                    {
                        nonMinShareMaintainDTO.noMateVisibilityStatus = "Collapsed";
                        nonMinShareMaintainDTO.mateVisibilityStatus = "Visible";
                        nonMinShareMaintainDTO.delVisibilityStatus = "Collapsed";
                    }
                    else if (nonMinShareMaintain.if_matching == 2)
                    {
                        nonMinShareMaintainDTO.noMateVisibilityStatus = "Collapsed";
                        nonMinShareMaintainDTO.mateVisibilityStatus = "Collapsed";
                        nonMinShareMaintainDTO.delVisibilityStatus = "Visible";
                    }
                    nonMinShareMaintainDTOList.Add(nonMinShareMaintainDTO);
                }
            }
            m_Logger.Info("设置非中小股东 取得非中小股东列表 结束");
        }

        /// <summary>
        /// 从非中小股东列表中移除一个股东
        /// </summary>
        /// <param name="dgList"></param>
        /// <param name="nonMinSharesList"></param>
        public void delNoMinHolderInfo(DataGrid dgList, ref ObservableCollection<NonMinShareMaintainDTO> nonMinSharesList)
        {

            m_Logger.Info("设置非中小股东 删除非中小股东（除董监高外） 开始");
            //获得主键
            String sHolderName = (dgList.SelectedItem as NonMinShareMaintainDTO).holder_name.ToString();
            // The row is keyed by holder name, certificate_id and the raw A/B code. certificate_id
            // comes from the DTO, so a holder whose certificate was empty reaches the DAO as "--".
            // SelectedItem must be a NonMinShareMaintainDTO; otherwise the as-cast yields null and
            // the property reads throw NullReferenceException.
            String sCertificateId = (dgList.SelectedItem as NonMinShareMaintainDTO).certificate_id.ToString();
            String sA_b_distinguish_hid = (dgList.SelectedItem as NonMinShareMaintainDTO).a_b_distinguish_hid;
            //持久化操作
            NonMinShareMaintainDAO dao = new NonMinShareMaintainDAO();
            // The database delete runs before the list is touched, so if the DAO throws, the row
            // stays on screen.
            dao.delNoMinHolderInfo(SolnoLor.Business.Common.Context.currentMeetingID, sHolderName, sCertificateId, sA_b_distinguish_hid);
            //界面删除
            int nIndex = nonMinSharesList.IndexOf(nonMinSharesList.Where(list => list.holder_name == sHolderName && list.certificate_id == sCertificateId && list.a_b_distinguish_hid == sA_b_distinguish_hid).FirstOrDefault());
            // The row is found again by the same three keys and the first match is removed;
            // removing through the ObservableCollection notifies bound views.
            nonMinSharesList.RemoveAt(nIndex);
            m_Logger.Info("设置非中小股东 删除非中小股东（除董监高外） 结束");
        }

        /// <summary>
        /// 取消匹配
        /// </summary>
        /// <param name="dgList"></param>
        /// <param name="nonMinSharesList"></param>
        public void setToNoMateDirector(DataGrid dgList, ref ObservableCollection<NonMinShareMaintainDTO> nonMinSharesList)
        {

            m_Logger.Info("设置非中小股东 取消匹配 开始");
            //获得主键
            String sDirectorsId = (dgList.SelectedItem as NonMinShareMaintainDTO).directors_id.ToString();
            //持久化操作
            NonMinShareMaintainDAO dao = new NonMinShareMaintainDAO();
            // The database is updated first. The first row with this directors_id is then reset in
            // place to the unmatched look that loadNonMinShareMaintainList gives if_matching 0
            // rows. Holding fields become "--", while name, position and identity stay.
            dao.setToNoMateStatus(SolnoLor.Business.Common.Context.currentMeetingID, sDirectorsId);
            //界面更新
            int nIndex = nonMinSharesList.IndexOf(nonMinSharesList.Where(list => list.directors_id == sDirectorsId).FirstOrDefault());
            nonMinSharesList[nIndex].certificate_id = "--";
            nonMinSharesList[nIndex].min_security_account = "--";
            nonMinSharesList[nIndex].holding_cnt = "--";
            nonMinSharesList[nIndex].holding_cnt_ratio ="--";
            nonMinSharesList[nIndex].if_matching = 0;
            nonMinSharesList[nIndex].noMateVisibilityStatus = "Collapsed";
            nonMinSharesList[nIndex].mateVisibilityStatus = "Visible";
            nonMinSharesList[nIndex].delVisibilityStatus = "Collapsed";
            m_Logger.Info("设置非中小股东 取消匹配 结束");
        }


        /// <summary>
        /// 取得网络数据是否已经导入或输入
        /// </summary>
        /// <returns></returns>
        public bool getNetDatasExist()
        {
            m_Logger.Info("设置非中小股东 取得网络数据是否导入或输入 开始");
            bool bExistDetail = false;
            bool bExistTotal = false;
            NonMinShareMaintainDAO dao = new NonMinShareMaintainDAO();
            // Both DAO checks run every time; network data counts as present if either the detail
            // check or the total check reports it.
            bExistDetail = dao.isExistNetDataDetail();
            bExistTotal = dao.isExistNetDataTotal();
            if (bExistDetail || bExistTotal)
            {
                m_Logger.Info("设置非中小股东 取得网络数据是否导入或输入 结束");
                return true;
            }
            m_Logger.Info("设置非中小股东 取得网络数据是否导入或输入 结束");
            return false;
        }

        /// <summary>
        /// 删除网络导入数据，并更新会议进度
        /// </summary>
        public void delNetDatas(SolnoLor.Business.Common.Constant.MEETING_PROCESS MeetingProcess)
        {
            m_Logger.Info("设置非中小股东 删除网络导入数据，并更新会议进度 开始");
            //删除网络导入数据
            NonMinShareMaintainDAO dao = new NonMinShareMaintainDAO();
            // The network data is deleted whatever the current process stage is.
            dao.delNetAllDatas(SolnoLor.Business.Common.Context.currentMeetingID);
            
            //只是在网络投票阶段以后，才做返回上一阶段处理
            if ((int)SolnoLor.Business.Common.Context.currentMeetingProcess > 225)
            {
                //更新会议进度
                SolnoLor.Business.Common.Services.ComProcessServices comProcessServices = new SolnoLor.Business.Common.Services.ComProcessServices();
                comProcessServices.updateMeetingProcess(SolnoLor.Business.Common.Context.currentMeetingID, SolnoLor.Business.Common.Constant.MEETING_PROCESS.NETWORK_VOTE, false);
                comProcessServices.updateUIMeetingProcess(SolnoLor.Business.Common.Context.currentMeetingID, MeetingProcess);
            }
            m_Logger.Info("设置非中小股东 删除网络导入数据，并更新会议进度 结束");
        }

    }
}
