/*
 * Checks the cloud service for a newer client version, downloads the update package, unpacks it
 * and starts the installer. getVersionsUpdate posts the current version through
 * GetVersionsUpdateJson, parses the JSON reply and stores the newest version number and its notes
 * in Context. setUpdateContent then drives DownLoad and SaveBinaryFile, which stream the package
 * to disk and publish progress percentages through the event aggregator. A cancel event sets
 * isCancel, which the copy loop and setUpdateContent both read to stop early and remove the
 * partial file.
 */
using System.IO;
using System.Text;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Converters.Framework;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary> 版本更新服务实例化类 </summary>
    public class DownloadUpdateService : ViewModelBase
    {
        /// <summary> 默认构造函数 </summary>
        public DownloadUpdateService()
        {
            // Subscribing here means a cancel published from the progress dialog reaches isCancel
            // while a download is running.
            EventAggregator.GetEvent<UpdateProgressCanceledEvent>().Subscribe(ProgressCanceled);
        }

        /// <summary>
        /// Shared cancel flag, written by ProgressCanceled; it keeps its value until the event
        /// publishes again.
        /// </summary>
        internal bool isCancel = false;

        private void ProgressCanceled(bool obj)
        {
            isCancel = obj;
        }

        public int getVersionsUpdate(string version)
        {
            NetworkService ns
                = new HTTPRequestService();
            int type = 0;
            // 检查更新
            string update = "";
            // The raw reply is kept in HTTPresponse so callers can read it after this method
            // returns.
            HTTPresponse = GetVersionsUpdateJson(ns, version);

            if ((HTTPresponse != null) && (HTTPresponse.Length > 0))
            {
                m_Logger.Info("版本更新信息_网络请求接收完成");
                JObject jobj = JObject.Parse(HTTPresponse);
                // A non-empty errorMsg means the server rejected the request, so the reply is
                // logged and reported as -2.
                if (jobj["errorMsg"] != null && !string.IsNullOrEmpty(jobj["errorMsg"].ToString()))//返回错误信息判断
                {
                    string errorCode = jobj["errorCode"].ToString();
                    string errorMsg = jobj["errorMsg"].ToString();
                    m_Logger.Info("版本更新信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    return -2;
                }

                // An absent or empty result array means there is no version record to offer.
                if (jobj["result"] == null || jobj["result"].ToString() == "[]")
                {
                    return -2;
                }

                // Only the first entry of result is read; its version and notes go into Context
                // for display.
                update = jobj["result"][0]["version"].ToString();
                string sUpdateContent = jobj["result"][0]["updateContent"].ToString();
                Context.sVersionNo = update;
                Context.sUpdateContent = sUpdateContent;
                // A version without update notes still counts as a failure (-2), although
                // Context.sVersionNo has already been set.
                if (string.IsNullOrEmpty(sUpdateContent))
                {
                    if (jobj == null)
                    {
                        m_Logger.Info("版本更新信息_json解析失败，原文为" + HTTPresponse);
                    }
                    else
                    {
                        string errorCode = jobj["errorCode"]?.ToString();
                        string errorMsg = jobj["errorMsg"]?.ToString();
                        m_Logger.Info("版本更新信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    }
                    type = -2;
                }
            }
            else
            {
                m_Logger.Info("版本更新信息_网络请求无响应");
                type = -3;
            }
            // Returns 0 when update notes were found, -2 for any server or content failure, and -3
            // when there was no reply.
            return type;
        }

        public string GetVersionsUpdateJson(NetworkService ns, string version)
        {
            Dictionary<string, string> dics = new Dictionary<string, string>
            {
                {"version", version},
                {"appType", "2"}
            };
            // Sends the caller's version together with the fixed appType "2" to the getLastVersion
            // endpoint.
            string result = Utility.HttpCheckPost(Context.cloudUrl + "analyze/getLastVersion", dics, Encoding.UTF8, 100000);
            m_Logger.Info("获取版本更新_取得返回数据，json=" + result);

            // An empty reply becomes null, which getVersionsUpdate treats as "no response".
            if (result.Length > 0)
            {
                return result;
            }

            return null;
        }

        /// <summary>下载更新文件</summary>
        public int setUpdateContent(string localUrl, string serverUrl)
        {
            #region 下载

            m_Logger.Info(string.Format("从服务器上下载文件 服务器路径：{0},本地路径：{1} 开始", serverUrl, localUrl));

            // DownLoad logs and swallows its own errors, so success is judged afterwards by
            // whether the file exists.
            DownLoad(serverUrl, localUrl);

            m_Logger.Info("从服务器上下载文件 结束");

            #endregion 下载

            #region 解压

            // Returns -1 when the user cancelled during the download; SaveBinaryFile has already
            // deleted the partial file in that case.
            if (!isCancel)
            {
                m_Logger.Info(string.Format("判断文件是否存在 文件路径:{0}", localUrl));

                if (!File.Exists(localUrl))
                {
                    return -2;
                }

                m_Logger.Info(string.Format("将压缩包从：{0},解压到：{1} 开始", localUrl, Constant.UPDATE_PATH));

                // Unpacks the package into Constant.UPDATE_PATH.
                SharpZip.DecomparessFile(localUrl, Constant.UPDATE_PATH, null);

                m_Logger.Info(string.Format("将压缩包解压 结束"));

                #endregion 解压

                #region 安装

                m_Logger.Info(string.Format("压缩包解压后安装 安装文件路径:{0} 开始", localUrl.Replace("zip", "exe")));

                System.Diagnostics.Process.Start(localUrl.Replace("zip", "exe"));

                m_Logger.Info(string.Format("压缩包解压后安装 结束", localUrl.Replace("zip", "exe")));

                return 1;

                #endregion 安装
            }

            return -1;
        }

        /// <summary>获取到网络上下载文件的流</summary>
        /// <param name="Url">网络路径</param>
        /// <param name="FileName">保存到本地路径（物理路径及文件名）</param>
        public void DownLoad(string Url, string FileName)
        {
            System.Net.WebResponse response = null;
            try
            {
                //创建Web访问对象
                response = ((System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url)).GetResponse();
                //通过Web访问对象获取响应内容
                response.GetResponseStream();

                // Responses of any text/ type are not saved, so no file is written and
                // setUpdateContent returns -2.
                if (!(response.ContentType.ToLower().StartsWith("text/")))
                {
                    //保存文件到本地磁盘
                    SaveBinaryFile(response, FileName);
                }
            }
            catch (System.Exception e)
            {
                m_Logger.Info("错误信息:" + e);
                // A failed request must not leave a stale file behind, because setUpdateContent
                // would otherwise install it.
                if (System.IO.File.Exists(FileName))
                {
                    System.IO.File.Delete(FileName);
                }
            }
        }

        /// <summary>保存获得的内容为文件</summary>
        /// <param name="response">获得响应</param>
        /// <param name="FileName">文件保存路径（物理路径及文件名）</param>
        /// <returns>保存文件操作成功则返回true,否则返回false</returns>
        private bool SaveBinaryFile(System.Net.WebResponse response, string FileName)
        {
            bool Value = true;
            byte[] buffer = new byte[1024];
            // Progress percentage; for example, with ContentLength 4096, after 2048 bytes i is 50.
            float i = (float)0;
            try
            {
                // 流总大小
                long totalDownloadedByte = response.ContentLength;

                if (System.IO.File.Exists(FileName))
                {
                    //文件存在就删除之
                    System.IO.File.Delete(FileName);
                }

                System.IO.Stream outStream = System.IO.File.Create(FileName);
                System.IO.Stream inStream = response.GetResponseStream();
                long dowsize = 0;

                int l;
                do
                {
                    // 读取的大小
                    l = inStream.Read(buffer, 0, buffer.Length);

                    // Cancellation is checked after each 1 KB read, so the chunk just read is
                    // dropped.
                    if (isCancel)
                    {
                        break;
                    }

                    if (l > 0)
                    {
                        dowsize = (l + dowsize);
                        i = (((float)dowsize) / ((float)totalDownloadedByte) * 100);
                        EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(i);
                        outStream.Write(buffer, 0, l);
                    }
                } while (l > 0);
                inStream.Flush();
                outStream.Flush();
                inStream.Close();
                outStream.Close();
                // A cancelled download deletes the partial file, which makes setUpdateContent
                // return -1.
                if (isCancel)
                {
                    File.Delete(FileName);
                    m_Logger.Info(">>>更新操作已被用户撤销，更新文件已删除");
                }
            }
            catch (System.Exception ex)
            {
                m_Logger.Info("错误信息:" + ex);
                // An error caused by cancellation still reports true; only errors without
                // cancellation report false.
                if (!isCancel)
                {
                    Value = false;
                }
            }
            return Value;
        }

        /// <summary> 获取从云端返回的更新数据 </summary>
        public string HTTPresponse { get; private set; }
    }
}
