/*
 * Fetches a company's startup data from remote HTTP endpoints, parses the JSON replies with
 * Newtonsoft, and hands the rows to SplashScreenDAO and the static Context. Each load method calls
 * a matching Get...FromYD method, which posts companyCode, plus accessToken and meetingId where
 * needed, and returns the raw body or null. The load method keeps that body in HTTPresponse,
 * checks the success flag, fills a ref argument and returns an int code. CompareMeetingInfoData
 * takes the outputs of loadCompanyABShareInfo and savecurrentMeeting and saves them in one
 * transaction. PrepareDirectorsMatchingList sets if_matching flags, and
 * CompileDirectorsMatchingList reads them.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Home;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.Home
{
    #region 取得数据服务
    /// <summary>
    /// 启动画面用
    /// </summary>
    public class SplashScreenService
    {
        /// <summary>
        /// The logger is named after BusinessModule rather than this class, so its entries show
        /// under that module's logger name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));


        /// <summary>
        /// Raw body of the most recent request made by any load method on this instance; each load
        /// call overwrites it, so read it right after the call it belongs to.
        /// </summary>
        public string HTTPresponse { get; private set; }
        /// <summary>
        /// 上下文载入会议信息
        /// </summary>
        /// <returns></returns>
        public bool CompareMeetingInfoData(globleInfoEntity ABData, IList<JToken> results)
        {
            // Everything from here to the commit runs in one database transaction. ABData and
            // results are meant to come from loadCompanyABShareInfo and savecurrentMeeting. The
            // method returns true on success, and on any failure it rolls back and rethrows, so
            // callers never see false.
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            ComABFlgServices services = new ComABFlgServices();
            //trun on transaction
            DBService.beginTrans();

            // beginTrans runs before the try, so if it throws, no rollback is attempted.
            m_Logger.Info("比较过程开始_开始事务处理");
            try
            {
                //AB股暂存至数据库
                splashDAO.refreshCompanyABShareInfo(ABData);
                // The AB-share row is written before the meeting comparison, so a later failure in
                // the meeting steps also rolls back this write.
                m_Logger.Info("AB股_数据库暂存完成");

                //获取本地数据和网络数据
                ObservableCollection<MeetingInfoNetDTO> MeetingInfoListDB = splashDAO.GetMeetingInfoListFromDB();
                // Network meeting rows are built from the JSON array that savecurrentMeeting
                // filled, not from a new request.
                ObservableCollection<MeetingInfoNetDTO> MeetingInfoListNet = splashDAO.GetMeetingInfoListFromYD(results);
                //set comparer for meeting info dto
                MeetingInfoNetDTOComparer comparer = new MeetingInfoNetDTOComparer();

                // What counts as the same meeting is decided by MeetingInfoNetDTOComparer, not by
                // reference equality.
                m_Logger.Info("网络会议信息_获取完成");
                //取得网络会议数据
                Context.netMeetingList = MeetingInfoListNet;
                // Context.netMeetingList is set inside the transaction but is not undone by a
                // rollback, so after an exception it may still hold the new network list.
                m_Logger.Info("网络会议信息_上下文存入完成");
                //compare exists data
                IEnumerable<MeetingInfoNetDTO> distinct_netExists = MeetingInfoListDB.Except(MeetingInfoListNet, comparer);


                //DB_Net不同项
                //a_b = a-a交集b
                //清理此项
                if ((distinct_netExists).Count() > 0)
                {
                    // Except keeps the local meetings that the network list lacks. For example, DB
                    // {m1, m2, m3} and Net {m2, m3, m4} give {m1}, which is cleared. m4 is not
                    // inserted here. The sequence is lazy, so Count() and the DAO call each
                    // enumerate it again.
                    splashDAO.ClearMeetingInfoFromAllDB(distinct_netExists);
                    m_Logger.Info("会议信息-本地历史项_数据库清理完成");
                }


                //end transaction
                DBService.commitTrans();
                // The flag is cast to int and stored as its decimal text, so an underlying value
                // of 1 becomes "1". loadCompanyABTestShareInfo writes "A", "B" or "AB" to the same
                // field instead.
                Context.a_b_distinguish = ((int)services.getCompanyABFlg(false)).ToString();
                m_Logger.Info("AB股_上下文存入完成");

            }
            catch (Exception e)
            {
                //rollback transaction
                DBService.rollbackTrans();
                m_Logger.Error("错误详情：" + e);
                // throw e rethrows the same exception object to the caller after logging.
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Builds the list of directors to show, using only network rows, so local directors that
        /// are missing from Net are dropped. Rows only in Net come first, with if_matching set from
        /// their certificate_id. Rows in both are the DB objects, updated in place from Net. For
        /// example, DB {d1, d2} and Net {d2, d3} give [d3, d2], and d1 is left out. Because DB
        /// items are changed in place, the caller's DB collection sees the new field values.
        /// </summary>
        public ObservableCollection<directorsInfoEntity> PrepareDirectorsMatchingList(ObservableCollection<directorsInfoEntity> DB, ObservableCollection<directorsInfoEntity> Net)
        {
            // Result list; CompileDirectorsMatchingList later replaces the rows whose if_matching
            // is still 0.
            ObservableCollection<directorsInfoEntity> DirectorsInfoToMatch = new ObservableCollection<directorsInfoEntity>();
            directorsInfoComparer comparer = new directorsInfoComparer();

            //get exist data of net
            IEnumerable<directorsInfoEntity> netExists = DB.Intersect(Net, comparer);

            // Except returns network rows that the comparer finds no match for in DB. Both LINQ
            // queries are lazy and are enumerated again by each Count() and foreach.
            IEnumerable<directorsInfoEntity> Net_Difficulties = Net.Except(DB, comparer);

            //添加差异到画面数据，此处获取的为网络数据，用以更新本地
            if (Net_Difficulties.Count() > 0)
            {
                foreach (directorsInfoEntity temp in Net_Difficulties)
                {
                    // A new row counts as matched (1) only when the network supplied a
                    // certificate_id; otherwise it stays 0 and goes to history lookup.
                    temp.if_matching = 0;
                    if (!string.IsNullOrEmpty(temp.certificate_id))
                    {
                        temp.if_matching = 1;
                    }
                    DirectorsInfoToMatch.Add(temp);
                }
            }

            //update
            //由于公司会退市等，所以只使用自网络获取的数据
            if (netExists.Count() > 0)
            {
                foreach (directorsInfoEntity item in netExists)
                {
                    // The two Single calls pair the rows by directors_id, not by the comparer.
                    // Each throws InvalidOperationException unless exactly one row in its list has
                    // this id.
                    string id = item.directors_id;
                    //find a record which directors_id equal item
                    directorsInfoEntity net = Net.Single(i => i.directors_id == id);
                    directorsInfoEntity db = DB.Single(i =>i.directors_id == id);

                    // Same name: the row is treated as the same person, and only the identity
                    // fields depend on whether it was already matched.
                    if (net.directors_name == db.directors_name)
                    {
                        // Not yet matched: it becomes matched if the network now has a
                        // certificate_id, and the certificate_id is taken from the network.
                        if (db.if_matching == 0)
                        {
                            if (!string.IsNullOrEmpty(net.certificate_id))
                            {
                                db.if_matching = 1;
                            }

                            db.directors_name = net.directors_name;
                            db.certificate_id = net.certificate_id;

                            db.directors_position = net.directors_position;
                            db.directors_identity = net.directors_identity;
                            db.non_attendance = net.non_attendance;
                        }
                        else
                        {
                            // Already matched: the local certificate_id is kept, and only the
                            // name, position, identity and attendance fields are refreshed.
                            db.directors_name = net.directors_name;

                            db.directors_position = net.directors_position;
                            db.directors_identity = net.directors_identity;
                            db.non_attendance = net.non_attendance;
                        }
                    }
                    //如果没有匹配
                    else
                    {
                        // The name changed, so the local match is reset to 0 and all fields,
                        // including certificate_id, are replaced by the network values.
                        db.if_matching = 0;
                        if (!string.IsNullOrEmpty(net.certificate_id))
                        {
                            item.if_matching = 1;
                        }



                        db.directors_name = net.directors_name;
                        db.certificate_id = net.certificate_id;
                        db.directors_position = net.directors_position;
                        db.directors_identity = net.directors_identity;
                        db.non_attendance = net.non_attendance;
                    }
                    // The DB object, not the network object, goes into the result, so callers keep
                    // the local instance with its other fields.
                    DirectorsInfoToMatch.Add(db);
                }

            }
            return DirectorsInfoToMatch;

        }

        /// <summary>
        /// Must run after PrepareDirectorsMatchingList, since it acts on the if_matching values
        /// that method set. The collection is changed in place: each row still at 0 is swapped for
        /// whatever the DAO finds in local history. The indexer assignment raises a Replace change
        /// on the ObservableCollection.
        /// </summary>
        public void CompileDirectorsMatchingList(ref ObservableCollection<directorsInfoEntity> DirectorsInfoToMatch)
        {

            SplashScreenDAO splashDAO = new SplashScreenDAO();

            for (int i = 0; i < DirectorsInfoToMatch.Count(); i++)
            {
                if (DirectorsInfoToMatch[i].if_matching == 0)
                {
                    DirectorsInfoToMatch[i] = splashDAO.GetMatchedDirectorDataFromDBHistory(DirectorsInfoToMatch[i]);
                }
            }
        }

        /// <summary>
        /// Return codes: 0 on success, or when the body is empty or the result has no values, and
        /// in those cases ABData is left untouched. -1 when BoardDistinction is missing or the DAO
        /// returns null. -2 when success is false, in which case eMsg gets the converted server
        /// message. A body that is not JSON makes JObject.Parse throw to the caller.
        /// </summary>
        public int loadCompanyABShareInfo(NetworkService ns, ref globleInfoEntity ABData, ref string eMsg)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetCompanyABShareInfo(ns);          
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("公司AB股列表_网络请求接收完成");
                JObject jsonResult = JObject.Parse(HTTPresponse);
                // The reply is expected to carry a boolean "success"; the payload is under
                // "result", and the error details are under "errorCode" and "errorMsg".
                if (jsonResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("公司AB股列表_网络请求接收成功");
                    JToken jsonOper = jsonResult["result"];

                    if (HTTPresponse != null && jsonOper.HasValues)
                    {
                        // A result without a BoardDistinction entry is treated as having no data
                        // for this company.
                        if (Utility.GetMapStringValue(jsonOper, "BoardDistinction") == null)
                        {
                            m_Logger.Error("公司AB股列表_网络无对应数据");
                            ret = -1;
                        }
                        else
                        {
                            // ABData is replaced by the DAO's parsed object, so the caller's ref
                            // variable now points to a new instance.
                            ABData = splashDAO.GetCompanyABShareInfoFromYD(jsonOper);
                            if (ABData != null)
                            {
                                m_Logger.Info("公司AB股列表_数据缓存成功");
                            }
                            else
                            {
                                m_Logger.Error("公司AB股列表_数据存入失败"); 
                                ret = -1;
                            }

                        }



                        
                    }
                }
                else
                {
                    string errorCode = jsonResult["errorCode"].ToString();
                    string errorMsg = jsonResult["errorMsg"].ToString();
                    m_Logger.Info("公司AB股列表_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    // Only the message text goes back to the caller; the error code is only
                    // logged.
                    eMsg = Utility.convertBr(errorMsg);
                    ret = -2;
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills ABData and Context from the company name and code already in Context, using a
        /// fixed code in place of a network reply. "sA", "sB" and "hA" fill one side, and "sAB"
        /// fills both A and B. s_h_distinguish is 1 only for "hA". Any other value throws, and
        /// ABData must not be null.
        /// </summary>
        public void loadCompanyABTestShareInfo(ref globleInfoEntity ABData, string ABValue)
        {
            if (ABValue == "sA")
            {
                ABData.a_abbreviation = Context.companyfullname;
                ABData.a_code = Context.companycode;

                ABData.s_h_distinguish = 0;

                Context.a_b_distinguish = "A";
                Context.s_h_distinguish = 0;
                return;
            }

            if (ABValue == "sB")
            {
                ABData.b_abbreviation = Context.companyfullname;
                ABData.b_code = Context.companycode;

                ABData.s_h_distinguish = 0;
                Context.a_b_distinguish = "B";
                Context.s_h_distinguish = 0;
                return;
            }

            // A+B简称两个
            if (ABValue == "sAB")
            {
                ABData.a_abbreviation = Context.companyfullname;
                ABData.a_code = Context.companycode;

                ABData.b_abbreviation = Context.companyfullname;
                ABData.b_code = Context.companycode;

                ABData.s_h_distinguish = 0;
                Context.a_b_distinguish = "AB";
                Context.s_h_distinguish = 0;
                return;
            }


            if (ABValue == "hA")
            {
                ABData.a_abbreviation = Context.companyfullname;
                ABData.a_code = Context.companycode;

                ABData.s_h_distinguish = 1;
                Context.a_b_distinguish = "A";
                Context.s_h_distinguish = 1;
                return;
            }
            // Reached only when ABValue matches none of the four codes; the checks are
            // case-sensitive.
            throw new Exception("格式错误");
        }

        /// <summary>
        /// Posts only companyCode, with no accessToken, to the cloud URL. The path is appended
        /// directly with no slash, so Context.cloudUrl must end with its own separator. Returns
        /// null in place of an empty body, so callers test for null.
        /// </summary>
        public string GetCompanyABShareInfo(NetworkService ns)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("companyCode", Context.companycode);            
            string json = Utility.HttpCheckPost(Context.cloudUrl + "analyze/getCompanyABShareInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取公司AB股数据_取得返回数据，json=" + json);
            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }


        /// <summary>
        /// 上下文载入会议信息
        /// </summary>
        /// <returns></returns>
        public int savecurrentMeeting(NetworkService ns, ref IList<JToken> results, ref string eMsg)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetMeetingInfoFromYD(ns);

            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("首页会议信息_网络请求成功");
                JObject jsonDayResult = JObject.Parse(HTTPresponse);
                if (jsonDayResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("首页会议信息_网络请求接收成功");
                    JToken jsonTeam = jsonDayResult["result"];
                    // Children() turns a JSON array into its elements; each element is one meeting
                    // row.
                    results = jsonTeam.Children().ToList();

                    if (HTTPresponse != null && results.Count > 0)
                    {
                        m_Logger.Info("首页会议信息_数据缓存成功");
                    }
                    else
                    {
                        m_Logger.Info("首页会议信息_网络请求无数据");
                        //错误信息
                        ret = -2;
                    }
                }
                else
                {
                    string errorCode = jsonDayResult["errorCode"].ToString();
                    string errorMsg = jsonDayResult["errorMsg"].ToString();
                    m_Logger.Info("首页会议信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    eMsg = Utility.convertBr(errorMsg);
                    ret = -3;
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses Context.enterpriseUrl with a path that starts with a slash and sends the access
        /// token, unlike the AB-share request. The same null-for-empty rule applies.
        /// </summary>
        public string GetMeetingInfoFromYD(NetworkService ns)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("companyCode", Context.companycode);
            param.Add("accessToken", Context.accessToken);
            string json = Utility.HttpCheckPost(Context.enterpriseUrl + "/api/analyze/getStockholderMeetingInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取会议信息_取得返回数据，json=" + json);
            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }

        /// <summary>
        /// 载入议案信息
        /// </summary>
        /// <returns></returns>
        public int loadMotionInfo(string meetingid,ref ObservableCollection<motionInfoEntity> motionInfo)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetBillInfoFromYD(meetingid);
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("议案信息_网络请求成功");
                JObject jsonDayResult = JObject.Parse(HTTPresponse);
                if (jsonDayResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("议案信息_网络请求接收成功");
                    IList<JToken> results = jsonDayResult["result"].Children().ToList();

                    if (HTTPresponse != null && results.Count > 0)
                    {
                        //更新到上下文
                        motionInfo = splashDAO.GetMotionInfoListFromYD(meetingid, results);
                        if (motionInfo.Count > 0)
                        {
                            m_Logger.Info("议案信息_数据缓存成功");
                        }
                        else
                        {
                            m_Logger.Error("议案信息_数据缓存失败"); 
                            ret = -1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("议案信息_无数据");
                        ret = -2;
                    }
                }
                else
                {
                    string errorCode = jsonDayResult["errorCode"].ToString();
                    string errorMsg = jsonDayResult["errorMsg"].ToString();
                    m_Logger.Info("议案信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    ret = -3;
                }
            }
            return ret;
        }



        /// <summary>
        /// 取得议案数据
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public string GetBillInfoFromYD(string meeting_id)
        {
            HTTPRequestService hrs = new HTTPRequestService();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("meetingId", meeting_id);           
            param.Add("companyCode", Context.companycode);
            param.Add("accessToken", Context.accessToken);
            string json = Utility.HttpCheckPost(Context.enterpriseUrl + "/api/analyze/getBillInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取议案数据_取得返回数据，json=" + json);
            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }

        /// <summary>
        /// 取得互斥议案数据
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public string GetExclusiveBillInfoFromYD(string meeting_id)
        {
            HTTPRequestService hrs = new HTTPRequestService();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("meetingId", meeting_id);

            param.Add("companyCode", Context.companycode);
            param.Add("accessToken", Context.accessToken);

            string json = Utility.HttpCheckPost(Context.enterpriseUrl + "/api/analyze/getExclusiveBillInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取互斥议案_取得返回数据，json=" + json);

            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }

        /// <summary>
        /// 载入互斥议案信息
        /// </summary>
        /// <returns></returns>
        public int loadMutexMotionInfo(string meetingid, ref ObservableCollection<mutexMotionEntity> mutexmotionInfo)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetExclusiveBillInfoFromYD(meetingid);
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("互斥议案信息_网络请求成功");
                JObject jsonDayResult = JObject.Parse(HTTPresponse);
                if (jsonDayResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("互斥议案信息_网络请求接收成功");
                    IList<JToken> results = jsonDayResult["result"].Children().ToList();

                    if (HTTPresponse != null && results.Count > 0)
                    {
                        // The DAO builds the mutex rows for this meeting from the result array,
                        // and the ref argument is replaced only on this path.
                        mutexmotionInfo = splashDAO.GetMutexMotionInfoListFromYD(meetingid, results);
                        if (mutexmotionInfo.Count > 0)
                        {
                            m_Logger.Info("互斥议案信息_数据缓存成功");
                        }
                        else
                        {
                            m_Logger.Error("互斥议案信息_数据缓存失败");
                            ret = -1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("互斥议案信息_无数据");
                        ret = -2;
                    }
                }
                else
                {
                    // This branch logs the raw body if the parsed object is null; otherwise it
                    // logs the server's error code and message.
                    if (jsonDayResult == null)
                    {
                        m_Logger.Info("互斥议案信息_json解析失败，原文为" + HTTPresponse);
                    }
                    else
                    {
                        string errorCode = jsonDayResult["errorCode"].ToString();
                        string errorMsg = jsonDayResult["errorMsg"].ToString();
                        m_Logger.Info("互斥议案信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    }
                    //错误信息
                    ret = -2;
                }
            }
            return ret;
        }


        /// <summary>
        /// 取得董监高数据
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public string GetAttendMeetingInfoFromYD(string meeting_id)
        {
            HTTPRequestService hrs = new HTTPRequestService();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("meetingId", meeting_id);

            param.Add("companyCode", Context.companycode);
            param.Add("accessToken", Context.accessToken);

            string json = Utility.HttpCheckPost(Context.enterpriseUrl + "/api/analyze/getAttendMeetingInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取董监高出席情况_取得返回数据，json=" + json);

            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }

        /// <summary>
        /// 载入董监高信息
        /// </summary>
        /// <returns></returns>
        public int loadAttendMeetingInfo(string meetingid,ref ObservableCollection<directorsInfoEntity> directorsInfo)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetAttendMeetingInfoFromYD(meetingid);
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("董监高信息_网络请求成功");
                JObject jsonDayResult = JObject.Parse(HTTPresponse);
                if (jsonDayResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("董监高信息_网络请求接收成功");
                    IList<JToken> results = jsonDayResult["result"].Children().ToList();

                    if (HTTPresponse != null && results.Count > 0)
                    {
                        //更新到上下文
                        directorsInfo = splashDAO.GetAttendMeetingInfoListFromYD(meetingid, results);
                        if (directorsInfo.Count > 0)
                        {
                            m_Logger.Info("董监高信息_数据缓存成功");
                        }
                        else
                        {
                            m_Logger.Error("董监高信息_数据缓存失败"); 
                            ret = -1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("董监高信息_无数据");
                        ret = -2;
                    }
                }
                else
                {
                    string errorCode = jsonDayResult["errorCode"].ToString();
                    string errorMsg = jsonDayResult["errorMsg"].ToString();
                    m_Logger.Info("董监高信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    //错误信息
                    ret = -3;
                }
            }
            return ret;
        }

        /// <summary>
        /// 取得律师数据
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public string GetLawyerAttendMeetingInfoFromYD(string meeting_id)
        {
            HTTPRequestService hrs = new HTTPRequestService();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("meetingId", meeting_id);

            param.Add("companyCode", Context.companycode);
            param.Add("accessToken", Context.accessToken);

            string json = Utility.HttpCheckPost(Context.enterpriseUrl + "/api/analyze/getLawyerAttendMeetingInfo", param, Encoding.UTF8, 100000);
            m_Logger.Info("获取律师出席情况_取得返回数据，json=" + json);

            if (json.Length > 0)
            {
                return json;
            }
            return null;
        }

        /// <summary>
        /// 载入律师信息
        /// </summary>
        /// <returns></returns>
        public int loadLawyerAttendMeetingInfo(string meeting_id, ref ObservableCollection<lawyerEntity> lawyerInfoNet)
        {
            SplashScreenDAO splashDAO = new SplashScreenDAO();
            int ret = 0;
            HTTPresponse = GetLawyerAttendMeetingInfoFromYD(meeting_id);
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("律师信息_网络请求成功");
                JObject jsonDayResult = JObject.Parse(HTTPresponse);
                if (jsonDayResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("律师信息_网络请求接收成功");
                    IList<JToken> results = jsonDayResult["result"].Children().ToList();

                    if (HTTPresponse != null && results.Count > 0)
                    {
                        //更新到上下文
                        lawyerInfoNet = splashDAO.GetLawyerAttendMeetingInfoListFromYD(meeting_id, results);
                        if (lawyerInfoNet.Count > 0)
                        {
                            m_Logger.Info("律师信息_数据缓存成功");
                        }
                        else
                        {
                            m_Logger.Error("律师信息_数据缓存失败"); 
                            ret = -1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("律师信息_无数据");
                        ret = -2;
                    }
                }
                else
                {
                    string errorCode = jsonDayResult["errorCode"].ToString();
                    string errorMsg = jsonDayResult["errorMsg"].ToString();
                    m_Logger.Info("律师信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                    //错误信息
                    ret = -3;
                }
            }
            return ret;
        }


    }
    #endregion
}
