/*
 * Moves shareholder-meeting data between JSON returned by a remote service and a local SQLite
 * store. The ...FromYD methods map JToken lists into entity or DTO collections, the ...FromDB
 * methods read the same shapes back out of local tables, and the Add, Clear and Update helpers
 * write rows through DBService, usually as lists of TransactionStruct submitted in one call.
 * SplashScreenService supplies the freshly loaded lists, each with an int status, and performs
 * director matching, while this class decides what to delete and re-insert. Static Context is
 * shared state: it provides the user name stamped on every row, the company code and the current
 * meeting id, and GetCompanyABShareInfoFromYD writes the company share codes back into it. A
 * meeting is created by AddNewMeetingInfoToDB, which writes a meeting row plus a process row at 0,
 * is refreshed by UpdateSingleDataBasedOnChangeFlag when the remote version rises, and is removed
 * table by table by the Clear...FromAllDB methods.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using SolnoLor.Business.Services.Home;

namespace SolnoLor.Business.DAO.Home
{
    /// <summary>
    /// SplashScreenService的DAO，用于进行数据层操作
    /// </summary>
    public class SplashScreenDAO
    {
        #region 公司AB股信息
        /// <summary>
        /// 将接口返回的公司AB股信息转化为globle_info本地化实体
        /// </summary>
        /// <param name="result">接口返回的data部分内的公司数据</param>
        /// <returns>globleInfoEntity表结构数据</returns>
        public globleInfoEntity GetCompanyABShareInfoFromYD(JToken result)
        {
            // HasValues is false for a token without child tokens, such as an empty JSON object.
            // In that case no entity is built and Context keeps whatever share codes it held
            // before, so callers must be ready for a null result.
            if (!result.HasValues)
            {
                // Returning here also skips the Context assignments below, which is why a previous
                // company's codes can remain in Context after an empty response.
                return null;
            }

            // Each field is read by key through Utility.GetMapStringValue. Only s_h_distinguish is
            // numeric, and Convert.ToDecimal turns a null string into 0 but throws on text that is
            // not a number, so a malformed BoardDistinction aborts the whole mapping.
            globleInfoEntity globleData = new globleInfoEntity()
            {
                a_code = Utility.GetMapStringValue(result, "ASECURITYCODE"),
                a_abbreviation = Utility.GetMapStringValue(result, "ASECURITYSNAME"),
                b_code = Utility.GetMapStringValue(result, "BSECURITYCODE"),
                b_abbreviation = Utility.GetMapStringValue(result, "BSECURITYSNAME"),
                s_h_distinguish = Convert.ToDecimal(Utility.GetMapStringValue(result, "BoardDistinction"))
            };

            // The values are copied into static Context before anything is saved, so the rest of
            // the program sees the remote share codes even if refreshCompanyABShareInfo later
            // reports failure or is never called.
            Context.a_code = globleData.a_code;
            Context.b_code = globleData.b_code;
            Context.a_abbreviation = globleData.a_abbreviation;
            Context.b_abbreviation = globleData.b_abbreviation;
            Context.s_h_distinguish = globleData.s_h_distinguish;

            // The entity is returned unsaved; refreshCompanyABShareInfo is the step that writes it
            // to globle_info.
            return globleData;
        }

        /// <summary>
        /// 更新globle_info的AB股信息
        /// 规则：
        /// 1.判断globle_info表内是否存在数据
        /// 2.若存在更新，若无，插入
        /// </summary>
        /// <param name="data">AB股信息的本地化数据</param>
        /// <returns>更新正确性</returns>
        public bool refreshCompanyABShareInfo(globleInfoEntity data)
        {
            #region 判断存储过程所需变量

            // The whole table is read only to choose between insert and update, because
            // globle_info is handled as holding a single company row with no key column in either
            // statement.
            DataSet ds = DBService.QueryTrans("SELECT * FROM globle_info");

            // One parameter array serves both statements. The update text never refers to
            // @create_user, so that entry matters only for the insert. Both audit users are taken
            // from Context.username at call time.
            SQLiteParameter[] para = new SQLiteParameter[] { 
                    new SQLiteParameter("@a_code", data.a_code), 
                    new SQLiteParameter("@a_abbreviation", data.a_abbreviation), 
                    new SQLiteParameter("@b_code", data.b_code), 
                    new SQLiteParameter("@b_abbreviation", data.b_abbreviation), 
                    new SQLiteParameter("@s_h_distinguish", data.s_h_distinguish), 
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
            };
            
            #endregion

            // A true JudgeDs result is handled as the no-rows case, just as in the FromDB readers
            // of this class, so an empty table receives an insert and a table with any row
            // receives the update below.
            if (Utility.JudgeDs(ds))
            {
                // Insert
                // 更新至local数据库
                string SqlInsertCompany = @"insert into
                                                            globle_info 
                                                                    (a_code,
                                                                    a_abbreviation,
                                                                    b_code,
                                                                    b_abbreviation,
                                                                    s_h_distinguish,
                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time)
                                                            values
                                                                    (@a_code,
                                                                    @a_abbreviation,
                                                                    @b_code,
                                                                    @b_abbreviation,
                                                                    @s_h_distinguish,
                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
                // Success is judged by the affected-row count returned by DBService. The
                // single-row insert gives 1, and anything not above zero falls through to false
                // without a log entry.
                if (DBService.excuteTransNoCommit(SqlInsertCompany, para) > 0)
                {
                    m_Logger.Info("系统表_AB股数据_插入成功");
                    return true;
                }
                else
                {
                    // A failed insert is reported only through the false result; nothing is logged
                    // and Context has already been changed by GetCompanyABShareInfoFromYD.
                    return false;
                }
            }
            else
            {
                // Update
                // 更新至local数据库
                string SqlUpdateCompany = @"update
                                                    globle_info 
                                                            set a_code = @a_code,
                                                                    a_abbreviation = @a_abbreviation,
                                                                    b_code = @b_code,
                                                                    b_abbreviation = @b_abbreviation,
                                                                    s_h_distinguish = @s_h_distinguish,
                                                                    update_user = @update_user,
                                                                    update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

                // The update has no WHERE clause, so it rewrites every row of globle_info. With
                // one stored row the count is 1 and the method returns true, and if the table was
                // emptied after the read above the count is 0 and the result is false.
                if (DBService.excuteTransNoCommit(SqlUpdateCompany, para) > 0)
                {
                    m_Logger.Info("系统表_AB股数据_更新成功");
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region 编号055：首页（SplashScreen）
        /// <summary>
        /// 获取可以保留的董监高数据
        /// </summary>
        /// <param name="item">需要比较操作匹配但未匹配成功的实体对象</param>
        /// <returns>更新后的数据</returns>
        public directorsInfoEntity GetMatchedDirectorDataFromDBHistory(directorsInfoEntity item)
        {
            // The director is looked up by id and name together, and only rows already confirmed
            // by local matching, meaning if_matching equal to 1, are eligible as a source.
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@directors_id", item.directors_id), 
                    new SQLiteParameter("@directors_name", item.directors_name),
                    new SQLiteParameter("@if_matching", 1), 
            };

            // 取出历史本地directors_info表的经过本地匹配过的数据
            string SqlQueryDirectors = "SELECT * FROM directors_info_table where meeting_id <> @meeting_id and directors_id = @directors_id and directors_name = @directors_name and if_matching = @if_matching order by update_time desc limit 1";
            // meeting_id <> @meeting_id excludes the meeting being processed, and ordering by
            // update_time descending with limit 1 picks the most recently updated confirmed row
            // from any other meeting. Because update_time is written as sortable text of the form
            // year-month-day hour:minute:seconds, the text order matches time order.
            DataSet ds_directors = DBService.QueryTrans(SqlQueryDirectors, sqlParams);

            // A false JudgeDs result means at least one row came back. With no usable history the
            // item goes back unchanged, keeping its own certificate_id and if_matching values.
            if (!Utility.JudgeDs(ds_directors))
            {
                // 转换为业务逻辑存储的实体类
                directorsInfoEntity directorsCheckedData = ModelHandler<directorsInfoEntity>.FillModel(ds_directors.Tables[0].Rows[0]);
                // Only certificate_id is copied from the history row, and the item is then flagged
                // as matched. The item is changed in place and the same instance is returned, so
                // the caller's object and the return value are the same object.
                item.certificate_id = directorsCheckedData.certificate_id;
                item.if_matching = 1;
            }

            return item;
        }

        /// <summary>
        /// 获取本地保存的会议List
        /// </summary>
        /// <returns>会议List</returns>
        public ObservableCollection<MeetingInfoNetDTO> GetMeetingInfoListFromDB()
        {
            // Every stored meeting is returned. The query has no company_code filter, so meetings
            // saved under other company codes are included too.
            string sql = "SELECT * FROM meeting_info_table";
            DataSet ds = DBService.QueryTrans(sql);

            // An empty table yields a new empty collection rather than null, so the set
            // comparisons done by callers between stored and remote meetings work without a null
            // check.
            if (Utility.JudgeDs(ds))
            {
                return new ObservableCollection<MeetingInfoNetDTO>();
            }

            // ModelHandler builds one DTO per row of the first result table, matching columns to
            // DTO properties.
            ObservableCollection<MeetingInfoNetDTO> MeetingList = ModelHandler<MeetingInfoNetDTO>.FillModel(ds);

            return MeetingList;
        }

        /// <summary>
        /// 获取会议基本信息DTO集合
        /// </summary>
        /// <param name="results">会议基本信息</param>
        /// <returns>会议基本信息的DTO集合</returns>
        public ObservableCollection<MeetingInfoNetDTO> GetMeetingInfoListFromYD(IList<JToken> results)
        {
            // One DTO is built per JSON element in list order. Duplicate meetingId values are not
            // merged here, and the Single lookups in ClearDataBasedOnChangeFlag later expect each
            // id once.
            ObservableCollection<MeetingInfoNetDTO> MeetingList = new ObservableCollection<MeetingInfoNetDTO>();

            foreach (JToken eachMeeting in results)
            {
                MeetingInfoNetDTO MeetingInfoData = new MeetingInfoNetDTO();
                MeetingInfoData.meeting_id = Utility.GetMapStringValue(eachMeeting, "meetingId");
                // meetingStatus and version are the only numeric fields. A null string becomes 0,
                // but non-numeric text makes Convert throw, and one bad element then loses the
                // whole list.
                MeetingInfoData.meeting_status = Convert.ToDecimal(Utility.GetMapStringValue(eachMeeting, "meetingStatus"));
                MeetingInfoData.meeting_name = Utility.GetMapStringValue(eachMeeting, "meetingName");
                MeetingInfoData.conven_date = Utility.GetMapStringValue(eachMeeting, "conveneDate");
                MeetingInfoData.conven_datetime = Utility.GetMapStringValue(eachMeeting, "conveneTime");
                MeetingInfoData.plan_time = Utility.GetMapStringValue(eachMeeting, "planUse");
                MeetingInfoData.a_register_date = Utility.GetMapStringValue(eachMeeting, "aRegisterDate");
                MeetingInfoData.b_register_date = Utility.GetMapStringValue(eachMeeting, "bRegisterDate");
                MeetingInfoData.notice_time = Utility.GetMapStringValue(eachMeeting, "noticeTime");
                MeetingInfoData.conven_place = Utility.GetMapStringValue(eachMeeting, "convenPlace");
                MeetingInfoData.meeting_contacts = Utility.GetMapStringValue(eachMeeting, "meetingContacts");
                MeetingInfoData.recorder = Utility.GetMapStringValue(eachMeeting, "recorder");
                MeetingInfoData.vote_counter = Utility.GetMapStringValue(eachMeeting, "voteCounter");
                MeetingInfoData.scrutiteer = Utility.GetMapStringValue(eachMeeting, "scrutiteer");
                MeetingInfoData.convener = Utility.GetMapStringValue(eachMeeting, "convener");
                MeetingInfoData.persenter = Utility.GetMapStringValue(eachMeeting, "persenter");
                MeetingInfoData.lockStatus = Utility.GetMapStringValue(eachMeeting, "lockStatus");
                // version is the number UpdateSingleDataBasedOnChangeFlag compares with the stored
                // meeting version; for example, a remote 5 against a stored 4 triggers the motion
                // rebuild, while 4 against 4 does not.
                MeetingInfoData.version = Convert.ToInt32(Utility.GetMapStringValue(eachMeeting, "version"));

                MeetingList.Add(MeetingInfoData);
            }

            return MeetingList;
        }

        /// <summary>
        /// 获取本次会议全部议案信息的DTO集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <param name="results">会议议案（二级级议案）</param>
        /// <returns>会议全部议案信息的DTO集合</returns>
        public ObservableCollection<motionInfoEntity> GetMotionInfoListFromYD(string meeting_id, IList<JToken> results)
        {
            // The meeting id comes from the argument rather than from the JSON, so every motion in
            // the resulting list is tied to the meeting the caller names.
            ObservableCollection<motionInfoEntity> motionList = new ObservableCollection<motionInfoEntity>();

            foreach (JToken eachbillList in results)
            {
                motionInfoEntity oneMotionInfo = new motionInfoEntity();
                oneMotionInfo.meeting_id = meeting_id;
                oneMotionInfo.motion_id = Utility.GetMapStringValue(eachbillList, "motionId");
                // pMotionId links a motion to its parent motion. It is stored as given, with no
                // check that the parent appears in the same list.
                oneMotionInfo.father_motion_id = Utility.GetMapStringValue(eachbillList, "pMotionId");
                oneMotionInfo.motion_no = Utility.GetMapStringValue(eachbillList, "motionNo");
                oneMotionInfo.motion_name = Utility.GetMapStringValue(eachbillList, "motionName");
                // Six fields pass through Convert.ToDecimal. A null string becomes 0 and
                // non-numeric text throws, which discards the whole list, not just the bad
                // element.
                oneMotionInfo.motion_type = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "motionType"));
                oneMotionInfo.need_vote = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "needVote"));
                oneMotionInfo.mutex_motion = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "mutexMotion"));
                oneMotionInfo.election_type = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "electionMethod"));
                oneMotionInfo.select_person_num = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "electionNumber"));
                oneMotionInfo.bill_no_sort = Convert.ToDecimal(Utility.GetMapStringValue(eachbillList, "billNoSort"));
                // Both audit users are set to Context.username on the entity, but AddMotionData
                // binds Context.username again when inserting, so the table value comes from
                // Context at insert time.
                oneMotionInfo.update_user = Context.username;
                oneMotionInfo.create_user = Context.username;
                motionList.Add(oneMotionInfo);
            }

            return motionList;
        }

        /// <summary>
        /// 获取本地的会议议案表数据
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <returns>本次会议的议案数据集合</returns>
        public ObservableCollection<motionInfoEntity> GetMotionInfoListFromDB(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id)
                };

            // Returns every motion stored for the meeting, parents and children alike, in whatever
            // order the table yields.
            string strSql = "SELECT * FROM motion_info_table where meeting_id = @meeting_id";

            DataSet ds = DBService.QueryTrans(strSql, sqlParams);

            // No rows gives an empty collection, which UpdateSingleDataBasedOnChangeFlag relies on
            // when it diffs stored motions against the newly loaded ones.
            if (Utility.JudgeDs(ds))
            {
                return new ObservableCollection<motionInfoEntity>();
            }

            return ModelHandler<motionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 获取本次会议互斥议案信息的Entity集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <param name="results">会议互斥议案信息</param>
        /// <returns>本次会议互斥议案信息的Entity集合</returns>
        public ObservableCollection<mutexMotionEntity> GetMutexMotionInfoListFromYD(string meeting_id, IList<JToken> results)
        {
            // Each element becomes one mutex entry tagged with the caller's meeting id.
            ObservableCollection<mutexMotionEntity> mutexBillList = new ObservableCollection<mutexMotionEntity>();

            foreach (JToken eachexclusiveBillList in results)
            {
                mutexMotionEntity oneExclusiveBillInfo = new mutexMotionEntity();
                oneExclusiveBillInfo.meeting_id = meeting_id;
                // The JSON key is billId but the value is stored as motion_id; entries sharing a
                // group_id belong to the same group in mutex_motion_table.
                oneExclusiveBillInfo.motion_id = Utility.GetMapStringValue(eachexclusiveBillList, "billId"); ;
                oneExclusiveBillInfo.group_id = Utility.GetMapStringValue(eachexclusiveBillList, "groupId");
                oneExclusiveBillInfo.update_user = Context.username;
                oneExclusiveBillInfo.create_user = Context.username;
                mutexBillList.Add(oneExclusiveBillInfo);
            }

            return mutexBillList;
        }

        /// <summary>
        /// 获取董监高出席会议情况的Entity集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <param name="results">董监高出席情况</param>
        /// <returns>本次会议董监高出席情况的Entity集合</returns>
        public ObservableCollection<directorsInfoEntity> GetAttendMeetingInfoListFromYD(string meeting_id, IList<JToken> results)
        {
            // One director entity is built per element, with audit users from Context.username.
            ObservableCollection<directorsInfoEntity> DirectorsInfoNet = new ObservableCollection<directorsInfoEntity>();

            foreach (JToken eachdirectors in results)
            {
                directorsInfoEntity oneDirectorsInfo = new directorsInfoEntity();
                oneDirectorsInfo.meeting_id = meeting_id;
                oneDirectorsInfo.directors_id = Utility.GetMapStringValue(eachdirectors, "directorsId");
                // number_id is the element's 1-based position in the JSON list, found with
                // IndexOf; the third element gets 3. AddDirectorsData recomputes the number from
                // list position when saving, so this value only matters before that.
                oneDirectorsInfo.number_id = results.IndexOf(eachdirectors) + 1;
                oneDirectorsInfo.directors_name = Utility.GetMapStringValue(eachdirectors, "directorsName");
                oneDirectorsInfo.directors_position = Utility.GetMapStringValue(eachdirectors, "directorsPosition");
                oneDirectorsInfo.directors_identity = Utility.GetMapStringValue(eachdirectors, "directorsIdentity");
                // certificate_id is taken from the JSON here; GetMatchedDirectorDataFromDBHistory
                // can later replace it with a value confirmed in another meeting.
                oneDirectorsInfo.certificate_id = Utility.GetMapStringValue(eachdirectors, "certificate");
                // officeStatus is the one numeric field checked for null or empty before
                // conversion, so a missing status falls back to the default instead of throwing
                // the way a missing meetingStatus would.
                if (!string.IsNullOrEmpty(Utility.GetMapStringValue(eachdirectors, "officeStatus")))
                {
                    oneDirectorsInfo.attend_status = Convert.ToDecimal(Utility.GetMapStringValue(eachdirectors, "officeStatus"));
                }
                else
                {
                    // 为null时默认为4（董监高未参加情形）
                    oneDirectorsInfo.attend_status = 4;
                }
                // absenceReason is stored as text without conversion, so an empty or null value
                // passes through as is.
                oneDirectorsInfo.non_attendance = Utility.GetMapStringValue(eachdirectors, "absenceReason");
                oneDirectorsInfo.update_user = Context.username;
                oneDirectorsInfo.create_user = Context.username;
                DirectorsInfoNet.Add(oneDirectorsInfo);
            }

            return DirectorsInfoNet;
        }

        /// <summary>
        /// 获取本地保存的董监高出席情况的Entity集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <returns>董监高出席会议情况的Entity集合</returns>
        public ObservableCollection<directorsInfoEntity> GetDirectorsInfoListFromDB(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id)
                };

            string strSql = "SELECT * FROM directors_info_table where meeting_id = @meeting_id";

            DataSet ds = DBService.QueryTrans(strSql, sqlParams);

            // Like the other FromDB readers, an empty table gives an empty collection rather than
            // null.
            if (Utility.JudgeDs(ds))
            {
                return new ObservableCollection<directorsInfoEntity>();
            }

            ObservableCollection<directorsInfoEntity> directorsInfoList = ModelHandler<directorsInfoEntity>.FillModel(ds);

            return directorsInfoList;
        }

        /// <summary>
        /// 获取律师出席会议情况的Entity集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <param name="results">律师出席情况</param>
        /// <returns>本次会议董律师出席情况的Entity集合</returns>
        public ObservableCollection<lawyerEntity> GetLawyerAttendMeetingInfoListFromYD(string meeting_id, IList<JToken> results)
        {
            ObservableCollection<lawyerEntity> LawyerInfoList = new ObservableCollection<lawyerEntity>();
            // The counter starts at 1 and increases once per element, so client_lawyer_id values
            // run 1, 2, 3 in JSON order regardless of lawyer_id.
            int lawyerCounter = 1;

            foreach (JToken eachdirectors in results)
            {
                lawyerEntity oneLawyerInfo = new lawyerEntity();
                oneLawyerInfo.meeting_id = meeting_id;
                // Lawyer entries are read with the same directorsId and directorsName keys that
                // the director mapping uses, plus lawyerCompany.
                oneLawyerInfo.lawyer_id = Utility.GetMapStringValue(eachdirectors, "directorsId");
                oneLawyerInfo.client_lawyer_id = lawyerCounter++;
                oneLawyerInfo.lawyer_name = Utility.GetMapStringValue(eachdirectors, "directorsName");
                oneLawyerInfo.lawyer_company = Utility.GetMapStringValue(eachdirectors, "lawyerCompany");
                oneLawyerInfo.update_user = Context.username;
                oneLawyerInfo.create_user = Context.username;
                LawyerInfoList.Add(oneLawyerInfo);
            }

            return LawyerInfoList;
        }

        /// <summary>
        /// 获取律师出席会议情况的DTO集合
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <returns>董律师出席会议情况的DTO集合</returns>
        private ObservableCollection<lawyerEntity> GetLawyerInfoListFromDB(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id)
                };

            string strSql = "SELECT * FROM lawyer_table where meeting_id = @meeting_id";

            DataSet ds = DBService.QueryTrans(strSql, sqlParams);

            // No stored lawyers gives an empty collection rather than null.
            if (Utility.JudgeDs(ds))
            {
                return new ObservableCollection<lawyerEntity>();
            }

            ObservableCollection<lawyerEntity> lawyerInfoList = ModelHandler<lawyerEntity>.FillModel(ds);

            return lawyerInfoList;
        }

        /// <summary>
        /// 更新本地与线上交集会议的基本信息
        /// </summary>
        /// <param name="BothData">交集</param>
        /// <param name="DBData">本地数据</param>
        /// <param name="NetData">线上数据</param>
        public void ClearDataBasedOnChangeFlag(IEnumerable<MeetingInfoNetDTO> BothData, ObservableCollection<MeetingInfoNetDTO> DBData, ObservableCollection<MeetingInfoNetDTO> NetData)
        {
            SplashScreenService SplashSer = new SplashScreenService();

            // Each meeting in the intersection is refreshed from its remote copy only; motions,
            // directors and lawyers are not touched here, unlike in
            // UpdateSingleDataBasedOnChangeFlag.
            foreach (MeetingInfoNetDTO item in BothData)
            {
                // 同步会议基本信息
                string thisMeeting_id = item.meeting_id;
                // Single throws unless the id occurs exactly once in the stored list, and the next
                // line demands the same of the remote list, so neither list may contain duplicate
                // meeting ids.
                MeetingInfoNetDTO MeetingDataDB = DBData.Single(i => i.meeting_id == thisMeeting_id);
                MeetingInfoNetDTO MeetingDataNet = NetData.Single(i => i.meeting_id == thisMeeting_id);

                // UpdateMeetingData overwrites every basic field, version included, with the
                // remote values, so afterwards the stored version equals the remote one.
                UpdateMeetingData(MeetingDataNet);
                m_Logger.Info("会议信息-交集_更新会议基本信息");
            }
        }

        /// <summary>
        /// 会议数据更新操作
        /// </summary>
        /// <param name="MeetingDataNet">线上会议基本信息</param>
        /// <param name="MeetingDataDB">线下会议离线数据</param>
        public void UpdateSingleDataBasedOnChangeFlag(MeetingInfoNetDTO MeetingDataNet, meetingInfoEntity MeetingDataDB)
        {
            SplashScreenService SplashSer = new SplashScreenService();

            // 当前会议ID
            string thisMeeting_id = Context.currentMeetingID;

            // The meeting row, including its version, is overwritten first. The comparison below
            // still sees the old number because MeetingDataDB is the in-memory copy read before
            // this call, not a fresh query. The id used for everything below comes from
            // Context.currentMeetingID, so the caller must have set it to this same meeting.
            UpdateMeetingData(MeetingDataNet);

            #region 议案数据更新操作
            // Motion data is rebuilt only when the remote version is strictly higher: remote 7
            // against stored 6 rebuilds, while an equal or lower remote version goes straight to
            // the director step.
            if (MeetingDataNet.version > MeetingDataDB.version)
            {
                m_Logger.Info("会议信息-交集_检测到Version改变");
                #region 议案数据检查
                // 原先的本地数据
                ObservableCollection<motionInfoEntity> motionInfoListAfter = new ObservableCollection<motionInfoEntity>();
                // The stored motions are read before anything is deleted so they can be diffed
                // against the freshly loaded list.
                motionInfoListAfter = GetMotionInfoListFromDB(thisMeeting_id);

                #region 议案数据检查
                ObservableCollection<motionInfoEntity> motionInfoList = new ObservableCollection<motionInfoEntity>();
                // loadMotionInfo fills motionInfoList through ref and returns a status. Statuses 0
                // and -2 let the rebuild go ahead; any other status leaves every stored motion and
                // vote table as it was.
                int billStatus = SplashSer.loadMotionInfo(thisMeeting_id, ref motionInfoList);

                // The comparer defines motion equality for the Except below, so its rules decide
                // which stored motions count as removed.
                motionInfoEntityComparer motionCompare = new motionInfoEntityComparer();

                if ((billStatus == 0) || (billStatus == -2))
                {
                    // 互斥议案数据检查
                    ObservableCollection<mutexMotionEntity> mutexMotionInfoList = new ObservableCollection<mutexMotionEntity>();
                    // The mutex list must also load with status 0 or -2; if it does not, the
                    // rebuild is skipped even though the motions loaded.
                    int mutexMotionStatus = SplashSer.loadMutexMotionInfo(thisMeeting_id, ref mutexMotionInfoList);

                    if ((mutexMotionStatus == 0) || (mutexMotionStatus == -2))
                    {

                        // 删除少的识别
                        IEnumerable<motionInfoEntity> deleteMotionList = motionInfoListAfter.Except(motionInfoList, motionCompare);

                        // 删除被删除议案的回避参会议案
                        if (deleteMotionList.Count() > 0)
                        {
                            // Avoid-voter rows are deleted by motion_id only for motions missing
                            // from the new list; with stored motions A, B and C and loaded motions
                            // A and C, only B's rows go. Rows for surviving motions are kept.
                            ClearAvoidVoterDataBasedOnMotionID(deleteMotionList);
                        }

                        // From here the meeting's vote-related tables are emptied and its motions
                        // and mutex groups are replaced by the loaded lists, so vote and count
                        // data tied to the old motions is discarded, not carried over.
                        ClearMotionNetCountDetailData(thisMeeting_id);
                        ClearHolderVoteDetailData(thisMeeting_id);
                        // Mutex rows are deleted before the new ones are inserted; running the
                        // insert first would let the delete remove the fresh rows as well.
                        ClearMutexMotionData(thisMeeting_id);
                        AddMutexMotionData(mutexMotionInfoList);

                        // Motions follow the same delete-then-insert order for the same reason.
                        ClearMotionData(thisMeeting_id);
                        AddMotionData(motionInfoList);
                        // The remaining clears remove network vote details, conflict management
                        // rows, network voters and network vote info for the meeting, all keyed by
                        // meeting_id.
                        ClearNetVoteDetailData(thisMeeting_id);
                        ClearLiveNetConflictManageData(thisMeeting_id);
                        ClearNetworkVotersData(thisMeeting_id);
                        ClearNetworkVoteInfo(thisMeeting_id);
                        ClearMotionNetCountDetail(thisMeeting_id);
                        // Last, the meeting's process code is lowered to 130 if it is above that;
                        // ChangeMeetingProcess never raises it, so a meeting at or below 130 keeps
                        // its code.
                        ChangeMeetingProcess(thisMeeting_id, 130);
                    }
                }
                #endregion
                #endregion
            }
            #endregion

            #region 董监高匹配操作
            // Directors are re-synchronised on every call, whatever the versions. The stored rows
            // are read first so that earlier local matches can be carried into the new list.
            ObservableCollection<directorsInfoEntity> directorsInfoListAfter = new ObservableCollection<directorsInfoEntity>();
            directorsInfoListAfter = GetDirectorsInfoListFromDB(thisMeeting_id);
            ObservableCollection<directorsInfoEntity> directorsInfoList = new ObservableCollection<directorsInfoEntity>();
            ObservableCollection<directorsInfoEntity> directorsInfoListToMatch = new ObservableCollection<directorsInfoEntity>();

            // As with motions, status 0 or -2 lets the director rewrite proceed; any other status
            // leaves the stored director rows untouched.
            int directorsStatus = SplashSer.loadAttendMeetingInfo(thisMeeting_id, ref directorsInfoList);

            // SplashScreenService combines the stored and loaded lists into the list to save, and
            // its second step may replace that list through ref. The stored rows are then deleted
            // pair by pair and the combined list inserted; the delete must come first, or rows
            // just inserted with the same meeting and director ids would be removed too.
            if ((directorsStatus == 0) || (directorsStatus == -2))
            {
                // 开始执行匹配操作
                directorsInfoListToMatch = SplashSer.PrepareDirectorsMatchingList(directorsInfoListAfter, directorsInfoList);
                // 再匹配操作
                SplashSer.CompileDirectorsMatchingList(ref directorsInfoListToMatch);
                // 清除
                ClearDirectorsInfoFromDirectorsInfoTable(directorsInfoListAfter);
                // 传值
                AddDirectorsData(directorsInfoListToMatch);
                m_Logger.Info("董监高_匹配并更新完成");
            }
            #endregion

            #region 律师数据
            ObservableCollection<lawyerEntity> lawyerInfoListBefore = new ObservableCollection<lawyerEntity>();
            // When the flag is 0 and the load is usable (status 0, or -2 for no lawyers), the local
            // lawyers are cleared and replaced by the loaded list.
            lawyerInfoListBefore = GetLawyerInfoListFromDB(thisMeeting_id);
            ObservableCollection<lawyerEntity> lawyerInfoList = new ObservableCollection<lawyerEntity>();
            // The lawyer load runs on every call; whether its result is written depends on the
            // stored flag and on this status.
            int lawyerStatus = SplashSer.loadLawyerAttendMeetingInfo(thisMeeting_id, ref lawyerInfoList);
            
            // 条件：新会议json中本次会议的律师配置标识应为：lawyerchangeflag == 0（代表线上配置律师和线下配置律师完全一致）。若新会议json中本次会议的律师配置标识 不为"0"，则线下保存的本次会议的律师信息将不会被覆盖，而是保存线下已编辑的律师信息
            if (MeetingDataDB.lawyer_change_flag == 0 && (lawyerStatus == 0 || lawyerStatus == -2))
            {
                m_Logger.Info("会议信息-律师_同步网络律师信息");
                // All of the meeting's lawyer rows are deleted before the insert, so the stored
                // client_lawyer_id values restart from 1 as numbered by
                // GetLawyerAttendMeetingInfoListFromYD.
                ClearLawyerData(thisMeeting_id);
                AddLawyerData(lawyerInfoList);
            }
            else
            {
                // Any nonzero flag, or a status other than 0 and -2, keeps the stored lawyers; for
                // example flag 1 with status 0 still takes this branch.
                m_Logger.Info("会议信息-律师_本地律师信息已改变");
            }
            #endregion
        }

        /// <summary>
        /// 获取当前的NetData中的各会议迄今最新的LockStatus状态
        /// </summary>
        /// <param name="NetData">NetData</param>
        /// <returns>当前的NetData中的各会议迄今最新的MeetingID状态</returns>
        public Dictionary<string, int> GetLockStatusFromNetData(ObservableCollection<MeetingInfoNetDTO> NetData)
        {
            // Only meetings whose lockStatus is "0" get an entry, so every value in the dictionary
            // is 0 and an absent key means the meeting had a different lockStatus.
            Dictionary<string, int> Patterns = new Dictionary<string, int>();

            // 取得本次全部的会议解锁状态（不能做Conveen_datetime的判定，因为之后进来的会议会矛盾）
            foreach (MeetingInfoNetDTO meeting in NetData)
            {
                // 会议解锁
                if (meeting.lockStatus == "0")
                {
                    string strKey = meeting.meeting_id;
                    int intValue = int.Parse(meeting.lockStatus);
                    // Dictionary.Add throws on a repeated key, so NetData must not contain two "0"
                    // entries with the same meeting_id.
                    Patterns.Add(strKey, intValue);
                }
            }

            return Patterns;
        }

        /// <summary>
        /// 获取当前的NetData中的各会议迄今最新的MeetingID的列表
        /// </summary>
        /// <param name="NetData">NetData</param>
        /// <returns>当前的NetData中的各会议迄今最新的MeetingID迄今最新的MeetingID的LIST数据</returns>
        public List<string> GetNetListFromNetData(ObservableCollection<MeetingInfoNetDTO> NetData)
        {
            // 取得本次全部的会议ID
            List<string> Pattern = new List<string>();

            // Ids are copied in NetData order with duplicates kept, so the list has exactly as
            // many entries as NetData.
            foreach (MeetingInfoNetDTO meeting in NetData)
            {
                Pattern.Add(meeting.meeting_id);
            }

            return Pattern;
        }

        /// <summary>
        /// 新增会议数据
        /// </summary>
        /// <param name="NetDataOnly">新增会议的数据</param>
        public void AddNewMeetingDataToDB(IEnumerable<MeetingInfoNetDTO> NetDataOnly)
        {
            SplashScreenService SplashSer = new SplashScreenService();

            // Each new meeting is written as a meeting row and process row first, then its
            // motions, mutex groups, directors and lawyers, each with its own DBService call.
            foreach (MeetingInfoNetDTO item in NetDataOnly)
            {
                // 新增会议基本信息
                AddNewMeetingInfoToDB(item);
                // 新增议案
                ObservableCollection<motionInfoEntity> motionInfoList = new ObservableCollection<motionInfoEntity>();
                // The status from loadMotionInfo is not checked; only a non-empty ref list leads
                // to an insert, so an empty or failed load just writes no motions.
                SplashSer.loadMotionInfo(item.meeting_id, ref motionInfoList);
                if (motionInfoList.Count > 0)
                {
                    AddMotionData(motionInfoList);
                }

                // 新增互斥议案
                ObservableCollection<mutexMotionEntity> mutexMotionInfoList = new ObservableCollection<mutexMotionEntity>();
                // Mutex groups follow the same rule: inserted only when the loaded list is
                // non-empty.
                SplashSer.loadMutexMotionInfo(item.meeting_id, ref mutexMotionInfoList);
                if (mutexMotionInfoList.Count > 0)
                {
                    AddMutexMotionData(mutexMotionInfoList);
                }

                //新增董监高出席情况
                ObservableCollection<directorsInfoEntity> directorsInfoList = new ObservableCollection<directorsInfoEntity>();
                // Directors loaded for a new meeting are saved without the matching step used on
                // update, keeping whatever certificate_id and if_matching the loaded entities
                // carry.
                SplashSer.loadAttendMeetingInfo(item.meeting_id, ref directorsInfoList);
                if (directorsInfoList.Count() > 0)
                {
                    AddDirectorsData(directorsInfoList);
                }

                //新增律师出席情况
                ObservableCollection<lawyerEntity> lawyerInfoList = new ObservableCollection<lawyerEntity>();
                // Lawyers are inserted only on status 0; unlike the update path, -2 does not count
                // here, and the list size is not checked.
                if (SplashSer.loadLawyerAttendMeetingInfo(item.meeting_id, ref lawyerInfoList) == 0)
                {
                    AddLawyerData(lawyerInfoList);
                }
            }
        }

        /// <summary>
        /// 新增会议数据-基于现有会议选择
        /// </summary>
        /// <param name="item">选中的会议数据对象</param>
        public void AddNewMeetingSingleDataToDB(MeetingInfoNetDTO item)
        {
            // Runs the same sequence as one iteration of AddNewMeetingDataToDB, for a single
            // chosen meeting.
            SplashScreenService SplashSer = new SplashScreenService();

            // 新增会议
            AddNewMeetingInfoToDB(item);

            #region 新增议案
            ObservableCollection<motionInfoEntity> motionInfoList = new ObservableCollection<motionInfoEntity>();
            // As in the batch version, success is judged by a non-empty list, not by the returned
            // status.
            SplashSer.loadMotionInfo(item.meeting_id, ref motionInfoList);
            if (motionInfoList.Count > 0)
            {
                AddMotionData(motionInfoList);
            }
            #endregion

            #region 新增互斥议案
            ObservableCollection<mutexMotionEntity> mutexMotionInfoList = new ObservableCollection<mutexMotionEntity>();
            SplashSer.loadMutexMotionInfo(item.meeting_id, ref mutexMotionInfoList);
            if (mutexMotionInfoList.Count > 0)
            {
                AddMutexMotionData(mutexMotionInfoList);
            }
            #endregion

            #region 新增董监高出席情况
            ObservableCollection<directorsInfoEntity> directorsInfoList = new ObservableCollection<directorsInfoEntity>();
            SplashSer.loadAttendMeetingInfo(item.meeting_id, ref directorsInfoList);
            if (directorsInfoList.Count() > 0)
            {
                AddDirectorsData(directorsInfoList);
            }
            #endregion

            #region 新增律师出席数据
            ObservableCollection<lawyerEntity> lawyerInfoList = new ObservableCollection<lawyerEntity>();
            // Only status 0 leads to an insert of the lawyer rows.
            if (SplashSer.loadLawyerAttendMeetingInfo(item.meeting_id, ref lawyerInfoList) == 0)
            {
                AddLawyerData(lawyerInfoList);
            }
            #endregion
        }

        /// <summary>
        /// 保存会议基本信息至本地数据库
        /// </summary>
        /// <param name="item">本次待更新的会议信息</param>
        public void AddNewMeetingInfoToDB(MeetingInfoNetDTO item)
        {
            // Both inserts are collected into one list and handed to DBService in a single call,
            // so the meeting row and its process row are submitted together.
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            #region meeting_info操作
            // 保存至数据库
            SQLiteParameter[] sqlParamsInsert1 = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@company_code", Context.companycode),
                    new SQLiteParameter("@meeting_name", item.meeting_name), 
                    new SQLiteParameter("@meeting_status", item.meeting_status), 
                    new SQLiteParameter("@conven_date", item.conven_date), 
                    new SQLiteParameter("@conven_datetime", item.conven_datetime), 
                    new SQLiteParameter("@plan_time", item.plan_time),
                    new SQLiteParameter("@notice_time", item.notice_time),
                    new SQLiteParameter("@a_register_date", item.a_register_date),
                    new SQLiteParameter("@b_register_date", item.b_register_date),
                    new SQLiteParameter("@conven_place", item.conven_place), 
                    new SQLiteParameter("@meeting_contacts", item.meeting_contacts), 
                    new SQLiteParameter("@recorder", item.recorder), 
                    new SQLiteParameter("@vote_counter", item.vote_counter),
                    new SQLiteParameter("@scrutiteer", item.scrutiteer),
                    new SQLiteParameter("@convener", item.convener),
                    new SQLiteParameter("@persenter", item.persenter),
                    new SQLiteParameter("@version", item.version),
                    new SQLiteParameter("@lawyer_change_flag",DbType.AnsiString),
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
            };

            // company_code comes from Context.companycode rather than the DTO, so the meeting is
            // filed under whichever company is current when this runs; both timestamps come from
            // SQLite's local time with fractional seconds.
            TransactionStruct insertMeeting = new TransactionStruct(@"insert into
                                                            meeting_info_table 
                                                                    (meeting_id,
                                                                    company_code,
                                                                    meeting_name,
                                                                    meeting_status,
                                                                    conven_date,
                                                                    conven_datetime,
                                                                    plan_time,
                                                                    notice_time,
                                                                    a_register_date,
                                                                    b_register_date,
                                                                    conven_place,
                                                                    meeting_contacts,
                                                                    recorder,
                                                                    vote_counter,
                                                                    scrutiteer,
                                                                    convener,
                                                                    persenter,
                                                                    version,
                                                                    lawyer_change_flag,

                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@meeting_id,
                                                                    @company_code,
                                                                    @meeting_name,
                                                                    @meeting_status,
                                                                    @conven_date,
                                                                    @conven_datetime,
                                                                    @plan_time,
                                                                    @notice_time,
                                                                    @a_register_date,
                                                                    @b_register_date,
                                                                    @conven_place,
                                                                    @meeting_contacts,
                                                                    @recorder,
                                                                    @vote_counter,
                                                                    @scrutiteer,
                                                                    @convener,
                                                                    @persenter,
                                                                    @version,
                                                                    @lawyer_change_flag,

                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))", sqlParamsInsert1);
            sqlList.Add(insertMeeting);
            #endregion

            #region 初始化会议进行状况
            // The process row starts at meeting_process 0, written literally in the SQL;
            // ChangeMeetingProcess later reads this row and depends on it existing.
            SQLiteParameter[] sqlParamsInsert2 = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@create_user", Context.username),
                    new SQLiteParameter("@update_user", Context.username)
            };

            TransactionStruct InitializePro = new TransactionStruct(@"Insert into 
                                                meeting_process_info_table 
                                                    (
                                                        meeting_id,
                                                        meeting_process,
                                                        create_user,
                                                        create_time,
                                                        update_user,
                                                        update_time
                                                    )
                                                values
                                                    (
                                                        @meeting_id,
                                                        0,
                                                        @create_user,
                                                        strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                        @update_user,
                                                        strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                    )", sqlParamsInsert2);
            sqlList.Add(InitializePro);
            #endregion

            // The meeting insert and the process insert travel in the same list, so one meeting
            // always gets its process row in the same call.
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 更新本地数据库的会议基本信息
        /// </summary>
        /// <param name="item">本次待更新的会议信息</param>
        public void UpdateMeetingData(MeetingInfoNetDTO item)
        {
            #region 变更基本信息
            // Every column written comes from the DTO except update_user. meeting_id only selects
            // the row, and company_code, lawyer_change_flag and the create fields keep their
            // stored values.
            SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@meeting_name", item.meeting_name), 
                    new SQLiteParameter("@meeting_status", item.meeting_status), 
                    new SQLiteParameter("@conven_date", item.conven_date), 
                    new SQLiteParameter("@conven_datetime", item.conven_datetime), 
                    new SQLiteParameter("@plan_time", item.plan_time),
                    new SQLiteParameter("@notice_time", item.notice_time),
                    new SQLiteParameter("@a_register_date", item.a_register_date),
                    new SQLiteParameter("@b_register_date", item.b_register_date),
                    new SQLiteParameter("@conven_place", item.conven_place), 
                    new SQLiteParameter("@meeting_contacts", item.meeting_contacts), 
                    new SQLiteParameter("@recorder", item.recorder), 
                    new SQLiteParameter("@vote_counter", item.vote_counter),
                    new SQLiteParameter("@scrutiteer", item.scrutiteer),
                    new SQLiteParameter("@convener", item.convener),
                    new SQLiteParameter("@persenter", item.persenter),
                    new SQLiteParameter("@version", item.version),
                    new SQLiteParameter("@update_user", Context.username)
            };

            // 更新至local数据库
            string SqlUpdateMeeting = @"update
                                                    meeting_info_table 
                                                            set meeting_name = @meeting_name,
                                                                meeting_status = @meeting_status,
                                                                conven_date = @conven_date,
                                                                conven_datetime = @conven_datetime,
                                                                plan_time = @plan_time,
                                                                notice_time = @notice_time,
                                                                a_register_date = @a_register_date,
                                                                b_register_date = @b_register_date,
                                                                conven_place = @conven_place,
                                                                meeting_contacts = @meeting_contacts,
                                                                recorder = @recorder,
                                                                vote_counter = @vote_counter,
                                                                scrutiteer = @scrutiteer,
                                                                convener = @convener,
                                                                persenter = @persenter,
                                                                version = @version,
                                                                update_user = @update_user,
                                                                update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                     where meeting_id = @meeting_id";

            // The affected-row count is discarded; if no row has this meeting_id the statement
            // changes nothing and the caller is not told.
            DBService.excuteTransNoCommit(SqlUpdateMeeting, sqlParamsInsert);
            #endregion
        }

        /// <summary>
        /// 删除本地会议数据
        /// </summary>
        /// <param name="DBDataOnly">需要删除的本地数据</param>
        public void ClearMeetingInfoFromAllDB(IEnumerable<MeetingInfoNetDTO> DBDataOnly)
        {
            // Deletes for all listed meetings are collected into one list and submitted with a
            // single DBService call at the end.
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            foreach (MeetingInfoNetDTO item in DBDataOnly)
            {
                // 删除条件
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id)
                };

                // 删除motion信息
                TransactionStruct deleteMotion = new TransactionStruct(@"delete from motion_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                // The same parameter array is passed to every delete of this meeting, since each
                // statement needs only @meeting_id.
                sqlList.Add(deleteMotion);
                TransactionStruct btnNetCount = new TransactionStruct(@"delete from motion_net_count_detail_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(btnNetCount);
                TransactionStruct netBtnVote = new TransactionStruct(@"delete from net_vote_detail_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(netBtnVote);

                // 删会议基本信息
                TransactionStruct deleteMeetingInfo = new TransactionStruct(@"delete from meeting_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteMeetingInfo);

                // 删除董监高持股信息
                TransactionStruct deleteImplicationHolder = new TransactionStruct(@"delete from implication_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteImplicationHolder);

                // 删除股东投票明细
                TransactionStruct deleteDirectorsHolder = new TransactionStruct(@"delete from holder_vote_detail_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteDirectorsHolder);

                // 删除回避表决信息
                TransactionStruct deleteAvoidHolder = new TransactionStruct(@"delete from avoid_voter_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteAvoidHolder);

                // 删除董监高代理信息
                TransactionStruct deleteMandataryInfo = new TransactionStruct(@"delete from mandatary_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteMandataryInfo);

                // 删除持股合计信息
                TransactionStruct deleteHoldingTotalInfo = new TransactionStruct(@"delete from holding_total_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteHoldingTotalInfo);

                // 删除股东账户合并持股
                TransactionStruct deleteMergeHoldingInfo = new TransactionStruct(@"delete from merge_holding_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteMergeHoldingInfo);

                #region 删会议出席情况
                TransactionStruct deleteDirectors = new TransactionStruct(@"delete from directors_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteDirectors);
                TransactionStruct deleteLawyer = new TransactionStruct(@"delete from lawyer_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteLawyer);
                #endregion

                // 删除互斥议案信息
                TransactionStruct deleteMutexMotionInfo = new TransactionStruct(@"delete from mutex_motion_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteMutexMotionInfo);

                // 删除电子投票信息
                TransactionStruct networkVoteInfoDelete = new TransactionStruct(@"delete from network_vote_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(networkVoteInfoDelete);

                // 删除会议进行状况表
                TransactionStruct deleteMeetingProcess = new TransactionStruct(@"delete from meeting_process_info_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteMeetingProcess);

                // 删除电子投票管理表
                TransactionStruct deleteLiveNentManage = new TransactionStruct(@"delete from live_net_conflict_manage_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteLiveNentManage);

                // 删除非最小股东表
                TransactionStruct deleteUnMinShareHolding = new TransactionStruct(@"delete from non_min_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteUnMinShareHolding);

                // 删除花名册相关信息
                TransactionStruct deleteRosterPath = new TransactionStruct(@"delete from roster_path_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteRosterPath);

                // 网络投票人数据
                TransactionStruct deleteNetworkVoters = new TransactionStruct(@"delete from network_voters_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteNetworkVoters);

                // 网络投票人数据-导入的花名册文件中的大股东信息
                TransactionStruct deleteRosterBigHolder = new TransactionStruct(@"delete from roster_big_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
                sqlList.Add(deleteRosterBigHolder);
            }

            // Only database rows are removed; the meeting's folders on disk are handled separately
            // by DeleteMeetingAvoidVoterFile.
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 删除本地单个会议数据
        /// </summary>
        /// <param name="item">需要删除的单次会议数据</param>
        public void ClearSingleMeetingInfoFromAllDB(meetingInfoEntity item)
        {
            // Builds the same per-meeting delete list as ClearMeetingInfoFromAllDB for one
            // meeting, taking the id from a meetingInfoEntity instead of a DTO.
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // 删除条件
            SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id)
                };

            // 删除motion信息
            TransactionStruct deleteMotion = new TransactionStruct(@"delete from motion_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMotion);
            TransactionStruct btnNetCount = new TransactionStruct(@"delete from motion_net_count_detail_table where meeting_id = @meeting_id",sqlParamsInsert);
            sqlList.Add(btnNetCount);
            TransactionStruct netBtnVote = new TransactionStruct(@"delete from net_vote_detail_table where meeting_id = @meeting_id",sqlParamsInsert);
            sqlList.Add(netBtnVote);

            // 删会议基本信息
            TransactionStruct deleteMeetingInfo = new TransactionStruct(@"delete from meeting_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMeetingInfo);

            // 删除董监高持股信息
            TransactionStruct deleteImplicationHolder = new TransactionStruct(@"delete from implication_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteImplicationHolder);

            // 删除股东投票明细
            TransactionStruct deleteDirectorsHolder = new TransactionStruct(@"delete from holder_vote_detail_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteDirectorsHolder);

            // 删除回避表决信息
            TransactionStruct deleteAvoidHolder = new TransactionStruct(@"delete from avoid_voter_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteAvoidHolder);

            // 删除董监高代理信息
            TransactionStruct deleteMandataryInfo = new TransactionStruct(@"delete from mandatary_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMandataryInfo);
            TransactionStruct deleteHoldingTotalInfo = new TransactionStruct(@"delete from holding_total_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteHoldingTotalInfo);

            // 删除股东账户合并持股
            TransactionStruct deleteMergeHoldingInfo = new TransactionStruct(@"delete from merge_holding_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMergeHoldingInfo);

            #region 删会议出席情况
            TransactionStruct deleteDirectors = new TransactionStruct(@"delete from directors_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteDirectors);
            TransactionStruct deleteLawyer = new TransactionStruct(@"delete from lawyer_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteLawyer);
            #endregion

            // 删除互斥议案信息
            TransactionStruct deleteMutexMotionInfo = new TransactionStruct(@"delete from mutex_motion_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMutexMotionInfo);

            // 删除电子投票信息
            TransactionStruct networkVoteInfoDelete = new TransactionStruct(@"delete from network_vote_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(networkVoteInfoDelete);

            // 删除会议进行状况表
            TransactionStruct deleteMeetingProcess = new TransactionStruct(@"delete from meeting_process_info_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteMeetingProcess);

            // 删除电子投票管理表
            TransactionStruct deleteLiveNentManage = new TransactionStruct(@"delete from live_net_conflict_manage_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteLiveNentManage);

            // 删除非最小持股股东
            TransactionStruct deleteUnMinHolderStructInfo = new TransactionStruct(@"delete from non_min_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteUnMinHolderStructInfo);

            // 删除花名册相关信息
            TransactionStruct deleteRosterPath = new TransactionStruct(@"delete from roster_path_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteRosterPath);

            // 网络投票人数据
            TransactionStruct deleteNetworkVoters = new TransactionStruct(@"delete from network_voters_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteNetworkVoters);

            // 网络投票人数据-导入的花名册文件中的大股东信息
            TransactionStruct deleteRosterBigHolder = new TransactionStruct(@"delete from roster_big_holder_table where meeting_id = @meeting_id", sqlParamsInsert);
            sqlList.Add(deleteRosterBigHolder);

            // 一次性执行SQL语句
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 删除回避参会的会议信息对应的议案数据
        /// </summary>
        /// <param name="DBDataOnly">需要删除的会议数据对应的议案数据</param>
        public void ClearAvoidVoterDataBasedOnMotionID(IEnumerable<motionInfoEntity> DBDataOnly)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // One delete per motion, keyed only by motion_id and not meeting_id, so avoid-voter
            // rows carrying that motion id are removed in every meeting.
            foreach (motionInfoEntity item in DBDataOnly)
            {
                // 删除条件
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@motion_id", item.motion_id)
                };

                // 会议回避参会议案删除
                TransactionStruct deleteAvoidVoterData = new TransactionStruct(@"delete from avoid_voter_table where motion_id = @motion_id", sqlParamsInsert);
                sqlList.Add(deleteAvoidVoterData);

            }

            // An empty input still reaches DBService as an empty list;
            // UpdateSingleDataBasedOnChangeFlag only calls this after checking the count.
            DBService.excuteTransNoCommit(sqlList);

        }

        /// <summary>
        /// 删除会议回避参会议案文件
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        public void DeleteMeetingAvoidVoterFile(string meeting_id)
        {
            ComABFlgServices comABFlgServices = new ComABFlgServices();
            // The company flag is cast to int and turned into text; "0" and "1" select one
            // subfolder named after the flag, "2" selects both, and any other value deletes
            // nothing.
            string ABFlag = ((int)comABFlgServices.getCompanyABFlg(true)).ToString();
            if (ABFlag == "0")
            {
                // Path.Combine builds the Doc root, then the flag, then the meeting id; for flag 1
                // and meeting M7 the target is the 1\M7 folder under that root.
                DirectoryInfo voterDir = new DirectoryInfo(Path.Combine("C:\\MIVALIN\\Doc\\", ABFlag, meeting_id));
                if (voterDir.Exists == true)
                {
                    // Delete(true) removes the folder recursively with all its files; the Exists
                    // check means an absent folder is skipped rather than raising an exception.
                    voterDir.Delete(true);
                }
            }
            else if (ABFlag == "1")
            {
                DirectoryInfo voterDir = new DirectoryInfo(Path.Combine("C:\\MIVALIN\\Doc\\", ABFlag, meeting_id));
                if (voterDir.Exists == true)
                {
                    voterDir.Delete(true);
                }
            }
            else if (ABFlag == "2")
            {
                // Flag 2 removes the meeting's folder under both 0 and 1, each checked on its own,
                // so a missing first folder does not stop the second from being deleted.
                DirectoryInfo voterDir1 = new DirectoryInfo(Path.Combine("C:\\MIVALIN\\Doc\\", "0", meeting_id));
                if (voterDir1.Exists == true)
                {
                    voterDir1.Delete(true);
                }

                DirectoryInfo voterDir2 = new DirectoryInfo(Path.Combine("C:\\MIVALIN\\Doc\\", "1", meeting_id));
                if (voterDir2.Exists == true)
                {
                    voterDir2.Delete(true);
                }
            }
        }

        /// <summary>
        /// 新增律师出席情况信息
        /// </summary>
        /// <param name="LawyerInfoNet">本次会议出现的全部律师出席信息的DTO集合</param>
        private void AddLawyerData(IEnumerable<lawyerEntity> LawyerInfoNet)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // Each lawyer becomes one insert. client_lawyer_id is taken from the entity, so the
            // numbering set by GetLawyerAttendMeetingInfoListFromYD is what gets stored.
            foreach (lawyerEntity item in LawyerInfoNet)
            {
                // 保存至数据库
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@lawyer_id", item.lawyer_id),
                    new SQLiteParameter("@client_lawyer_id", item.client_lawyer_id), 
                    new SQLiteParameter("@lawyer_name", item.lawyer_name), 
                    new SQLiteParameter("@lawyer_company", item.lawyer_company),
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
                };

                TransactionStruct insertLawyer = new TransactionStruct(@"insert into
                                                            lawyer_table 
                                                                    (meeting_id,
                                                                    lawyer_id,
                                                                    client_lawyer_id,
                                                                    lawyer_name,
                                                                    lawyer_company,

                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@meeting_id,
                                                                    @lawyer_id,
                                                                    @client_lawyer_id,
                                                                    @lawyer_name,
                                                                    @lawyer_company,

                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))", sqlParamsInsert);
                sqlList.Add(insertLawyer);
            }

            // All lawyer inserts go to DBService in one call.
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 新增董监高出席情况信息
        /// </summary>
        /// <param name="DirectorsInfoToMatch">本次会议出现的全部董监高出席信息的DTO集合</param>
        private void AddDirectorsData(ObservableCollection<directorsInfoEntity> DirectorsInfoToMatch)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // number_id is recomputed as the item's IndexOf position in the passed list plus one,
            // so it follows the list's current order rather than item.number_id; the second item
            // in the list is saved with 2.
            foreach (directorsInfoEntity item in DirectorsInfoToMatch)
            {
                // 保存至数据库
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@directors_id", item.directors_id),
                    new SQLiteParameter("@number_id", DirectorsInfoToMatch.IndexOf(item)+1),
                    new SQLiteParameter("@certificate_id", item.certificate_id),
                    new SQLiteParameter("@directors_name", item.directors_name), 
                    new SQLiteParameter("@directors_position", item.directors_position), 
                    new SQLiteParameter("@directors_identity", item.directors_identity), 
                    new SQLiteParameter("@attend_status", item.attend_status), 
                    new SQLiteParameter("@if_matching", item.if_matching),
                    new SQLiteParameter("@non_attendance", item.non_attendance),
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
                };

                // certificate_id and if_matching are stored as matching left them, and these are
                // the values GetMatchedDirectorDataFromDBHistory searches for when later meetings
                // look for confirmed history.
                TransactionStruct insertDirector = new TransactionStruct(@"insert into
                                                            directors_info_table 
                                                                    (meeting_id,
                                                                    directors_id,
                                                                    number_id,
                                                                    certificate_id,
                                                                    directors_name,
                                                                    directors_position,
                                                                    directors_identity,
                                                                    attend_status,
                                                                    if_matching,
                                                                    non_attendance,

                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@meeting_id,
                                                                    @directors_id,
                                                                    @number_id,
                                                                    @certificate_id,
                                                                    @directors_name,
                                                                    @directors_position,
                                                                    @directors_identity,
                                                                    @attend_status,
                                                                    @if_matching,
                                                                    @non_attendance,

                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))", sqlParamsInsert);
                sqlList.Add(insertDirector);
            }

            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 清除本地directors_info_table表的旧的董监高会议出现情况
        /// </summary>
        /// <param name="directorsDBOnly">清除的董监高数据</param>
        public void ClearDirectorsInfoFromDirectorsInfoTable(IEnumerable<directorsInfoEntity> directorsDBOnly)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // Rows are removed per (meeting_id, directors_id) pair; a director listed twice just
            // produces a second delete that affects nothing.
            foreach (directorsInfoEntity item in directorsDBOnly)
            {
                // 删除条件
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id),
                    new SQLiteParameter("@directors_id", item.directors_id)
                };

                TransactionStruct deleteDirector = new TransactionStruct(@"delete from directors_info_table where meeting_id = @meeting_id and directors_id = @directors_id", sqlParamsInsert);
                sqlList.Add(deleteDirector);
            }

            // All director deletes are submitted together in one DBService call.
            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 清除律师数据
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearLawyerData(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id)
                };

            // Every lawyer of the meeting is removed, including any that were added locally,
            // before new rows are written.
            string strSql = "delete from lawyer_table where meeting_id = @meeting_id";

            DBService.excuteTransNoCommit(strSql, sqlParams);
        }

        /// <summary>
        /// 更新董监高数据
        /// </summary>
        /// <param name="directorsBoth">相交的部分</param>
        /// <param name="directorsInfoNet">线上的数据</param>
        private void UpdateDirectorsData(IEnumerable<directorsInfoEntity> directorsBoth, ObservableCollection<directorsInfoEntity> directorsInfoNet)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            foreach (directorsInfoEntity item in directorsBoth)
            {
                #region 变更基本信息
                string meeting_id = item.meeting_id;
                string directors_id = item.directors_id;

                // Single throws unless the remote list holds exactly one row for this meeting and
                // director.
                directorsInfoEntity directorsNet = directorsInfoNet.Single(i => (i.meeting_id == meeting_id && i.directors_id == directors_id));

                // 保存至数据库
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", directorsNet.meeting_id), 
                    new SQLiteParameter("@directors_id", directorsNet.directors_id),
                    new SQLiteParameter("@number_id", directorsNet.number_id), 
                    new SQLiteParameter("@directors_name", directorsNet.directors_name), 
                    new SQLiteParameter("@directors_position", directorsNet.directors_position), 
                    new SQLiteParameter("@directors_identity", directorsNet.directors_identity), 
                    new SQLiteParameter("@attend_status", item.attend_status),
                    new SQLiteParameter("@non_attendance", item.non_attendance),
                    new SQLiteParameter("@update_user", Context.username)
                };

                // 更新至local数据库
                string strSql = @"update
                                                            directors_info_table 
                                                                    set number_id = @number_id,
                                                                          directors_name = @directors_name,
                                                                          directors_position = @directors_position,
                                                                          directors_identity = @directors_identity,
                                                                          attend_status = @attend_status,
                                                                          non_attendance = @non_attendance,
                                                                          update_user = @update_user,
                                                                          update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                                    where
                                                                            meeting_id = @meeting_id
                                                                     and directors_id = @directors_id";

                // Number, name, position and identity come from the remote row, while
                // attend_status and non_attendance come from item, so locally recorded attendance
                // survives the update; certificate_id and if_matching are left as stored.
                TransactionStruct UpdateDirector = new TransactionStruct(strSql, sqlParamsInsert);
                sqlList.Add(UpdateDirector);
                #endregion
            }

            DBService.excuteTransNoCommit(sqlList);
        }

        /// <summary>
        /// 会议进行状况变化
        /// 达到某阶段时更改会议进行状态，回退事件当前会议处于某一状态
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <param name="num">更改令至的会议状态代码</param>
        private void ChangeMeetingProcess(string meeting_id, int num)
        {
            #region 相关SQL语句
            SQLiteParameter[] sqlParamsSelect = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id)
            };
            SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id), 
                    new SQLiteParameter("@meeting_process", num)
            };
            string checkProcessRecord = @"SELECT * FROM meeting_process_info_table where meeting_id = @meeting_id";
            // The statement is an UPDATE, so it only changes an existing process row and never
            // creates one.
            string insertProcessRecord = @"UPDATE meeting_process_info_table SET meeting_process = @meeting_process where meeting_id = @meeting_id";
            #endregion

            // The process row must exist: the code reads Rows[0] of the first table directly,
            // relying on AddNewMeetingInfoToDB having inserted it.
            DataSet ds = DBService.QueryTrans(checkProcessRecord, sqlParamsSelect);

            // 如果现有的会议状态代码值大于需要变更的值，则回退变更
            if (int.Parse(ds.Tables[0].Rows[0]["meeting_process"].ToString()) > num)
            {
                // Only a downgrade is written: with num 130, a stored 150 becomes 130, while a
                // stored 120 or 130 is left as is.
                DBService.excuteTransNoCommit(insertProcessRecord, sqlParamsInsert);
            }
        }

        /// <summary>
        /// 清空Local电子投票详细记录
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearMotionNetCountDetailData(string meeting_id)
        {
            #region 在motion_net_count_detail_table中，会议中的所有议案都将被删除
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // 删除数据头
            string SqlDeleteCur = @"delete from motion_net_count_detail_table where meeting_id = @meeting_id";
            // Every count detail row of the meeting is removed in one statement, for all its
            // motions.
            DBService.excuteTransNoCommit(SqlDeleteCur, sqlParams);

            #endregion
        }

        /// <summary>
        /// 清空Local股东投票详细记录
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearHolderVoteDetailData(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            string SqlDelete = "delete from holder_vote_detail_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            // The delete runs directly through DBService as a single statement.
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
        }

        /// <summary>
        /// 清空Local互斥议案表
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearMutexMotionData(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // Clearing by meeting_id drops every mutex group of the meeting, so AddMutexMotionData
            // must run afterwards to restore them.
            string SqlDelete = "delete from mutex_motion_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
        }

        /// <summary>
        /// 新增Local二级议案表
        /// </summary>
        /// <param name="billInfoNet">本次会议全部二级议案的数据集合</param>
        public void AddMotionData(ObservableCollection<motionInfoEntity> billInfoNet)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // One insert per motion. motion_id and meeting_id come from the entity, so the list
            // must already carry the meeting id set by GetMotionInfoListFromYD.
            foreach (motionInfoEntity item in billInfoNet)
            {
                // The audit users are bound from Context.username at insert time, not from the
                // entity's update_user and create_user.
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@motion_id", item.motion_id), 
                    new SQLiteParameter("@meeting_id", item.meeting_id),
                    new SQLiteParameter("@father_motion_id", item.father_motion_id), 
                    new SQLiteParameter("@motion_no", item.motion_no), 
                    new SQLiteParameter("@motion_name", item.motion_name), 
                    new SQLiteParameter("@motion_type", item.motion_type),
                    new SQLiteParameter("@need_vote", item.need_vote),
                    new SQLiteParameter("@mutex_motion", item.mutex_motion),
                    new SQLiteParameter("@select_person_num", item.select_person_num),
                    new SQLiteParameter("@election_type", item.election_type),
                    new SQLiteParameter("@bill_no_sort", item.bill_no_sort),
                    new SQLiteParameter("@min_holder_independent_cnt", item.min_holder_independent_cnt),
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
                };

                // 更新至local数据库
                string strSqlInsert = @"insert into
                                                            motion_info_table 
                                                                    (motion_id,
                                                                    meeting_id,
                                                                    father_motion_id,
                                                                    motion_no,
                                                                    motion_name,
                                                                    motion_type,
                                                                    need_vote,
                                                                    mutex_motion,
                                                                    select_person_num,
                                                                    election_type,
                                                                    bill_no_sort,
                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@motion_id,
                                                                    @meeting_id,
                                                                    @father_motion_id,
                                                                    @motion_no,
                                                                    @motion_name,
                                                                    @motion_type,
                                                                    @need_vote,
                                                                    @mutex_motion,
                                                                    @select_person_num,
                                                                    @election_type,
                                                                    @bill_no_sort,
                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

                TransactionStruct insertBill = new TransactionStruct(strSqlInsert, sqlParamsInsert);
                sqlList.Add(insertBill);
            }

            // All motion inserts reach DBService in one call, after ClearMotionData in the update
            // path.
            DBService.excuteTransNoCommit(sqlList);
            
        }

        /// <summary>
        /// 清空Local二级议案表
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearMotionData(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // Removes all motions of the meeting, parents and children, before AddMotionData
            // re-inserts the loaded list.
            string SqlDelete = "delete from motion_info_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
        }

        /// <summary>
        /// 新增Local互斥议案表
        /// </summary>
        /// <param name="exclusiveBillInfoNet">本次会议全部互斥议案的数据集合</param>
        private void AddMutexMotionData(ObservableCollection<mutexMotionEntity> exclusiveBillInfoNet)
        {
            List<TransactionStruct> sqlList = new List<TransactionStruct>();

            // Each entity becomes one mutex_motion_table row of meeting, group and motion,
            // inserted in list order.
            foreach (mutexMotionEntity item in exclusiveBillInfoNet)
            {
                SQLiteParameter[] sqlParamsInsert = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", item.meeting_id), 
                    new SQLiteParameter("@group_id", item.group_id), 
                    new SQLiteParameter("@motion_id", item.motion_id), 
                    new SQLiteParameter("@update_user", Context.username),
                    new SQLiteParameter("@create_user", Context.username)
                };

                // 更新至local数据库
                string strSql = @"insert into
                                                            mutex_motion_table 
                                                                    (meeting_id,
                                                                    group_id,
                                                                    motion_id,
                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@meeting_id,
                                                                    @group_id,
                                                                    @motion_id,
                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

                TransactionStruct insertBill = new TransactionStruct(strSql, sqlParamsInsert);
                sqlList.Add(insertBill);
            }

            DBService.excuteTransNoCommit(sqlList);
            
        }

        /// <summary>
        /// 清空Local电子投票明细数据
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearNetVoteDetailData(string meeting_id)
        {
            #region 在net_vote_detail_table中，会议中的所有议案的投票记录都将被删除
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // All vote detail rows of the meeting are removed, whatever motion they belong to.
            string SqlDelete = "delete from net_vote_detail_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
            #endregion
        }

        /// <summary>
        /// 清空电子投票管理详细记录
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearLiveNetConflictManageData(string meeting_id)
        {
            #region 在live_net_conflict_manage_table中，会议的所有记录都将被删除
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // Every conflict management row of the meeting is removed in one statement.
            string SqlDelete = "delete from live_net_conflict_manage_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
            #endregion
        }

        /// <summary>
        /// 清空电子投票人数据
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearNetworkVotersData(string meeting_id)
        {
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // Every network voter row of the meeting is removed in one statement.
            string SqlDelete = "delete from network_voters_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDelete, sqlParams);
            DBService.excuteTransNoCommit(SqlDelete, sqlParams);
        }

        /// <summary>
        /// 清空电子投票信息
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearNetworkVoteInfo(string meeting_id)
        {
            #region 在network_vote_info_table中，会议的所有记录都将被删除
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // 删除数据头
            string SqlDeleteCur = @"delete from network_vote_info_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDeleteCur, sqlParams);
            // Every network vote info row of the meeting is removed in one statement.
            DBService.excuteTransNoCommit(SqlDeleteCur, sqlParams);
            #endregion
        }

        /// <summary>
        /// 清空Local电子投票详细记录
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        private void ClearMotionNetCountDetail(string meeting_id)
        {
            #region 在motion_net_count_detail_table中，会议中的所有议案都将被删除
            SQLiteParameter[] sqlParams = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", meeting_id) 
            };

            // 删除数据头
            string SqlDeleteCur = @"delete from motion_net_count_detail_table where meeting_id = @meeting_id";
            new TransactionStruct(SqlDeleteCur, sqlParams);
            // The meeting's count detail rows are deleted with a single statement through
            // DBService.
            DBService.excuteTransNoCommit(SqlDeleteCur, sqlParams);
            #endregion
        }
        #endregion

        #region log4net 实例声明
        /// <summary>
        /// Messages are logged under the BusinessModule logger name rather than this class's name,
        /// so they appear with that module's output; each DAO instance holds its own reference to
        /// the logger.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        #endregion
    }
}
