/*
 * Prepares and saves matches between company directors, supervisors and senior managers and the
 * shareholder holdings of a meeting. Two lookup methods read suspected holdings and unbound
 * director records from BindingDirectorsDAO. They pair them by exact equality of holder name and
 * director name, and return one DTO per holder with its candidate directors nested in
 * DirectorsInfoList. The save method turns the chosen DTOs into entities and writes them inside a
 * DBService transaction. The last two methods check whether network data exists, and delete it for
 * the meeting held in Context before conditionally updating meeting progress.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VOCore.Services;
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 董监高持股匹配的业务逻辑处理
    /// </summary>
    public class BindingDirectorsService
    {
        /// <summary>
        /// Public and shared by all methods; the logger is named after BusinessModule, so entries
        /// go under that type's category rather than this class.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 保存绑定董监高信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="directorsInfoDTOList">董监高信息</param>
        /// <param name="user">操作人</param>
        public void saveBindingDirectorsInfo(String meetingId, String user, ObservableCollection<BindingDirectorsDTO> directorsInfoDTOList)
        {
            m_Logger.Info("保存绑定的董监高信息处理 开始");
            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            // Entities are built before the transaction starts, so a null list throws
            // NullReferenceException in this loop with no transaction opened. Only name, ID and
            // certificate ID come from each DTO; meeting ID and user come from the arguments.
            ObservableCollection<directorsInfoEntity> entityList = new ObservableCollection<directorsInfoEntity>();
            foreach (var item in directorsInfoDTOList)
            {
                directorsInfoEntity entity = new directorsInfoEntity();
                entity.meeting_id = meetingId;
                entity.directors_name = item.directors_name;
                entity.directors_id = item.directors_id;
                entity.certificate_id = item.certificate_id;
                entity.update_user = user;
                entityList.Add(entity);
            }

            // The DAO write and the commit run inside the try, so an exception from either one
            // rolls the transaction back.
            DBService.beginTrans();
            m_Logger.Info("保存绑定的董监高信息_开始事务处理");
            try
            {
                dao.saveBindingDirectorsInfo(entityList);

                m_Logger.Info("保存绑定的董监高信息完成");
                DBService.commitTrans();
            }
            catch (Exception ex)
            {
                DBService.rollbackTrans();
                m_Logger.Error("错误详情：" + ex);
                // The rethrown exception carries only the message, so the full stack trace is
                // available only in the error log entry written just above.
                throw new Exception(ex.Message);
            }
            m_Logger.Info("保存绑定的董监高信息处理 结束");
        }

        /// <summary>
        /// 取得所有未绑定的董监高信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>所有未绑定的董监高信息</returns>
        public ObservableCollection<BindingDirectorsDTO> getAllNotBindingDirectorsInfoList(String meetingId)
        {
            m_Logger.Info("取得所有未绑定的董监高信息列表处理 开始");
            ObservableCollection<BindingDirectorsDTO> result = new ObservableCollection<BindingDirectorsDTO>();
            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            // 取得未绑定的董监高信息
            ObservableCollection<directorsInfoEntity> notBindingDirectorsInfoList = dao.getNotBindingDirectorsInfoList(meetingId);

            // 取得持股信息
            ObservableCollection<BindingDirectorsEntity> suspectDirectorsHoldingInfo = dao.getSuspectDirectorsHoldingInfoList(meetingId);

            // If either DAO call returns null, the loop is skipped and an empty collection is
            // returned, never null.
            if (notBindingDirectorsInfoList != null && suspectDirectorsHoldingInfo != null)
            {
                int resultIndex = 0;
                foreach (var user in suspectDirectorsHoldingInfo)
                {
                    // Holders whose binding count for this meeting, certificate ID and name is
                    // above zero are skipped; this makes one DAO call per holding row.
                    if (dao.getBindingDirectorsCount(meetingId, user.certificate_id, user.holder_name) <= NumberConst.IntDef.INT_ZERO)
                    {
                        BindingDirectorsDTO dto = new BindingDirectorsDTO();
                        // holder_idx is the position among returned holders, not among all
                        // holdings. resultIndex advances only when a holder is added below, so
                        // skipped or unmatched holders leave no gaps, e.g. 0, 1, 2.
                        dto.holder_idx = resultIndex.ToString();
                        dto.a_b_distinguish = user.a_b_distinguish;
                        dto.certificate_id = user.certificate_id;
                        dto.holder_name = user.holder_name;
                        // N0 adds group separators and no decimals using the current culture, e.g.
                        // 1234567 becomes "1,234,567" under en-US.
                        dto.holding_cnt = String.Format("{0:N0}", user.holding_cnt);
                        dto.min_security_account = user.min_security_account;

                        // Candidates are unbound directors whose name equals the holder name
                        // exactly, so one holder may collect several same-name directors.
                        foreach (var directorsInfo in notBindingDirectorsInfoList.Cast<directorsInfoEntity>().Where(notBindingDirectors => notBindingDirectors.directors_name == user.holder_name))
                        {
                            BindingDirectorsDTO directorInner = new BindingDirectorsDTO();
                            directorInner.directors_id = directorsInfo.directors_id;
                            directorInner.directors_name = directorsInfo.directors_name;
                            directorInner.directors_position = directorsInfo.directors_position;
                            directorInner.is_directors = false;
                            // Joins the holder index and director ID, e.g. holder 0 and director
                            // ID D7 give "0,D7", so the same director listed under two holders
                            // gets distinct keys.
                            directorInner.directors_idx = resultIndex.ToString() + "," + directorsInfo.directors_id;
                            dto.DirectorsInfoList.Add(directorInner);
                        }

                        // Holders with no same-name candidate are dropped and do not consume an
                        // index.
                        if (dto.DirectorsInfoList.Count > NumberConst.IntDef.INT_ZERO)
                        {
                            // A single candidate is preselected; with two or more, all stay false
                            // so the choice is left to the user.
                            if (dto.DirectorsInfoList.Count == 1)
                            {
                                dto.DirectorsInfoList[0].is_directors = true;
                            }
                            result.Add(dto);
                            resultIndex = resultIndex + NumberConst.IntDef.INT_ONE;
                        }
                    }
                }
            }

            m_Logger.Info("取得所有未绑定的董监高信息列表处理 结束");
            return result;
        }

        /// <summary>
        /// 取得董监高姓名对应的董监高、疑似股东信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="directorId">董监高ID</param>
        /// <param name="directorName">董监高姓名</param>
        /// <returns>董监高姓名对应的董监高、疑似股东信息列表</returns>
        public ObservableCollection<BindingDirectorsDTO> getNotBindingDirectorsInfoList(String meetingId, String directorId, String directorName)
        {
            // Builds the list the same way as getAllNotBindingDirectorsInfoList, but the DAO
            // filters directors by directorId and holdings by directorName. This method makes no
            // per-holder binding-count check.
            m_Logger.Info("董监高姓名对应的董监高可绑定信息列表处理 开始");

            ObservableCollection<BindingDirectorsDTO> result = new ObservableCollection<BindingDirectorsDTO>();
            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            // 取得未绑定的董监高信息
            ObservableCollection<directorsInfoEntity> notBindingDirectorsInfoList = dao.getNotBindingDirectorsInfoList(meetingId, directorId);

            // 取得持股信息
            ObservableCollection<BindingDirectorsEntity> suspectDirectorsHoldingInfo = dao.getSuspectDirectorsHoldingInfoList(meetingId, directorName);

            if (notBindingDirectorsInfoList != null && suspectDirectorsHoldingInfo != null)
            {
                int resultIndex = 0;
                foreach (var user in suspectDirectorsHoldingInfo)
                {
                    BindingDirectorsDTO dto = new BindingDirectorsDTO();
                    dto.holder_idx = resultIndex.ToString();
                    dto.a_b_distinguish = user.a_b_distinguish;
                    dto.certificate_id = user.certificate_id;
                    dto.holder_name = user.holder_name;
                    dto.holding_cnt = String.Format("{0:N0}", user.holding_cnt);
                    dto.min_security_account = user.min_security_account;

                    foreach (var directorsInfo in notBindingDirectorsInfoList.Cast<directorsInfoEntity>().Where(notBindingDirectors => notBindingDirectors.directors_name == user.holder_name))
                    {
                        BindingDirectorsDTO directorInner = new BindingDirectorsDTO();
                        directorInner.directors_id = directorsInfo.directors_id;
                        directorInner.directors_name = directorsInfo.directors_name;
                        directorInner.directors_position = directorsInfo.directors_position;
                        directorInner.is_directors = false;
                        directorInner.directors_idx = resultIndex.ToString() + "," + directorsInfo.directors_id;
                        dto.DirectorsInfoList.Add(directorInner);
                    }

                    if (dto.DirectorsInfoList.Count > NumberConst.IntDef.INT_ZERO)
                    {
                        if (dto.DirectorsInfoList.Count == 1)
                        {
                            dto.DirectorsInfoList[0].is_directors = true;
                        }
                        result.Add(dto);
                        resultIndex = resultIndex + NumberConst.IntDef.INT_ONE;
                    }
                }

            }

            m_Logger.Info("取得董监高姓名对应的董监高可绑定信息列表处理 结束");
            return result;
        }

        /// <summary>
        /// 取得网络数据是否存在标志（true：存在 false：不存在）
        /// </summary>
        /// <returns>true：存在 false：不存在</returns>
        public Boolean getNetDatasExist()
        {
            m_Logger.Info("匹配董监高 取得网络数据是否导入或输入 开始");

            Boolean existNetDetail = false;     // 网络是否导入明细数据
            Boolean existNetTotal = false;      // 网络或者现场是否录入总表数据

            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            // Both DAO queries always run before the result is tested; the method returns true if
            // either detail data or total data exists.
            existNetDetail = dao.isExistNetDataDetail();
            existNetTotal = dao.isExistNetDataTotal();

            if (existNetDetail || existNetTotal)
            {
                m_Logger.Info("匹配董监高 取得网络数据是否导入或输入 结束");
                return true;
            }
            else
            {
                m_Logger.Info("匹配董监高 取得网络数据是否导入或输入 结束");
                return false;
            }
        }

        /// <summary>
        /// 删除明细数据、总体数据并更新会议进度
        /// </summary>
        /// <param name="MeetingProcess">会议进度</param>
        public void delNetDatas(MEETING_PROCESS MeetingProcess)
        {
            m_Logger.Info("匹配董监高 删除网络导入数据，并更新会议进度 开始");
            // Deletion uses Context.currentMeetingID rather than a parameter and always runs; the
            // MeetingProcess argument is used only for the UI update.
            BindingDirectorsDAO dao = new BindingDirectorsDAO();

            // 删除网络明细数据
            dao.delNetAllDatas(Context.currentMeetingID);
            // Progress is touched only when the current meeting process, cast to int, is greater
            // than 225; otherwise only the data is deleted.
            if ((int)Context.currentMeetingProcess > 225)
            {
                // The stored progress is set to NETWORK_VOTE while the UI receives the caller's
                // MeetingProcess, so the two values can differ.
                ComProcessServices comProcessServices = new ComProcessServices();
                // 更新会议进度
                comProcessServices.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, false);
                // 更新界面会议进度
                comProcessServices.updateUIMeetingProcess(Context.currentMeetingID, MeetingProcess);
            }
            m_Logger.Info("匹配董监高 删除网络导入数据，并更新会议进度 结束");
        }
    }
}
