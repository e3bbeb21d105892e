/*
 * Adds a manually entered lawyer to a meeting. It reads the client lawyer id stored for the
 * meeting, numbers the new record one past it, inserts the record and then sets the lawyer change
 * flag.
 */
using System;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;
using log4net;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 手动添加律师 Serivces 类
    /// </summary>
    public class ManualAddlawyersService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 手动添加确认按钮处理
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        public void SaveConfirm(string meetingId, ref String lawyerName, ref String lawyerWork)
        {
            m_Logger.Info("手动添加处理 " + "开始");

            string clientIdx = "";

            ManualAddlawyersDAO serivce = new ManualAddlawyersDAO();

            lawyerEntity entity = new lawyerEntity();
            // lawyer_id stays null, and the entity is passed to the id lookup before its name
            // fields are set.
            entity.lawyer_id = null;
            entity.meeting_id = meetingId;

            //获取存放客户端律师ID
            clientIdx = serivce.getClientLawyerId(meetingId, entity);

            // A null or empty id means no lawyer is stored yet, so numbering starts at 1, while a
            // stored "7" yields 8. Convert.ToInt64 throws FormatException on non-numeric text.
            if (clientIdx == null || clientIdx == "")
            {
                entity.client_lawyer_id = 1;
            }
            else
            {
                entity.client_lawyer_id = Convert.ToInt64(clientIdx) + 1;
            }
            // The ref parameters are only read and are never reassigned.
            entity.lawyer_name = lawyerName;
            entity.lawyer_company = lawyerWork;

            //插入记录
            serivce.insertManualAddLawyer(meetingId, entity);

            //更新律师变更flag
            serivce.updateLawyerChangeFlag(meetingId);

            m_Logger.Info("手动添加处理 " + "结束");
        }
    }
}
