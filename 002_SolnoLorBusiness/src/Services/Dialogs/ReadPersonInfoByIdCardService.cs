/*
 * Supports reading an ID card at sign-in. Given a holder name and certificate id, it asks
 * ReadPersonInfoByIdCardDAO, scoped to Context.currentMeetingID, whether the person is on the
 * register, is already signed in, or has credit detail rows. It also adds or refreshes that
 * person's sign-in rows. Each method creates its own DAO and keeps no state between calls.
 */
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 读取身份证弹窗业务类
    /// </summary>
    public class ReadPersonInfoByIdCardService
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 判断股东信息是否存在于名册
        /// </summary>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <returns></returns>
        public int checkHolderCntAtMeeting(string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 判断该股东是否是名册股东 开始");
            ReadPersonInfoByIdCardDAO dao = new ReadPersonInfoByIdCardDAO();
            // The DAO's count is returned unchanged; callers decide what a count of 0 means for
            // them.
            var CheckIdCardsDAO = dao.getHolderCntAtMeeting(SolnoLor.Business.Common.Context.currentMeetingID, sHolderName, sCertificateId);
            m_Logger.Info("身份证读卡 判断该股东是否是名册股东 结束");
            return CheckIdCardsDAO;
        }

        /// <summary>
        /// 判断该股东是否已经实名签到，如果为0则未签到，如果大于0则已签到
        /// </summary>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <returns></returns>
        public int checkSignHolderCnt(string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 判断该股东是否是出席股东 开始");
            ReadPersonInfoByIdCardDAO dao = new ReadPersonInfoByIdCardDAO();
            var AlreadySaveIdCardsDAO = dao.getSignHolderCnt(SolnoLor.Business.Common.Context.currentMeetingID, sHolderName, sCertificateId);
            m_Logger.Info("身份证读卡 判断该股东是否是出席股东 结束");
            return AlreadySaveIdCardsDAO;
        }
        /// <summary>
        /// 按股东信息插入或更新出席股东表
        /// </summary>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        public void addOrUpdateSignHolder(string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 插入或更新干系股东表 开始");
            ReadPersonInfoByIdCardDAO dao = new ReadPersonInfoByIdCardDAO();
            ObservableCollection<mergeHoldingInfoEntity> lstHoldingInfo = dao.getHolderListByMeeting(SolnoLor.Business.Common.Context.currentMeetingID, sHolderName, sCertificateId);
            // One name and certificate can match several holding rows, such as separate A and B
            // rows. Each row is looked up in the sign table by name, certificate and A/B code,
            // inserted when the count is 0 and updated otherwise, so a repeated read updates
            // rather than inserts. Convert.ToInt32 turns a_b_distinguish into the int the DAO
            // lookup takes.
            foreach (mergeHoldingInfoEntity holder in lstHoldingInfo)
            {
                if (dao.getHolderCntBySignTable(SolnoLor.Business.Common.Context.currentMeetingID, holder.holder_name, holder.certificate_id, Convert.ToInt32(holder.a_b_distinguish)) == 0)
                {
                    dao.insertSignTableByHolderInfo(holder);
                }
                else {
                    dao.updateSignTableByHolderInfo(holder);
                }
            }
            m_Logger.Info("身份证读卡 插入或更新干系股东表 结束");
        }

        /// <summary>
        /// Returns the credit detail count the DAO gives for this name and certificate in the
        /// current meeting, with no conversion.
        /// </summary>
        public int getHolderCreditInfo(string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 取得信用股东所属证券担保账户 开始");
            ReadPersonInfoByIdCardDAO dao = new ReadPersonInfoByIdCardDAO();
            var HolderNos = dao.getCreditDetailCntByHolderInfo(SolnoLor.Business.Common.Context.currentMeetingID, sHolderName, sCertificateId);
            m_Logger.Info("身份证读卡 取得信用股东所属证券担保账户 结束");
            return HolderNos;
        }
    }
}
