/*
 * Supports removing attending holders from the current meeting. checkDelHolderStatus reads a
 * holder's row for Context.currentMeetingID and reduces its sign to 1 or 0. DelAttendLiveHolder
 * compares a backup of the earlier selection with the current selection. For each holder that was
 * dropped, it calls DelAttendEntityService to delete that holder's data, with log lines before and
 * after the whole pass.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;
using VOCore.Services;
using log4net;
using SolnoLor.Business.DAO.Common;

namespace SolnoLor.Business.Common.Services
{
    public class DeleteAttendService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        public DeleteAttendService() { }

        public static int checkDelHolderStatus(string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            DelAttendHolderDAO dao = new DelAttendHolderDAO();
            Entity.SingleTable.implicationHolderEntity tempEntity = dao.getHolderStatus(Context.currentMeetingID, sHolder_name, sCertificate_id, sA_B_distinguish);
            // Only a sign of exactly 1 gives 1; any other value gives 0.
            if (tempEntity.sign == 1)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// 现场删除行和白纸一括删除方法
        /// </summary>
        public void DelAttendLiveHolder(ref ObservableCollection<ChoiceHolderDTO> selectedUser,
            ref ObservableCollection<ChoiceHolderDTO> backupSelectedUser,
            ChoiceHolderDTO dto, SELECT_HOLDER_FROM uiFromFlag)
        {
            m_Logger.Info("删除页面：股东投票明细表；被委托人信息表；回避表决人；凭证表（包括文件）；干系股东表 开始");
            // Only holders that are in the backup but no longer in the selection are deleted. For
            // example, backup {A, B, C} and selection {A, C} deletes B alone. Holders newly added
            // to the selection are not touched here.
            foreach (ChoiceHolderDTO selectedDTO in backupSelectedUser)
            {
                if (!selectedUser.Contains(selectedDTO) && selectedDTO != null)
                {
                    //股东置状态为0，清空数据并检查是否替代人，处理关系
                    DelAttendEntityService.DelAttendEntityHolder(selectedDTO.holder_name, selectedDTO.meeting_id,
                    selectedDTO.certificate_id, selectedDTO.a_b_distinguish_hid);
                }
            }
            m_Logger.Info("删除页面：股东投票明细表；被委托人信息表；回避表决人；凭证表（包括文件）；干系股东表 结束");
        }
    }
}
