/*
 * Feeds the dialog that settles conflicts between live and network voting in the current meeting.
 * getLiveNetConflictManageInfo loads the conflicting holders.
 * setVotingChannelsConflictChooseMainABDistinguish then adds each row's live and network
 * attendance counts for A and B shares, so it expects the rows from that first call. Other methods
 * list the meeting's motions and one holder's per-motion votes from the network or live vote
 * detail table. Every query binds Context.currentMeetingID, so that shared value must name the
 * meeting before any method is called.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// Holds no state of its own; every result depends on Context.currentMeetingID at the moment of
    /// the call.
    /// </summary>
    class VotingChannelsConflictChooseMainDAO
    { 
        /// <summary>
        /// 管理表信息取得
        /// </summary>
        /// <returns></returns>
        internal ObservableCollection<VotingChannelsConflictChooseMainDTO> getLiveNetConflictManageInfo()
        {
            // Returns one row per conflict entry of the meeting, with if_live_net cast to VARCHAR
            // so it comes back as text and a_b_distinguish holding the code name rather than the
            // code.
            SQLiteParameter[] sqlParamArr = new SQLiteParameter[] 
                  {
                     new SQLiteParameter("@meeting_id", Context.currentMeetingID)
                  };
            // The LEFT JOINs keep a conflict row even when no matching holding or common-code row
            // exists. a_b_distinguish then comes back null, and the per-row A/B lookup below skips
            // that row.
            DataSet DS = VOCore.Services.DBService.Query(@"
                                      SELECT lv.holder_name
                                             ,lv.certificate_id       
                                             ,CAST(lv.if_live_net AS VARCHAR(20)) AS if_live_net
                                             ,cca.project_name AS a_b_distinguish        
                                      FROM live_net_conflict_manage_table lv
                                      LEFT JOIN merge_holding_info_table mhi
                                      ON mhi.meeting_id = lv.meeting_id
                                      AND mhi.holder_name = lv.holder_name
                                      AND mhi.certificate_id = lv.certificate_id
                                      LEFT JOIN common_code cca
                                      ON cca.classify_code = '1'
                                      AND cca.project_code = mhi.a_b_distinguish    
                                      WHERE lv.meeting_id = @meeting_id", sqlParamArr);

            // An empty or flagged result gives null instead of an empty collection, so the caller
            // must check before passing it to setVotingChannelsConflictChooseMainABDistinguish.
            if (Utility.JudgeDs(DS))
            {
                return null;
            }
            else
            {
                return ModelHandler<VotingChannelsConflictChooseMainDTO>.FillModel(DS);
            }
        }

        /// <summary>
        /// 张数取得
        /// </summary>
        /// <param name="mainDto"></param>
        /// <returns></returns>
        internal ObservableCollection<VotingChannelsConflictChooseMainDTO> setVotingChannelsConflictChooseMainABDistinguish(ObservableCollection<VotingChannelsConflictChooseMainDTO> mainDto)
        {
            //直接进行股东数据的取得，不复用方法，提高速度
            for (int i = 0; i < mainDto.Count(); i++)
            {
                //A股获取张数
                if (mainDto[i].a_b_distinguish != null && mainDto[i].a_b_distinguish.Contains("A"))
                {
                    // Runs when the A/B name contains "A". The A and B tests are separate ifs, so
                    // a name containing both letters gets all four counts. A row whose name is
                    // null or has neither letter keeps its count fields unchanged. Each branch
                    // makes two GetSingle calls, so a row with both letters costs four queries.
                    SQLiteParameter[] paramArr = new SQLiteParameter[]
                       {
                         new SQLiteParameter("@meeting_id", Context.currentMeetingID),
                         new SQLiteParameter("@holder_name", mainDto[i].holder_name),
                         new SQLiteParameter("@certificate_id", mainDto[i].certificate_id),
                       };
                
                    // IFNULL turns a null count into the text '--'. A missing row yields null from
                    // GetSingle, and either that or the '--' text takes the "--" branch.
                    string sqlLive = @"SELECT IFNULL(attend_cnt,'--') AS attend_cnt
                                      FROM implication_holder_table 
                                      WHERE meeting_id = @meeting_id
                                      AND holder_name = @holder_name
                                      AND certificate_id = @certificate_id
                                      AND a_b_distinguish = 0";

                    // Each count is read once and then tested and parsed.
                    object liveCnt = VOCore.Services.DBService.GetSingle(sqlLive, paramArr);
                    if (liveCnt != null && liveCnt.ToString() != "--")
                    {
                        // Parsing and formatting follow the current culture, and N0 groups
                        // thousands with no decimals, for example "1234567" becomes "1,234,567"
                        // under an en-US culture.
                        mainDto[i].a_live_attend_cnt = string.Format("{0:N0}", decimal.Parse(liveCnt.ToString()));
                    }
                    else
                    {
                        mainDto[i].a_live_attend_cnt = "--";
                    }
                    
                    // The network count also requires voter_identification = 1, and limit 1 keeps
                    // the result to a single row even when the holder has several matching voter
                    // rows.
                    string sqlNet = @"SELECT IFNULL(attend_cnt,'--') AS attend_cnt
                                         FROM network_voters_table
                                         WHERE meeting_id = @meeting_id
                                         AND holder_name = @holder_name
                                         AND certificate_id = @certificate_id
                                         AND a_b_distinguish = 0
                                         AND voter_identification = 1
                                         limit 1";

                    object netCnt = VOCore.Services.DBService.GetSingle(sqlNet, paramArr);
                    if (netCnt != null && netCnt.ToString() != "--")
                    {
                        mainDto[i].a_net_attend_cnt = string.Format("{0:N0}", decimal.Parse(netCnt.ToString()));
                    }
                    else
                    {
                        mainDto[i].a_net_attend_cnt = "--";
                    }

                }
                //B股获取张数
                if (mainDto[i].a_b_distinguish != null && mainDto[i].a_b_distinguish.Contains("B"))
                {
                    // Mirrors the A branch with a_b_distinguish = 1 in both queries and writes
                    // only the b_ count fields, each falling back to "--" the same way.
                    SQLiteParameter[] paramArr = new SQLiteParameter[]
                       {
                         new SQLiteParameter("@meeting_id", Context.currentMeetingID),
                         new SQLiteParameter("@holder_name", mainDto[i].holder_name),
                         new SQLiteParameter("@certificate_id", mainDto[i].certificate_id),
                       };        
                    string sqlLive = @"SELECT IFNULL(attend_cnt,'--') AS attend_cnt
                                      FROM implication_holder_table 
                                      WHERE meeting_id = @meeting_id
                                      AND holder_name = @holder_name
                                      AND certificate_id = @certificate_id
                                      AND a_b_distinguish = 1";

                    object liveCnt = VOCore.Services.DBService.GetSingle(sqlLive, paramArr);
                    if (liveCnt != null && liveCnt.ToString() != "--")
                    {
                        mainDto[i].b_live_attend_cnt = string.Format("{0:N0}", decimal.Parse(liveCnt.ToString()));
                    }
                    else
                    {
                        mainDto[i].b_live_attend_cnt = "--";
                    }
                    
                    string sqlNet = @"SELECT IFNULL(attend_cnt,'--') AS attend_cnt
                                         FROM network_voters_table
                                         WHERE meeting_id = @meeting_id
                                         AND holder_name = @holder_name
                                         AND certificate_id = @certificate_id
                                         AND a_b_distinguish = 1
                                         AND voter_identification = 1
                                         limit 1";

                    object netCnt = VOCore.Services.DBService.GetSingle(sqlNet, paramArr);
                    if (netCnt != null && netCnt.ToString() != "--")
                    {
                        mainDto[i].b_net_attend_cnt = string.Format("{0:N0}", decimal.Parse(netCnt.ToString()));
                    }
                    else
                    {
                        mainDto[i].b_net_attend_cnt = "--";
                    }
                }
              }
            // The same collection instance is returned after being filled in place, so the
            // caller's reference already holds the new counts, and an empty collection comes back
            // unchanged.
            return mainDto;
        }
        /// <summary>
        /// 取得会议全部议案
        /// </summary>
        /// <returns></returns>
        internal ObservableCollection<motionInfoEntity> selectALLMotion()
        {

            // Selects every column of every motion in the meeting; with no ORDER BY the row order
            // is whatever SQLite returns.
            SQLiteParameter[] paramArr = new SQLiteParameter[]
                       {
                         new SQLiteParameter("@meeting_id", Context.currentMeetingID)
                       };

            DataSet DS = VOCore.Services.DBService.Query(@"
                                      SELECT *
                                        FROM motion_info_table
                                       WHERE meeting_id = @meeting_id", paramArr);

            if (Utility.JudgeDs(DS))
            {
                // Null rather than an empty collection is returned when the JudgeDs check flags
                // the result.
                return null;
            }
            else
            {
                return ModelHandler<motionInfoEntity>.FillModel(DS);
            }
        }
        /// <summary>
        /// 议案
        /// </summary>
        /// <param name="holder_name"></param>
        /// <param name="certificate_id"></param>
        /// <returns></returns>
        internal List<VotingChannelsConflictChooseMainMotionDTO> getVotingChannelsConflictCooseMotionNet(string holder_name, string certificate_id)
        {

            // The holder is matched on name and certificate only, not the A/B flag, so network
            // vote rows for both share classes come back, told apart by the a_b_distinguish
            // column.
            SQLiteParameter[] paramArr = new SQLiteParameter[]
                    {
                       new SQLiteParameter("@meeting_id", Context.currentMeetingID),
                       new SQLiteParameter("@holder_name", holder_name),
                       new SQLiteParameter("@certificate_id", certificate_id)
                     };
        
            // The LEFT JOINs keep a vote row whose motion or code is missing. In that case
            // motion_no and motion_name come back null, code names fall back to '--', the counts
            // to 0 and vote_time to '--'. net_if_collection_account keeps its stored value,
            // possibly null. Category '1' of common_code supplies the A/B name and category '11'
            // the vote status name.
            DataSet DS = VOCore.Services.DBService.Query(@"
                                        SELECT motion_no    
                                               ,motion_name         
                                               ,IFNULL(cca.project_name, '--') AS a_b_distinguish        
                                               ,IFNULL(ccs.project_name, '--') AS net_vote_status
                                               ,IFNULL(nv.collection_account_agree_cnt,0) AS net_collection_account_agree_cnt
                                               ,IFNULL(nv.collection_account_oppose_cnt,0) AS net_collection_account_oppose_cnt
                                               ,IFNULL(nv.collection_account_waiver_cnt,0) AS net_collection_account_waiver_cnt
                                               ,nv.if_collection_account AS net_if_collection_account
                                               ,IFNULL(nv.vote_count,0) AS net_vote_count
                                               ,IFNULL(nv.vote_time,'--') AS vote_time
                                        FROM net_vote_detail_table nv
                                        LEFT JOIN motion_info_table mi 
                                        ON nv.meeting_id = mi.meeting_id
                                        AND nv.motion_id = mi.motion_id
                                        LEFT JOIN common_code cca
                                        ON cca.classify_code = '1'
                                        AND cca.project_code = nv.a_b_distinguish 
                                        LEFT JOIN common_code ccs
                                        ON ccs.classify_code = '11'
                                        AND ccs.project_code = nv.vote_status   
                                        WHERE nv.meeting_id = @meeting_id
                                        AND nv.holder_name = @holder_name
                                        AND nv.certificate_id = @certificate_id", paramArr);

            if (Utility.JudgeDs(DS))
            {
                return null;
            }
            else
            {
                // ToList builds a new List from the filled ObservableCollection, so the caller
                // gets a plain list, or null on the path above.
                return ModelHandler<VotingChannelsConflictChooseMainMotionDTO>.FillModel(DS).ToList();
            }
        }



        /// <summary>
        /// 议案
        /// </summary>
        /// <param name="holder_name"></param>
        /// <param name="certificate_id"></param>
        /// <returns></returns>
        internal List<VotingChannelsConflictChooseMainMotionDTO> getVotingChannelsConflictCooseMotionLive(string holder_name, string certificate_id)
        {

            // Live counterpart of the network reader: it reads holder_vote_detail_table and
            // matches the holder the same way, by name and certificate only.
            SQLiteParameter[] paramArr = new SQLiteParameter[]
                    {
                       new SQLiteParameter("@meeting_id", Context.currentMeetingID),
                       new SQLiteParameter("@holder_name", holder_name),
                       new SQLiteParameter("@certificate_id", certificate_id)
                     };

            // The holder_account_* counts come out under collection_account_* aliases without a
            // live_ prefix, while the status, flag and sum_motion_holder_vote_cnt columns get
            // live_ aliases. This query has no vote_time column.
            DataSet DS = VOCore.Services.DBService.Query(@"
                                        SELECT motion_no    
                                               ,motion_name         
                                               ,IFNULL(cca.project_name, '--') AS a_b_distinguish        
                                               ,IFNULL(ccs.project_name, '--') AS live_vote_status
                                               ,IFNULL(holder_account_agree_cnt,0) AS collection_account_agree_cnt
                                               ,IFNULL(holder_account_oppose_cnt,0) AS collection_account_oppose_cnt
                                               ,IFNULL(holder_account_waiver_cnt,0) AS collection_account_waiver_cnt
                                               ,if_collection_account AS live_if_collection_account
                                               ,IFNULL(sum_motion_holder_vote_cnt,0) AS live_vote_count
                                        FROM holder_vote_detail_table hvd
                                        LEFT JOIN motion_info_table mi
                                        ON hvd.meeting_id = mi.meeting_id
                                        AND hvd.motion_id = mi.motion_id
                                        LEFT JOIN common_code cca
                                        ON cca.classify_code = '1'
                                        AND cca.project_code = hvd.a_b_distinguish 
                                        LEFT JOIN common_code ccs
                                        ON ccs.classify_code = '11'
                                        AND ccs.project_code = hvd.vote_status   
                                        WHERE hvd.meeting_id = @meeting_id
                                        AND hvd.holder_name = @holder_name
                                        AND hvd.certificate_id = @certificate_id", paramArr);

            if (Utility.JudgeDs(DS))
            {
                // As in the network reader, null rather than an empty list is returned when the
                // holder has no live vote rows in the meeting.
                return null;
            }
            else
            {
                return ModelHandler<VotingChannelsConflictChooseMainMotionDTO>.FillModel(DS).ToList();
            }
        }
    }
}
