/*
 * Backs a holder-selection dialog. It fills a left list of candidate holders and a right list of
 * already chosen holders from ChoiceHolderDAO, turning raw ChoiceHolderCntEntity rows into display
 * ChoiceHolderDTO objects, and it writes the differences back when the user confirms. A
 * SELECT_HOLDER_FROM flag picks which DAO queries run on load and which save routine SaveConfirm
 * calls. Rows in the two lists are matched on meeting_id, holder_name, certificate_id and
 * a_b_distinguish_hid, and a holder's left-side button is disabled while it sits in the right
 * list. loadSelectedUser fills the selected list and a backup copy, and the save routines compare
 * the two to find holders added or removed during the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Common.Services;
using Prism.Mvvm;
using static SolnoLor.Business.Common.Constant;
using log4net;
using System.Windows.Controls;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 调用股东选择画面功能服务
    /// </summary>
    public class ChoiceHolderService : BindableBase
    {
        /// <summary>
        /// Raw rows behind the left list from the most recent loadholderInfoUser call; replaced on
        /// every call and read only inside that method.
        /// </summary>
        private ObservableCollection<ChoiceHolderCntEntity> MergeHolderList;
        /// <summary>
        /// 读取左侧股东数据列表
        /// </summary>
        /// <returns>符合条件的数据条数</returns>
        public int loadholderInfoUser(ref ObservableCollection<ChoiceHolderDTO> holderInfoUser, ChoiceHolderDTO param, SELECT_HOLDER_FROM uiFromFlag, ref ObservableCollection<ChoiceHolderDTO> selectedUser)
        {
            // Builds the left candidate list for the meeting in param. It returns 0 when the DAO
            // gave rows and -1 when it gave none, whether the result was null or empty.
            // holderInfoUser is always replaced with a fresh collection, so the caller must use
            // the returned reference. An empty result still leaves a non-null list for the marking
            // pass below to iterate.
            m_Logger.Info("读取左侧股东数据列表处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();

            holderInfoUser = new ObservableCollection<ChoiceHolderDTO>();
            MergeHolderList = new ObservableCollection<ChoiceHolderCntEntity>();

            int iCntNumber = 0;

            ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();

            entity.meeting_id = param.meeting_id;

            // Not_min_holder reads candidates through the non-minority-holder query, which also
            // supplies the directorsflg used by the icon rules below; every other flag uses the
            // general merged query.
            if(uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {
                MergeHolderList = dao.LoadMergeNotMinHolderList(entity);
            }
            else
            {
                MergeHolderList = dao.LoadMergeHolderList(entity);
            }

            if (MergeHolderList != null && MergeHolderList.Count > 0)
            {
                m_Logger.Info("合并股东信息_数据库读取成功");

                // Each raw row becomes one DTO, kept in the order the DAO returned it.
                for (int i = 0; i < MergeHolderList.Count; i++)
                {
                    ChoiceHolderDTO dto = new ChoiceHolderDTO();
                    dto.meeting_id = MergeHolderList.ElementAt(i).meeting_id;
                    dto.holder_name = MergeHolderList.ElementAt(i).holder_name;
                    dto.certificate_id = MergeHolderList.ElementAt(i).certificate_id;
                    // a_b_distinguish_hid keeps the raw share-class code as text (0 becomes "0")
                    // for row matching and for decimal.Parse in the save methods. a_b_distinguish
                    // gets the label: 0 gives "A股" and any other value gives "B股".
                    dto.a_b_distinguish_hid = MergeHolderList.ElementAt(i).A_B_distinguish.ToString();
                    if (MergeHolderList.ElementAt(i).A_B_distinguish == 0)
                    {
                        dto.a_b_distinguish = "A股";
                    }
                    else
                    {
                        dto.a_b_distinguish = "B股";

                    }
                    dto.min_security_account = MergeHolderList.ElementAt(i).min_security_account;
                    dto.holding_cnt = MergeHolderList.ElementAt(i).holding_cnt;
                    // Rows with number_id 1 show "--" instead of a ratio; otherwise the ratio gets
                    // a percent sign, e.g. 3.25 becomes "3.25%".
                    if (MergeHolderList.ElementAt(i).number_id == 1)
                    {
                        dto.holding_cnt_ratio = "--";
                    }
                    else
                    {
                        dto.holding_cnt_ratio = MergeHolderList.ElementAt(i).holding_cnt_ratio.ToString() + "%";

                    }
                    dto.current_address = MergeHolderList.ElementAt(i).current_address;
                    dto.telephone = MergeHolderList.ElementAt(i).telephone;
                    dto.postal_code = MergeHolderList.ElementAt(i).postal_code;

                    // In Not_min_holder mode a row is selectable unless it has a non-empty
                    // directorsflg with number_id 0, or has number_id 1. icon_flag "1" marks
                    // number_id 1 rows in both modes.
                    if(uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
                    {
                        // 董监高（未登记或人工添加）
                        if(!string.IsNullOrEmpty(MergeHolderList.ElementAt(i).directorsflg) && MergeHolderList.ElementAt(i).number_id == 0)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "0";
                        }
                        // 机构（未登记或人工添加）
                        else if(MergeHolderList.ElementAt(i).number_id == 1)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "1";
                        }
                        // 非中小股东
                        else
                        {
                            dto.btn_isenable = true;
                            dto.icon_flag = "0";
                        }
                    }
                    else
                    {
                        // Outside Not_min_holder mode only number_id 1 rows are locked.
                        if (MergeHolderList.ElementAt(i).number_id == 1)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "1";
                        }
                        else
                        {
                            dto.btn_isenable = true;
                            dto.icon_flag = "0";
                        }
                    }

                    holderInfoUser.Add(dto);
                }
            }
            else
            {
                // -1 tells the caller the meeting has no candidates; the marking pass below still
                // runs, against the empty list.
                iCntNumber = -1;
            }

            #region 将左侧已经选择了股东追加到已选区,且使左侧选择的股东按钮变灰

            // Disables the left button of every candidate already in selectedUser, matched on all
            // four key fields. The inner loop stops at the first match, so only one left row per
            // selected holder is changed. A null or empty selectedUser leaves every button as set
            // above.
            if (selectedUser != null)
            {
                if (selectedUser.Count > 0)
                {

                    for (int i = 0; i < selectedUser.Count; i++)
                    {

                        for (int j = 0; j < holderInfoUser.Count; j++)
                        {
                            if (holderInfoUser.ElementAt(j).meeting_id == selectedUser.ElementAt(i).meeting_id &&
                                holderInfoUser.ElementAt(j).holder_name == selectedUser.ElementAt(i).holder_name &&
                                holderInfoUser.ElementAt(j).certificate_id == selectedUser.ElementAt(i).certificate_id &&
                                holderInfoUser.ElementAt(j).a_b_distinguish_hid == selectedUser.ElementAt(i).a_b_distinguish_hid)
                            {
                                holderInfoUser.ElementAt(j).btn_isenable = false;

                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            m_Logger.Info("读取左侧股东数据列表处理 结束");

            return iCntNumber;
        }
        /// <summary>
        /// Raw rows for the right list from the last loadSelectedUser call, replaced on every call.
        /// </summary>
        private ObservableCollection<ChoiceHolderCntEntity> selectedUserList;
        /// <summary>
        /// Raw rows from a second DAO call made only for Avoid_voter, Live_sign and Not_min_holder;
        /// for the other flags it stays a new empty collection. The DTO backup that the save
        /// methods compare against is built from selectedUserList, not from this list.
        /// </summary>
        private ObservableCollection<ChoiceHolderCntEntity> backupSelectedUserList;

        /// <summary>
        /// 读取右侧已选择股东数据列表
        /// </summary>
        /// <returns>符合条件的数据条数</returns>
        public int loadSelectedUser(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ref ObservableCollection<ChoiceHolderDTO> holderInfoUser, ChoiceHolderDTO param, SELECT_HOLDER_FROM uiFromFlag, ref bool empty_button, ref string choiceCnts)
        {
            // Fills the right list for the meeting and motion in param, plus backupSelectedUser
            // holding the same DTO objects. It also sets empty_button and choiceCnts and disables
            // matching left rows. It returns 0 on every path. Both ref collections are replaced
            // with new ones, so any rows added earlier through addInfo are no longer in the
            // caller's lists.
            m_Logger.Info("读取右侧已选择股东数据列表处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();

            // New collections are created before the query, so when no rows come back the caller
            // still receives empty, non-null lists.
            selectedUser = new ObservableCollection<ChoiceHolderDTO>();
            selectedUserList = new ObservableCollection<ChoiceHolderCntEntity>();

            backupSelectedUser = new ObservableCollection<ChoiceHolderDTO>();
            backupSelectedUserList = new ObservableCollection<ChoiceHolderCntEntity>();

            int iCntNumber = 0;

            ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();

            entity.meeting_id = param.meeting_id;
            // motion_id goes to the DAO query. For flags other than Avoid_voter it is also copied
            // onto each loaded DTO below.
            entity.motion_id = param.motion_id;

            // Each flag picks its own query, and Attend_holder_no and Attend_holder_finish share
            // LoadRegisterImplicationList. A flag outside these five leaves selectedUserList as
            // the empty collection created above, so the right list stays empty.
            if (uiFromFlag == SELECT_HOLDER_FROM.Avoid_voter)
            {
                selectedUserList = dao.LoadAvoidVoterList(entity);
                backupSelectedUserList = dao.LoadAvoidVoterList(entity);
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_no)
            {

                selectedUserList = dao.LoadRegisterImplicationList(entity);

            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_finish)
            {
                selectedUserList = dao.LoadRegisterImplicationList(entity);
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Live_sign)
            {

                selectedUserList = dao.LoadImplicationList(entity);
                backupSelectedUserList = dao.LoadImplicationList(entity);
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {

                selectedUserList = dao.LoadNotMinHolderList(entity);
                backupSelectedUserList = dao.LoadNotMinHolderList(entity);

            }

            // A null DAO result is treated like an empty one: no rows are copied and both DTO
            // lists stay empty.
            if (selectedUserList != null && selectedUserList.Count > 0)
            {
                for (int i = 0; i < selectedUserList.Count; i++)
                {
                    ChoiceHolderDTO dto = new ChoiceHolderDTO();

                    dto.meeting_id = selectedUserList.ElementAt(i).meeting_id;
                    // Avoid_voter rows keep the motion stored with the row, which
                    // SaveConfirmAvoidVoter later uses to pick the motions to delete from; other
                    // modes stamp the dialog's motion from param.
                    if (uiFromFlag == SELECT_HOLDER_FROM.Avoid_voter)
                    {
                        dto.motion_id = selectedUserList.ElementAt(i).motion_id;

                    }
                    else
                    {
                        dto.motion_id = param.motion_id;
                    }
                    dto.a_b_distinguish_hid = selectedUserList.ElementAt(i).a_b_distinguish.ToString();
                    if (selectedUserList.ElementAt(i).a_b_distinguish == 0)
                    {
                        dto.a_b_distinguish = "A股";
                    }
                    else
                    {
                        dto.a_b_distinguish = "B股";

                    }
                    dto.holder_name = selectedUserList.ElementAt(i).holder_name;
                    dto.certificate_id = selectedUserList.ElementAt(i).certificate_id;
                    dto.min_security_account = selectedUserList.ElementAt(i).min_security_account;
                    dto.holding_cnt = selectedUserList.ElementAt(i).holding_cnt;
                    // Unlike the left list, there is no "--" case here. Every ratio is rendered
                    // with a percent sign, which the save methods strip again before double.Parse.
                    dto.holding_cnt_ratio = selectedUserList.ElementAt(i).holding_cnt_ratio.ToString() + "%";
                    dto.attend_cnt = selectedUserList.ElementAt(i).attend_cnt.ToString();
                    dto.sign = selectedUserList.ElementAt(i).sign.ToString();
                    dto.pre_registration = selectedUserList.ElementAt(i).pre_registration.ToString();
                    dto.attend_type = selectedUserList.ElementAt(i).attend_type.ToString();
                    dto.vote_id = selectedUserList.ElementAt(i).vote_id;
                    dto.current_address = selectedUserList.ElementAt(i).current_address;
                    dto.telephone = selectedUserList.ElementAt(i).telephone;
                    dto.postal_code = selectedUserList.ElementAt(i).postal_code;

                    // The same DTO object goes into both lists. Contains therefore finds a holder
                    // that was present at load in backupSelectedUser, and the save routines skip
                    // it as unchanged.
                    selectedUser.Add(dto);
                    backupSelectedUser.Add(dto);
                }
            }

            // selectedUser was just created and is never null here. Its count decides the
            // clear-button state and the counter text, e.g. three rows give empty_button true and
            // "3".
            if (selectedUser != null && selectedUser.Count > 0)
            {
                empty_button = true;
                choiceCnts = selectedUser.Count().ToString();

                // holderInfoUser must already hold a collection, such as the one from
                // loadholderInfoUser, whenever selected rows exist, because its Count is read in
                // the inner loop. Matching left rows are locked the same way as in the left
                // loader.
                for (int i = 0; i < selectedUser.Count; i++)
                {

                    for (int j = 0; j < holderInfoUser.Count; j++)
                    {
                        if (holderInfoUser.ElementAt(j).meeting_id == selectedUser.ElementAt(i).meeting_id &&
                            holderInfoUser.ElementAt(j).holder_name == selectedUser.ElementAt(i).holder_name &&
                            holderInfoUser.ElementAt(j).certificate_id == selectedUser.ElementAt(i).certificate_id &&
                            holderInfoUser.ElementAt(j).a_b_distinguish_hid == selectedUser.ElementAt(i).a_b_distinguish_hid)
                        {
                            holderInfoUser.ElementAt(j).btn_isenable = false;

                            break;
                        }
                    }
                }
            }
            else
            {
                empty_button = false;
                choiceCnts = "0";
            }

            m_Logger.Info("读取右侧已选择股东数据列表处理 结束");

            return iCntNumber;
        }

        /// <summary>
        /// 搜索处理
        /// </summary>
        /// <returns>符合条件的数据条数</returns>
        public int searchChoiceHolderList(ref ObservableCollection<ChoiceHolderDTO> holderInfoUser, ref ObservableCollection<ChoiceHolderDTO> selectedUser, string sSearchContents, ChoiceHolderDTO param, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Rebuilds the left list from a text search. It uses the Not_min_holder query or the
            // general one, as loadholderInfoUser does, and returns 0 for hits or -1 when nothing
            // matched. sSearchContents is passed to the DAO unchanged.
            m_Logger.Info("搜索处理 开始");

            int iCntNumber = 0;

            ChoiceHolderDAO HolderDAO = new ChoiceHolderDAO();

            holderInfoUser = new ObservableCollection<ChoiceHolderDTO>();
            ObservableCollection<ChoiceHolderCntEntity> serchList;

            // dto is reassigned inside the loop, so each result row gets its own object.
            ChoiceHolderDTO dto = new ChoiceHolderDTO();
            ChoiceHolderCntEntity searchParam = new ChoiceHolderCntEntity();

            searchParam.meeting_id = param.meeting_id;

            if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {

                serchList = HolderDAO.getNotMinChoiceListBySearch(searchParam, sSearchContents);

            }
            else
            {
                serchList = HolderDAO.getChoiceListBySearch(searchParam, sSearchContents);
            }
            if (serchList != null && serchList.Count > 0)
            {

                foreach (ChoiceHolderCntEntity item in serchList)
                {
                    dto = new ChoiceHolderDTO();
                    dto.meeting_id = item.meeting_id;
                    dto.holder_name = item.holder_name;
                    dto.certificate_id = item.certificate_id;
                    dto.min_security_account = item.min_security_account;
                    dto.a_b_distinguish_hid = item.A_B_distinguish.ToString();
                    if (item.A_B_distinguish == 0)
                    {
                        dto.a_b_distinguish = "A股";
                    }
                    else
                    {
                        dto.a_b_distinguish = "B股";

                    }
                    dto.holding_cnt = item.holding_cnt;
                    if (item.number_id == 1)
                    {
                        dto.holding_cnt_ratio = "--";
                    }
                    else
                    {
                        dto.holding_cnt_ratio = item.holding_cnt_ratio.ToString() + "%";

                    }
                    // Search rows also carry attendance count, sign, pre-registration, attend type
                    // and vote id, which the plain left load leaves unset.
                    dto.attend_cnt = item.attend_cnt.ToString();
                    dto.sign = item.sign.ToString();
                    dto.pre_registration = item.pre_registration.ToString();
                    dto.attend_type = item.attend_type.ToString();
                    dto.vote_id = item.vote_id;
                    dto.current_address = item.current_address;
                    dto.telephone = item.telephone;
                    dto.postal_code = item.postal_code;

                    // Same locking and icon rules as in loadholderInfoUser, so a search shows rows
                    // in the same state as a full load.
                    if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
                    {
                        // 董监高（未登记或人工添加）
                        if (!string.IsNullOrEmpty(item.directorsflg) && item.number_id == 0)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "0";
                        }
                        // 机构（未登记或人工添加）
                        else if (item.number_id == 1)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "1";
                        }
                        // 非中小股东
                        else
                        {
                            dto.btn_isenable = true;
                            dto.icon_flag = "0";
                        }
                    }
                    else
                    {
                        if (item.number_id == 1)
                        {
                            dto.btn_isenable = false;
                            dto.icon_flag = "1";
                        }
                        else
                        {
                            dto.btn_isenable = true;
                            dto.icon_flag = "0";
                        }
                    }

                    holderInfoUser.Add(dto);
                }
            }
            else
            {
                iCntNumber = -1;
            }

            #region 将左侧已经选择了股东追加到已选区,且使左侧选择的股东按钮变灰

            // Locks candidates already chosen on the right again. The search produced fresh DTOs
            // whose buttons were set only by the rules above.
            if (selectedUser != null)
            {
                if (selectedUser.Count > 0)
                {

                    for (int i = 0; i < selectedUser.Count; i++)
                    {

                        for (int j = 0; j < holderInfoUser.Count; j++)
                        {
                            if (holderInfoUser.ElementAt(j).meeting_id == selectedUser.ElementAt(i).meeting_id &&
                                holderInfoUser.ElementAt(j).holder_name == selectedUser.ElementAt(i).holder_name &&
                                holderInfoUser.ElementAt(j).certificate_id == selectedUser.ElementAt(i).certificate_id &&
                                holderInfoUser.ElementAt(j).a_b_distinguish_hid == selectedUser.ElementAt(i).a_b_distinguish_hid)
                            {
                                holderInfoUser.ElementAt(j).btn_isenable = false;

                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            m_Logger.Info("搜索处理 结束");

            return iCntNumber;

        }

        /// <summary>
        /// 添加处理
        /// </summary>
        public void addInfo(DataGrid dgList, ref ObservableCollection<ChoiceHolderDTO> holderInfoUser, ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref string choiceCnts, SELECT_HOLDER_FROM uiFromFlag, ChoiceHolderDTO param)
        {
            // Moves the row selected in dgList to the top of the right list and locks its left
            // button; nothing happens when no row is selected. The row is found in holderInfoUser
            // by the four key fields. The grid's own DTO object is inserted into selectedUser, so
            // both lists share it. choiceCnts is refreshed, but empty_button is not changed here.
            ChoiceHolderDAO dao = new ChoiceHolderDAO();
            ObservableCollection<ChoiceHolderDTO> selectAddList = new ObservableCollection<ChoiceHolderDTO>();
            ChoiceHolderCntEntity entitySearch = new ChoiceHolderCntEntity();

            entitySearch.meeting_id = param.meeting_id;

            // Checked before any key is read, since the reads below dereference the selected row.
            if (dgList.SelectedItem == null)
            {
                return;
            }

            // SelectedItem is cast with as, so the grid has to be bound to ChoiceHolderDTO rows
            // for these reads to succeed.
            string sHolder_name = (dgList.SelectedItem as ChoiceHolderDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as ChoiceHolderDTO).certificate_id;
            string sMeetingId = (dgList.SelectedItem as ChoiceHolderDTO).meeting_id;
            string sABDistinguishHid = (dgList.SelectedItem as ChoiceHolderDTO).a_b_distinguish_hid;

            m_Logger.Info("添加处理 开始");

            // 把左侧grid里读取的股東资讯按钮状态变灰,不能选择
            int index = holderInfoUser.IndexOf(holderInfoUser.Where(i => i.meeting_id == sMeetingId && i.holder_name == sHolder_name && i.certificate_id == sCertificate_id && i.a_b_distinguish_hid == sABDistinguishHid).FirstOrDefault());
            // The selected row must exist in holderInfoUser: IndexOf returns -1 when no element
            // matches, and ElementAt needs an index in range.
            holderInfoUser.ElementAt(index).btn_isenable = false;

            // Inserting at index 0 keeps the newest choice on top, e.g. adding C to [A, B] gives
            // [C, A, B].
            selectedUser.Insert(0, dgList.SelectedItem as ChoiceHolderDTO);

            // The counter is the full right-list count as text, e.g. "4" after a fourth holder is
            // added.
            choiceCnts = selectedUser.Count().ToString();

            m_Logger.Info("添加处理 结束");
        }

        /// <summary>
        /// 删除处理
        /// </summary>
        public void deleteInfo(DataGrid dgList, ref ObservableCollection<ChoiceHolderDTO> holderInfoUser, ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref string choiceCnts, ref bool empty_button, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Removes the row selected in dgList from the right list and re-enables its left
            // button. With no selection it returns after writing only the start log line.
            m_Logger.Info("删除处理 开始");

            if (dgList.SelectedItem == null)
            {
                return;
            }

            string sHolder_name = (dgList.SelectedItem as ChoiceHolderDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as ChoiceHolderDTO).certificate_id;
            string sMeetingId = (dgList.SelectedItem as ChoiceHolderDTO).meeting_id;
            string sABDistinguishHid = (dgList.SelectedItem as ChoiceHolderDTO).a_b_distinguish_hid;

            // 把右侧grid里对应的股東删除
            int intSelectedUserIndex = selectedUser.IndexOf(selectedUser.Where(i => i.meeting_id == sMeetingId && i.holder_name == sHolder_name && i.certificate_id == sCertificate_id && i.a_b_distinguish_hid == sABDistinguishHid).FirstOrDefault());

            // The index is -1 when no right row has the four key values, so only a found row is
            // removed. empty_button then follows the remaining count: true while at least one row
            // is left.
            if (intSelectedUserIndex > 0 || intSelectedUserIndex == 0)
            {
                selectedUser.RemoveAt(intSelectedUserIndex);
                // Raises a change notification named "selectedUser" through BindableBase. As an
                // ObservableCollection, the collection also reports the removal itself.
                RaisePropertyChanged(nameof(selectedUser));
                if (selectedUser.Count() == 0)
                {
                    empty_button = false;
                }
                else
                {
                    empty_button = true;
                }
            }

            // 把左侧grid里对应的股東资讯按钮状态变黑,能选择
            int index = holderInfoUser.IndexOf(holderInfoUser.Where(i => i.meeting_id == sMeetingId && i.holder_name == sHolder_name && i.certificate_id == sCertificate_id && i.a_b_distinguish_hid == sABDistinguishHid).FirstOrDefault());
            // The left row may be missing, e.g. after a search that did not return this holder.
            // The -1 case is therefore skipped instead of being indexed.
            if (index != -1)
            {
                holderInfoUser.ElementAt(index).btn_isenable = true;
            }

            // The counter is recomputed from the right list, e.g. "2" after removing one of three
            // rows.
            choiceCnts = selectedUser.Count().ToString();

            m_Logger.Info("删除处理 结束");
        }

        /// <summary>
        /// 清空处理
        /// </summary>
        public void EmptyRemove(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref string choiceCnts)
        {
            // Clears selectedUser in place, so views bound to that instance empty at once, and
            // resets the counter to "0". It leaves the left buttons and empty_button as they are.
            m_Logger.Info("清空处理 开始");

            selectedUser.Clear();
            choiceCnts = "0";

            m_Logger.Info("清空处理 结束");
        }
        
        /// <summary>
        /// 确定操作区分处理
        /// </summary>
        public void SaveConfirm(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Routes the confirm action to the save routine for uiFromFlag. Both attendance flags
            // share SaveConfirmAttendHolderFinish, and any other flag writes nothing. Each routine
            // compares selectedUser with the backup taken at load to decide what to write.
            m_Logger.Info("确定操作区分处理 开始");

            if (uiFromFlag == SELECT_HOLDER_FROM.Avoid_voter)
            {
                SaveConfirmAvoidVoter(ref selectedUser, ref backupSelectedUser, dto, uiFromFlag);

            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_no)
            {
                SaveConfirmAttendHolderFinish(ref selectedUser, ref backupSelectedUser, dto, uiFromFlag);

            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_finish)
            {
                SaveConfirmAttendHolderFinish(ref selectedUser, ref backupSelectedUser, dto, uiFromFlag);
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Live_sign)
            {
                SaveConfirmLiveSign(ref selectedUser, ref backupSelectedUser, dto, uiFromFlag);
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {
                SaveConfirmNotMinHolder(ref selectedUser, ref backupSelectedUser, dto, uiFromFlag);
            }

            m_Logger.Info("确定操作区分处理 结束");
        }

        /// <summary>
        /// 确定操作区分-现场签到 处理
        /// </summary>
        public void SaveConfirmLiveSign(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Inserts a live-sign record for each holder in selectedUser that was not in the
            // backup; holders removed during the dialog are not deleted by this routine. Each new
            // record is pre-registered, signed and given attend type 1, and attend_cnt is set to
            // the full holding.
            m_Logger.Info("确定操作区分-现场签到 处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();

            // With a null or empty selectedUser nothing is written.
            if (selectedUser != null)
            {
                if (selectedUser.Count > 0)
                {
                    string VoteID = "";
                    // Names from getCollectionAccount are matched below as substrings of each
                    // holder name.
                    List<string> holderlist = MessageInfo.getCollectionAccount();

                    foreach (ChoiceHolderDTO item in selectedUser)
                    {
                        // Only rows added since load are inserted; rows found in the backup came
                        // from the database at load.
                        if (!backupSelectedUser.Contains(item))
                        {
                            if (item != null)
                            {
                                ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                                entity.holder_name = item.holder_name;
                                // The loop ends at the first non-empty entry contained in
                                // holder_name, with if_collection_account 1. Each miss sets 0, so
                                // the final value is 1 on any match and 0 otherwise. With an empty
                                // list the field is not assigned here.
                                for (int k = 0; k < holderlist.Count; k++)
                                {
                                    if (holderlist[k] != null && holderlist[k] != "" && item.holder_name.Contains(holderlist[k]))
                                    {
                                        entity.if_collection_account = 1;
                                        break;
                                    }
                                    else
                                    {
                                        entity.if_collection_account = 0;
                                        continue;
                                    }
                                }
                                entity.certificate_id = item.certificate_id;
                                // a_b_distinguish_hid holds the share-class code as text from
                                // load, so it parses back to the number, e.g. "1" to 1.
                                entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                                entity.meeting_id = item.meeting_id;
                                entity.min_security_account = item.min_security_account;
                                entity.holding_cnt = item.holding_cnt;
                                // Strips the percent sign added on load, e.g. "3.25%" becomes
                                // 3.25.
                                entity.holding_cnt_ratio = double.Parse(item.holding_cnt_ratio.Replace("%", ""));
                                entity.attend_cnt = item.holding_cnt;

                                entity.pre_registration = 1;
                                entity.sign = 1;
                                entity.attend_type = 1;

                                // The current vote id for the meeting and share class is fetched
                                // again for each holder, after the previous holder's insert. With
                                // none, numbering starts at A0001 or B0001. Otherwise the digits
                                // after the first character are incremented and padded to four
                                // places, e.g. "A0041" gives 41 + 1 = 42 and "A0042". The letter
                                // comes from the row's share class, not from the fetched id.
                                VoteID = dao.getVoteId(Context.currentMeetingID, decimal.Parse(item.a_b_distinguish_hid));
                                if(string.IsNullOrEmpty(VoteID))
                                {
                                    if(entity.a_b_distinguish == 0)
                                    {
                                        entity.vote_id = "A0001";
                                    }
                                    else
                                    {
                                        entity.vote_id = "B0001";
                                    }
                                }
                                else
                                {
                                    if (entity.a_b_distinguish == 0)
                                    {
                                        entity.vote_id = "A" + (Convert.ToDecimal(VoteID.Substring(1)) + 1).ToString("0000");
                                    }
                                    else
                                    {
                                        entity.vote_id = "B" + (Convert.ToDecimal(VoteID.Substring(1)) + 1).ToString("0000");
                                    }
                                }

                                entity.current_address = item.current_address;
                                entity.telephone = item.telephone;
                                entity.postal_code = item.postal_code;


                                dao.InsertLiveSign(entity);
                                m_Logger.Info("新添加现场签到干系股东表插入成功");
                            }
                        }
                    }
                }
            }

            m_Logger.Info("确定操作区分-现场签到 处理 结束");

        }

        /// <summary>
        /// 确定操作区分-出席股东（添加完） 处理
        /// </summary>
        public void SaveConfirmAttendHolderFinish(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Same flow as SaveConfirmLiveSign with the same InsertLiveSign call. Records differ
            // only in sign 0 and attend_type 0; pre_registration is still 1 and attend_cnt is
            // still the full holding. This routine serves both Attend_holder_no and
            // Attend_holder_finish.
            m_Logger.Info("确定操作区分-出席股东（添加完） 处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();
            List<ChoiceHolderCntEntity> mergeList = new List<ChoiceHolderCntEntity>();

            if (selectedUser != null)
            {
                if (selectedUser.Count > 0)
                {
                    List<string> holderlist = MessageInfo.getCollectionAccount();

                    string VoteID = "";

                    foreach (ChoiceHolderDTO item in selectedUser)
                    {
                        if (!backupSelectedUser.Contains(item))
                        {
                            if (item != null)
                            {
                                ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                                entity.holder_name = item.holder_name;
                                for (int k = 0; k < holderlist.Count; k++)
                                {
                                    // Same collection-account substring check as in
                                    // SaveConfirmLiveSign: 1 on the first contained non-empty
                                    // name, otherwise 0.
                                    if (holderlist[k] != null && holderlist[k] != "" && item.holder_name.Contains(holderlist[k]))
                                    {
                                        entity.if_collection_account = 1;
                                        break;
                                    }
                                    else
                                    {
                                        entity.if_collection_account = 0;
                                        continue;
                                    }
                                }

                                entity.certificate_id = item.certificate_id;
                                entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                                entity.meeting_id = item.meeting_id;
                                entity.min_security_account = item.min_security_account;
                                entity.holding_cnt = item.holding_cnt;
                                entity.holding_cnt_ratio = double.Parse(item.holding_cnt_ratio.Replace("%", ""));
                                entity.attend_cnt = item.holding_cnt;

                                entity.pre_registration = 1;
                                entity.sign = 0;
                                entity.attend_type = 0;

                                // Vote id numbering works as in SaveConfirmLiveSign, e.g. a
                                // fetched "B0009" yields "B0010", and an empty result yields
                                // "A0001" or "B0001".
                                VoteID = dao.getVoteId(Context.currentMeetingID, decimal.Parse(item.a_b_distinguish_hid));
                                if (string.IsNullOrEmpty(VoteID))
                                {
                                    if (entity.a_b_distinguish == 0)
                                    {
                                        entity.vote_id = "A0001";
                                    }
                                    else
                                    {
                                        entity.vote_id = "B0001";
                                    }
                                }
                                else
                                {
                                    if (entity.a_b_distinguish == 0)
                                    {
                                        entity.vote_id = "A" + (Convert.ToDecimal(VoteID.Substring(1)) + 1).ToString("0000");
                                    }
                                    else
                                    {
                                        entity.vote_id = "B" + (Convert.ToDecimal(VoteID.Substring(1)) + 1).ToString("0000");
                                    }
                                }

                                entity.current_address = item.current_address;
                                entity.telephone = item.telephone;
                                entity.postal_code = item.postal_code;

                                dao.InsertLiveSign(entity);

                                m_Logger.Info("新添加出席股东干系股东表插入成功");
                            }
                        }
                    }
                }
            }

            m_Logger.Info("确定操作区分-出席登记（登记完） 处理 结束");

        }

        /// <summary>
        /// 确定操作区分-回避表决人 处理
        /// </summary>
        public void SaveConfirmAvoidVoter(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Writes avoidance changes in three passes over the difference between selectedUser
            // and the backup. It first deletes holders dropped during the dialog, then clears vote
            // details of newly added holders, then inserts the new holders. Each write is repeated
            // for every motion node from getJuniorsIncludeSelf, so one holder produces as many
            // rows as that node list has entries.
            m_Logger.Info("确定操作区分-回避表决人 处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();
            #region 先删除

            // Removed holders are looked up by their own stored motion_id, set in
            // loadSelectedUser, so each is deleted under the motions it was saved with.
            foreach (ChoiceHolderDTO item in backupSelectedUser)
            {
                if (!selectedUser.Contains(item))
                {
                    if (item != null)
                    {
                        // findNodeById runs against the motion tree held in
                        // Context.rootNodeMotion.
                        List<MotionTreeNode> motions = Context.rootNodeMotion.findNodeById(item.motion_id).getJuniorsIncludeSelf();

                        foreach (MotionTreeNode motion in motions)
                        {
                            ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                            entity.meeting_id = item.meeting_id;
                            entity.holder_name = item.holder_name;
                            entity.certificate_id = item.certificate_id;
                            entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                            entity.motion_id = motion.motionID;

                            dao.DeleteAvoidVoter(entity);

                        }

                        m_Logger.Info("数据库回避表决人成功");
                    }
                }
            }
            #endregion

            #region 先清空相应股东投票明细
            // Vote details of new holders are deleted before their avoidance rows are inserted.
            // This pass and the next use dto.motion_id, the dialog's motion, to build the node
            // list.
            foreach (ChoiceHolderDTO item in selectedUser)
            {
                if (!backupSelectedUser.Contains(item))
                {
                    if (item != null)
                    {
                        List<MotionTreeNode> motions = Context.rootNodeMotion.findNodeById(dto.motion_id).getJuniorsIncludeSelf();

                        foreach (MotionTreeNode motion in motions)
                        {
                            holderVoteDetailEntity entity = new holderVoteDetailEntity();
                            entity.holder_name = item.holder_name;
                            entity.meeting_id = item.meeting_id;
                            entity.certificate_id = item.certificate_id;
                            entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                            entity.motion_id = motion.motionID;
                            dao.DeleteHolderDetail(entity);
                        }

                        m_Logger.Info("数据库股东投票明细删除成功");
                    }
                }
            }
            #endregion

            #region 再添加
            // Inserts one avoidance row per new holder and motion node, copying holding and
            // contact fields; the ratio text loses its percent sign before parsing.
            foreach (ChoiceHolderDTO item in selectedUser)
            {
                if (!backupSelectedUser.Contains(item))
                {
                    if (item != null)
                    {
                        List<MotionTreeNode> motions = Context.rootNodeMotion.findNodeById(dto.motion_id).getJuniorsIncludeSelf();
                        foreach (MotionTreeNode motion in motions)
                        {
                            ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                            entity.meeting_id = item.meeting_id;
                            entity.holder_name = item.holder_name;
                            entity.certificate_id = item.certificate_id;
                            entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                            entity.motion_id = motion.motionID;

                            entity.min_security_account = item.min_security_account;
                            entity.holding_cnt = item.holding_cnt;
                            entity.holding_cnt_ratio = double.Parse(item.holding_cnt_ratio.Replace("%", ""));

                            entity.current_address = item.current_address;
                            entity.telephone = item.telephone;
                            entity.postal_code = item.postal_code;

                            dao.InsertAvoidVoter(entity);
                        }

                        m_Logger.Info("新添加回避表决人插入成功");

                    }
                }
            }
            #endregion
            m_Logger.Info("确定操作区分-回避表决人 处理 结束");
        }

        /// <summary>
        /// 确定操作区分-非中小股 处理
        /// </summary>
        public void SaveConfirmNotMinHolder(ref ObservableCollection<ChoiceHolderDTO> selectedUser, ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser, ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            // Applies the same add/remove difference to the non-minority-holder table, without
            // motions. Holders only in the backup are deleted first, holders only in selectedUser
            // are inserted, and holders in both are left untouched. Records are keyed on meeting,
            // holder name, certificate and share-class code.
            m_Logger.Info("确定操作区分-非中小股 处理 开始");

            ChoiceHolderDAO dao = new ChoiceHolderDAO();
            #region 先删除

            foreach (ChoiceHolderDTO item in backupSelectedUser)
            {
                // Contains decides membership, so a holder present in both lists is neither
                // deleted nor inserted again.
                if (!selectedUser.Contains(item))
                {
                    if (item != null)
                    {
                        ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                        entity.meeting_id = item.meeting_id;
                        entity.holder_name = item.holder_name;
                        entity.certificate_id = item.certificate_id;
                        entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                        dao.DeleteNotMinHolder(entity);
                        m_Logger.Info("数据库删除非中小股表成功");
                    }
                }
            }
            #endregion

            #region 再添加
            foreach (ChoiceHolderDTO item in selectedUser)
            {
                if (!backupSelectedUser.Contains(item))
                {
                    if (item != null)
                    {
                        ChoiceHolderCntEntity entity = new ChoiceHolderCntEntity();
                        entity.meeting_id = item.meeting_id;
                        entity.holder_name = item.holder_name;
                        entity.certificate_id = item.certificate_id;
                        entity.a_b_distinguish = decimal.Parse(item.a_b_distinguish_hid);
                        dao.InsertNotMinHolder(entity);
                        m_Logger.Info("新添加非中小股表插入成功");

                    }
                }
            }
            #endregion
            m_Logger.Info("确定操作区分-回避表决人 处理 结束");
        }

        /// <summary>
        /// Maps the DAO's unbound directors for the meeting to DTOs with is_directors false. A null
        /// DAO result gives an empty collection rather than null.
        /// </summary>
        public ObservableCollection<BindingDirectorsDTO> getNotBindingDirectorsInfoList(string meetingId)
        {
            ObservableCollection<BindingDirectorsDTO> infos = new ObservableCollection<BindingDirectorsDTO>();
            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            ObservableCollection<directorsInfoEntity> list = dao.getNotBindingDirectorsInfoList(meetingId);

            if (list != null)
            {
                foreach (directorsInfoEntity temp in list)
                {
                    BindingDirectorsDTO dto = new BindingDirectorsDTO();
                    dto.directors_id = temp.directors_id;
                    dto.directors_name = temp.directors_name;
                    dto.directors_position = temp.directors_position;
                    dto.is_directors = false;

                    infos.Add(dto);
                }
            }
            return infos;

        }

        /// <summary>
        /// 该股东是否已经绑定了董监高
        /// </summary>
        public bool hasBindingDirectors(string meetingId, string certificate_id, string holder_name)
        {
            // Returns true when the DAO counts at least one binding for this meeting, certificate
            // and holder name, and false for a count of zero.
            BindingDirectorsDAO dao = new BindingDirectorsDAO();
            long count = dao.getBindingDirectorsCount(meetingId, certificate_id, holder_name);
            if (count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 删除股东网络投票数据
        /// </summary>
        /// <param name="MeetingProcess">当前会议进度</param>
        public void delNetDatas(MEETING_PROCESS MeetingProcess)
        {
            // Deletes all network-vote data of the current meeting. When the meeting has already
            // moved past NETWORK_VOTE, it also sets the stored process back to NETWORK_VOTE and
            // refreshes the UI with the MeetingProcess passed in. At or below NETWORK_VOTE only
            // the deletion happens.
            m_Logger.Info("添加股东 删除网络导入数据，并更新会议进度 开始");
            ChoiceHolderDAO dao = new ChoiceHolderDAO();
            dao.delNetAllDatas(Context.currentMeetingID);
            // 更新会议进度
            // 大于“226：导入网络投票”时会议进度应修改为“225：网络投票结果确认”以下
            if (Context.currentMeetingProcess > MEETING_PROCESS.NETWORK_VOTE)
            {
                ComProcessServices service = new ComProcessServices();
                // 更新数据库表meeting_management的会议进度
                service.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, false);
                // 更新UI的会议进度
                service.updateUIMeetingProcess(Context.currentMeetingID, MeetingProcess);
            }
            m_Logger.Info("添加股东 删除网络导入数据，并更新会议进度 结束");
        }

        /// <summary>
        /// 取得股东网络数据是否导入或输入
        /// </summary>
        /// <returns>true：存在</returns>
        public bool getNetDatasExist()
        {
            // Both DAO checks always run. The result is true when either detail or total network
            // data exists, and false only when both are absent.
            m_Logger.Info("添加股东 取得网络数据是否导入或输入 开始");
            bool isExistNetDataDetail = false;
            bool isExistNetDataTotal = false;
            ChoiceHolderDAO dao = new ChoiceHolderDAO();

            // 从数据库取得网络投票数据存在否判断
            isExistNetDataDetail = dao.isExistNetDataDetail();
            isExistNetDataTotal = dao.isExistNetDataTotal();

            if (isExistNetDataDetail || isExistNetDataTotal)
            {
                m_Logger.Info("添加股东 取得网络数据是否导入或输入 结束");
                return true;
            }
            m_Logger.Info("添加股东 取得网络数据是否导入或输入 结束");
            return false;
        }

        /// <summary>
        /// Used by every method for its start and end log lines; the logger is named after
        /// BusinessModule.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
    }
}
