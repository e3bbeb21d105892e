/*
 * Reads locally recorded meeting progress from the database and posts it to the enterprise
 * server's saveLocalStatusCode endpoint. doUploadProgress and doUploadProgressSingle follow the
 * same steps and differ only in which DAO query supplies the rows; both do nothing when the query
 * returns no rows. The raw reply is kept in HTTPresponse, and the outcome is only written to the
 * log, so callers get no success or failure signal. UploadMeetingProgressOnExitToYD performs the
 * request for both and can also be called directly with any list.
 */
using log4net;
using System.Collections.Generic;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.Home
{
    /// <summary>
    /// Holds no state besides the logger and the last raw reply, and each upload overwrites
    /// HTTPresponse.
    /// </summary>
    public class ProgressUploadOnExitService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 提供当前网页response
        /// </summary>
        public string HTTPresponse { get; private set; }

        /// <summary>
        /// 从数据库取出会议信息，调用上传进程方法
        /// </summary>
        public void doUploadProgress()
        {
            #region 准备上传的数据准备

            DAO.Home.ProgressUploadOnExitDAO dao_ProgressUploadOnExit = new DAO.Home.ProgressUploadOnExitDAO();
            List<DTO.Home.UploadMeetingProgressOnExitDTO> results = new List<DTO.Home.UploadMeetingProgressOnExitDTO>();
            // The empty list created above is replaced by the DAO's result; the Count check below
            // expects the DAO to return a list, since a null would throw.
            results = dao_ProgressUploadOnExit.GetMeetingProgressFromDB();

            #endregion 准备上传的数据准备

            this.m_Logger.Info("获取会议进程数据_开始");
            if (results.Count > 0)
            {
                #region 执行更新进程处理
                this.m_Logger.Info("上传会议进程数据_开始");
                HTTPresponse = UploadMeetingProgressOnExitToYD(results);

                if (HTTPresponse != null && HTTPresponse.Length > 0)
                {
                    this.m_Logger.Info("上传会议进程数据_网络请求成功");
                    Newtonsoft.Json.Linq.JObject result_progressUpload = Newtonsoft.Json.Linq.JObject.Parse(HTTPresponse);
                    // success is read as a bool; when it is false, the server's errorCode and
                    // errorMsg are logged alongside the failure line.
                    bool result = result_progressUpload["success"].ToObject<bool>();
                    if (result)
                    {
                        this.m_Logger.Info("上传会议进程数据_数据上传成功");
                    }
                    else
                    {
                        if (result_progressUpload == null)
                        {
                            this.m_Logger.Info("上传会议进程数据_json解析失败，原文为" + HTTPresponse);
                        }
                        else
                        {
                            string errorCode = result_progressUpload["errorCode"].ToString();
                            string errorMsg = result_progressUpload["errorMsg"].ToString();
                            this.m_Logger.Info("上传会议进程数据_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                        }
                        this.m_Logger.Info("上传会议进程数据_数据上传失败");
                    }
                }
                else
                {
                    // An empty or null reply is only logged; nothing is retried and the local rows
                    // stay as they were.
                    this.m_Logger.Info("上传会议进程数据_网络请求无响应");
                }
                #endregion 执行更新进程处理
            }
        }

        /// <summary>
        /// Same flow as doUploadProgress, but the rows come from GetMeetingProgressFromDBSingle,
        /// and the request is logged as an unlock request for Context.currentMeetingID.
        /// </summary>
        public void doUploadProgressSingle()
        {
            #region 准备上传的数据准备

            DAO.Home.ProgressUploadOnExitDAO dao_ProgressUploadOnExit = new DAO.Home.ProgressUploadOnExitDAO();
            List<DTO.Home.UploadMeetingProgressOnExitDTO> results = new List<DTO.Home.UploadMeetingProgressOnExitDTO>();

            m_Logger.Info("★★★发起会议解锁请求，会议ID：" + Context.currentMeetingID);
            results = dao_ProgressUploadOnExit.GetMeetingProgressFromDBSingle();

            #endregion 准备上传的数据准备

            this.m_Logger.Info("获取会议进程数据_开始");
            if (results.Count > 0)
            {
                #region 执行更新进程处理
                this.m_Logger.Info("上传会议进程数据_开始");
                HTTPresponse = UploadMeetingProgressOnExitToYD(results);

                if (HTTPresponse != null && HTTPresponse.Length > 0)
                {
                    this.m_Logger.Info("上传会议进程数据_网络请求成功");
                    Newtonsoft.Json.Linq.JObject result_progressUpload = Newtonsoft.Json.Linq.JObject.Parse(HTTPresponse);
                    bool result = result_progressUpload["success"].ToObject<bool>();
                    if (result)
                    {
                        this.m_Logger.Info("上传会议进程数据_数据上传成功");
                    }
                    else
                    {
                        if (result_progressUpload == null)
                        {
                            this.m_Logger.Info("上传会议进程数据_json解析失败，原文为" + HTTPresponse);
                        }
                        else
                        {
                            string errorCode = result_progressUpload["errorCode"].ToString();
                            string errorMsg = result_progressUpload["errorMsg"].ToString();
                            this.m_Logger.Info("上传会议进程数据_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                        }
                        this.m_Logger.Info("上传会议进程数据_数据上传失败");
                    }
                }
                else
                {
                    this.m_Logger.Info("上传会议进程数据_网络请求无响应");
                }
                #endregion 执行更新进程处理
            }
        }

        /// <summary>
        /// 上传进程方法。单个进程状态数据上传至云端
        /// </summary>
        /// <param name="data">传入会议进程数据</param>
        /// <returns></returns>
        public string UploadMeetingProgressOnExitToYD(List<DTO.Home.UploadMeetingProgressOnExitDTO> data)
        {
            VOCore.Services.HTTPRequestService httpRequestService = new VOCore.Services.HTTPRequestService();
            Dictionary<string, string> paramList = new Dictionary<string, string>();

            // The whole list is serialized into one JSON array and sent as a single "data" form
            // field, so several meetings' progress goes up in one request; for example, two DTOs
            // become a two-element array.
            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);

            this.m_Logger.Info("归档_序列化会议进程数据_完成，data=" + jsonData);

            paramList.Add("data", jsonData);
            // Context.accessToken and Context.enterpriseUrl must already be set before calling, as
            // both are read here without checks.
            paramList.Add("accessToken", Context.accessToken);
            // POST提交
            var myResult =
                // 发送HTTP POST请求
                        Utility.HttpCheckPost(
                            Context.enterpriseUrl + "/api/analyze/saveLocalStatusCode",
                            paramList, System.Text.Encoding.UTF8, 100000);
            // An empty reply becomes null, which both callers log as no response.
            if (myResult.Length > 0)
            {
                return myResult;
            }
            else
            {
                return null;
            }
        }
    }
}
