/*
 * Serves the opening-status dialog. Each method logs a start, creates a fresh LookOpenWordDAO,
 * makes one query by meeting id, logs an end and returns the DAO value unchanged. No state is kept
 * between calls, so the methods can be called in any order.
 */
using SolnoLor.Business.DAO.Dialogs;
using log4net;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 查看开始情况 Serivces 类
    /// </summary>
    public class LookOpenWordService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 获取会议名称
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>会议名称</returns>
        public string loadmeetingName(string meetingId)
        {
            m_Logger.Info("获取会议名称处理 " + "开始");
            //获取会议名称
            LookOpenWordDAO serivce = new LookOpenWordDAO();
            // The meeting name is passed through as the DAO returns it, with no null or empty
            // check here.
            string name = serivce.getMeetingName(meetingId);

            m_Logger.Info("获取会议名称处理 " + "结束");
            return name;
        }

        /// <summary>
        /// 计算股东人数
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>股东人数</returns>
        public long loadHolderNumber(string meetingId)
        {
            m_Logger.Info("计算股东人数处理 " + "开始");
            //计算股东人数
            LookOpenWordDAO serivce = new LookOpenWordDAO();
            // The holder count comes back as a long straight from the DAO.
            long number = serivce.getHolderNumber(meetingId);

            m_Logger.Info("计算股东人数处理 " + "结束");
            return number;
        }

        /// <summary>
        /// 取得出席股数
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>出席股数</returns>
        public long loadHolerCnt(string meetingId)
        {
            m_Logger.Info("取得出席股数处理 " + "开始");
            //取得出席股数
            LookOpenWordDAO serivce = new LookOpenWordDAO();
            // The attended share count is likewise a long taken directly from the DAO.
            long cnt = serivce.getHolderCnt(meetingId);

            m_Logger.Info("取得出席股数处理 " + "结束");
            return cnt;
        }

        /// <summary>
        /// 获取总股本
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>总股本</returns>
        public string loadtotalCnt(string meetingId)
        {
            m_Logger.Info("取得总股本处理 " + "开始");
            //获取总股本
            LookOpenWordDAO serivce = new LookOpenWordDAO();

            // Total share capital is passed through as a string, unlike the counts above, so
            // callers must parse it before doing arithmetic.
            string total = serivce.getTotalCnt(meetingId);

            m_Logger.Info("取得总股本处理 " + "结束");
            return total;
        }
    }
}
