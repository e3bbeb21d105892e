/*
 * Fetches one meeting's data from the enterprise server and hands the parsed result to the DAO for
 * caching. loadMeetingDataByMeetingid calls GetMeetingDataByMeetingid, which posts the company
 * code and current meeting ID taken from Context, and keeps the raw reply in HTTPresponse. It then
 * reads the reply's success flag. On success the result array goes to
 * saveNetMeetingDataByMeetingid and the returned DTO comes back through the ref parameter; on
 * failure the server's errorMsg passes through Utility.convertBr into eMsg.
 */
using System.Collections.Generic;
using log4net;
using System.Linq;
using SolnoLor.Business.Common;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolnoLor.Business.Services.Home
{
    /// <summary>
    /// 会议加载页面相关处理的Service类
    /// </summary>
    public class MeetingLoadingScreenService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 提供当前网页response
        /// </summary>
        public string HTTPresponse { get; private set; }

        /// <summary>
        /// Returns 0 on success and also when the reply is null or empty, -1 when the DAO returns
        /// null, -2 when the result array is empty, and -3 when the server reports failure.
        /// MeetingDataNet and eMsg change only in the cases that set them.
        /// </summary>
        public int loadMeetingDataByMeetingid(
            VOCore.Services.NetworkService ns,
            ref DTO.Home.MeetingInfoNetDTO MeetingDataNet, ref string eMsg)
        {
            DAO.Home.MeetingLoadingScreenDAO dao_MeetingLoadingScreen = new DAO.Home.MeetingLoadingScreenDAO();

            int result = 0;

            HTTPresponse = GetMeetingDataByMeetingid(ns);

            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("当前会议信息_网络请求接收完成");
                JObject result_base_info = JObject.Parse(HTTPresponse);

                bool apiResult = 
                    result_base_info["success"].ToObject<bool>();

                IList<JToken> result_meetingData = null;
               
                if (apiResult)
                {
                    this.m_Logger.Info("当前会议信息_网络请求接收成功");
                    // Takes the direct children of "result"; for example, a result array of two
                    // objects gives a count of 2, while an empty array leads to -2 below.
                    result_meetingData = result_base_info["result"].Children().ToList();

                    if (HTTPresponse != null && result_meetingData.Count > 0)
                    {
                        //将data转换为List<ReqResultList>塞进dao 写入缓存               
                        MeetingDataNet = dao_MeetingLoadingScreen.saveNetMeetingDataByMeetingid(result_meetingData);

                        if (MeetingDataNet != null)
                        {
                            m_Logger.Info("当前会议信息_数据缓存成功");
                        }
                        else
                        {
                            m_Logger.Error("当前会议信息_数据存入失败");
                            result = -1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("当前会议信息_无对应数据");
                        result = -2;
                    }
                }
                else
                {
                    // errorCode is only logged, while errorMsg also reaches the caller through
                    // eMsg.
                    string errorCode = result_base_info["errorCode"].ToString();
                    string errorMsg = result_base_info["errorMsg"].ToString();
                    m_Logger.Info("当前会议信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);

                    eMsg = Utility.convertBr(errorMsg);
                    result = -3;
                }
            }

            return result;
        }

        /// <summary>
        /// 从云端获取会议数据
        /// </summary>
        /// <param name="ns">网络接口</param>
        /// <returns>会议数据Json</returns>
        private string GetMeetingDataByMeetingid(VOCore.Services.NetworkService ns)
        {
            Dictionary<string, string> paramList = new Dictionary<string, string>();
            paramList.Add("companyCode", Context.companycode);
            paramList.Add("meetingId", Context.currentMeetingID);

            string myResult =
            // 发送HTTP POST请求
                    Utility.HttpCheckPost(
                        Context.enterpriseUrl + "/api/analyze/getStockholderMeetingInfo",
                        paramList, Encoding.UTF8, 100000);

            this.m_Logger.Info("获取基础会议信息条目_取得返回数据，json=" + Context.enterpriseUrl + myResult);

            // An empty reply becomes null, which loadMeetingDataByMeetingid treats the same as no
            // response.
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
