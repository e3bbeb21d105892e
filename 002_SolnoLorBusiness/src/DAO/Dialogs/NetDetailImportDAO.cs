/*
 * Loads the lookup data for the network vote detail import of a meeting and replaces that
 * meeting's imported rows. The select methods read avoided voters, holder vote details, motions
 * and the meeting date, and each returns null when Utility.JudgeDs(ds) is true. The insert
 * methods, and deleteNetworkVoteInfo, all follow one pattern. They build a list of
 * TransactionStruct that starts with a delete for Context.currentMeetingID and then adds one
 * insert per row. The whole list goes to DBService.excuteTransNoCommit in a single call. The
 * meeting written to is always the one in Context, never a parameter, so Context.currentMeetingID
 * and Context.username must be set before any write call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Services;
using VOCore.Services;
using System.Data;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.DTO.Dialogs;
using System.Data.SQLite;

namespace SolnoLor.Business.DAO.Dialogs
{
    class NetDetailImportDAO
    {
        /// <summary>
        /// 查询回避表决股东信息
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <returns>回避表决股东信息</returns>
        public ObservableCollection<AvoidVoterDTO> selectAvoidVoter(string meetingId)
        {
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", meetingId)
            };
            // The comma join is an inner join on motion_id only: an avoided-voter row whose
            // motion_id has no row in motion_info_table is dropped, and the join adds the matching
            // motion_no to each row.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                            at.holder_name
                                            ,at.certificate_id
                                            ,at.a_b_distinguish
                                            ,at.meeting_id
                                            ,at.motion_id
                                            ,mt.motion_no	
                                       FROM						
                                            avoid_voter_table at,
                                            motion_info_table mt
                                      WHERE
                                            at.meeting_id = @meeting_id
                                        AND
                                            at.motion_id = mt.motion_id", parameters);
            // A true result from Utility.JudgeDs gives null rather than an empty collection;
            // callers must test for null.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                return ModelHandler<AvoidVoterDTO>.FillModel(ds);
            }
        }

        /// <summary>
        /// 查询持股信息数据表
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <returns>持股信息数据表</returns>
        public ObservableCollection<holderVoteDetailEntity> selectHolderVoteDetail(string meetingId)
        {
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", meetingId)
            };
            // Only holder name, certificate id and a_b_distinguish are read, so the entities carry
            // no other column from holder_vote_detail_table.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                            holder_name
                                            ,certificate_id
                                            ,a_b_distinguish
                                       FROM						
                                            holder_vote_detail_table
                                      WHERE
                                            meeting_id = @meeting_id", parameters);
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                return ModelHandler<holderVoteDetailEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 查询议案信息
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <returns>议案信息</returns>
        public ObservableCollection<motionInfoEntity> selectMotionInfo(string meetingId)
        {
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", meetingId)
            };
            // Every motion of the meeting is returned, with father_motion_id included, so callers
            // can rebuild the parent and child order of the motions from this one list.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                            motion_id
                                            ,select_person_num
                                            ,motion_type
                                            ,motion_no
                                            ,motion_name
                                            ,need_vote
                                            ,father_motion_id	
                                       FROM						
                                            motion_info_table
                                      WHERE
                                            meeting_id = @meeting_id", parameters);
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                return ModelHandler<motionInfoEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 查询会议信息
        /// </summary>
        /// <param name="currentMeetingID">会议Id</param>
        /// <returns>会议信息</returns>
        public meetingInfoEntity selectMeetinginfo(string currentMeetingID)
        {
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", currentMeetingID)
            };
            // Only conven_date is selected, so the returned meetingInfoEntity holds nothing else
            // read from meeting_info_table.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                            conven_date
                                       FROM						
                                            meeting_info_table
                                      WHERE
                                            meeting_id = @meeting_id", parameters);
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                // Only the first filled row is returned, and the query has no ORDER BY.
                return ModelHandler<meetingInfoEntity>.FillModel(ds).ElementAt(0);
            }
        }

        /// <summary>
        /// 插入导入的net_vote_detail_table数据
        /// </summary>
        /// <param name="ndisList"></param>
        internal void insertNetVoteDetail(List<MTGProgressNetDetailImportShareDTO> ndisList)
        {
            // The statements run in list order, so the delete placed first clears the meeting's
            // old rows before the new ones go in. An empty ndisList still queues the delete, which
            // leaves the meeting with no net_vote_detail_table rows.
            List<TransactionStruct> list = new List<TransactionStruct>();
            // 会议Id
            SQLiteParameter[] tmp_params = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID) };
            string tmp_sql = "delete from net_vote_detail_table where meeting_id = @meeting_id";
            list.Add(new TransactionStruct(tmp_sql, tmp_params));
            // The three loops add one insert per innermost mniList entry. For example, 2 holders,
            // each with 1 ndiList item holding 3 motions, give 6 inserts plus the delete: 7
            // statements.
            for (int i = 0; i < ndisList.Count(); i++)
            {
                for (int j = 0; j < ndisList[i].ndiList.Count(); j++)
                {
                    for (int k = 0; k < ndisList[i].ndiList[j].mniList.Count(); k++)
                    {
                        // Holder name, certificate id and a_b_distinguish come from the outer
                        // holder level. All other values come from the innermost motion entry, and
                        // several are renamed on the way: total_father_motion_no becomes
                        // issue_number, motion_no becomes sub_issue_number, and vote_result
                        // becomes vote_status. The holder_account_* counts become the
                        // collection_account_* columns, and collection_account_flg,
                        // discard_vote_flg, discard_vote_cause and repair_vote_flg fill the if_*
                        // and reason columns.
                        SQLiteParameter[] parameters = new SQLiteParameter[] { 
                        new SQLiteParameter("@meeting_id", Context.currentMeetingID), 
                        new SQLiteParameter("@motion_id", ndisList[i].ndiList[j].mniList[k].motion_id), 
                        new SQLiteParameter("@holder_name", ndisList[i].holder_name), 
                        new SQLiteParameter("@certificate_id", ndisList[i].certificate_id), 
                        new SQLiteParameter("@a_b_distinguish", ndisList[i].a_b_distinguish), 
                        new SQLiteParameter("@min_security_account", ndisList[i].ndiList[j].mniList[k].min_security_account), 
                        new SQLiteParameter("@attend_cnt", ndisList[i].ndiList[j].mniList[k].attend_cnt), 
                        new SQLiteParameter("@vote_time", ndisList[i].ndiList[j].mniList[k].vote_time), 
                        new SQLiteParameter("@issue_number", ndisList[i].ndiList[j].mniList[k].total_father_motion_no), 
                        new SQLiteParameter("@sub_issue_number", ndisList[i].ndiList[j].mniList[k].motion_no), 
                        new SQLiteParameter("@vote_mode", ndisList[i].ndiList[j].mniList[k].vote_mode), 
                        new SQLiteParameter("@vote_count", ndisList[i].ndiList[j].mniList[k].vote_count), 
                        new SQLiteParameter("@vote_status", ndisList[i].ndiList[j].mniList[k].vote_result), 
                        new SQLiteParameter("@file_source", ndisList[i].ndiList[j].mniList[k].file_source), 
                        new SQLiteParameter("@collection_account_agree_cnt", ndisList[i].ndiList[j].mniList[k].holder_account_agree_cnt), 
                        new SQLiteParameter("@collection_account_oppose_cnt", ndisList[i].ndiList[j].mniList[k].holder_account_oppose_cnt), 
                        new SQLiteParameter("@collection_account_waiver_cnt", ndisList[i].ndiList[j].mniList[k].holder_account_waiver_cnt), 
                        new SQLiteParameter("@non_vote_cnt", ndisList[i].ndiList[j].mniList[k].non_vote_cnt), 
                        new SQLiteParameter("@if_collection_account", ndisList[i].ndiList[j].mniList[k].collection_account_flg), 
                        new SQLiteParameter("@if_invalid_ticket", ndisList[i].ndiList[j].mniList[k].discard_vote_flg), 
                        new SQLiteParameter("@invalid_ticket_reason", ndisList[i].ndiList[j].mniList[k].discard_vote_cause), 
                        new SQLiteParameter("@if_repair_ticket", ndisList[i].ndiList[j].mniList[k].repair_vote_flg),
                         new SQLiteParameter("@update_user", Context.username), 
                        new SQLiteParameter("@create_user", Context.username)  

                    };
                        // update_time and create_time are not bound. SQLite fills both from
                        // strftime with 'localtime' and '%f', which gives the seconds with three
                        // decimals, so a new row gets the same creation and update stamp.
                        string sql =
                        @"insert into 
                              net_vote_detail_table 
                                                      (
                                                        meeting_id
                                                        ,motion_id
                                                        ,holder_name
                                                        ,certificate_id
                                                        ,a_b_distinguish
                                                        ,min_security_account
                                                        ,attend_cnt
                                                        ,vote_time
                                                        ,issue_number
                                                        ,sub_issue_number
                                                        ,vote_mode
                                                        ,vote_count
                                                        ,vote_status
                                                        ,file_source
                                                        ,collection_account_agree_cnt
                                                        ,collection_account_oppose_cnt
                                                        ,collection_account_waiver_cnt
                                                        ,non_vote_cnt
                                                        ,if_collection_account
                                                        ,if_invalid_ticket
                                                        ,invalid_ticket_reason
                                                        ,if_repair_ticket
                                                        ,update_user
                                                        ,update_time
                                                        ,create_user
                                                        ,create_time)
                                                       values
                                                       (
                                                        @meeting_id
                                                        ,@motion_id
                                                        ,@holder_name
                                                        ,@certificate_id
                                                        ,@a_b_distinguish
                                                        ,@min_security_account
                                                        ,@attend_cnt
                                                        ,@vote_time
                                                        ,@issue_number
                                                        ,@sub_issue_number
                                                        ,@vote_mode
                                                        ,@vote_count
                                                        ,@vote_status
                                                        ,@file_source
                                                        ,@collection_account_agree_cnt
                                                        ,@collection_account_oppose_cnt
                                                        ,@collection_account_waiver_cnt
                                                        ,@non_vote_cnt
                                                        ,@if_collection_account
                                                        ,@if_invalid_ticket
                                                        ,@invalid_ticket_reason
                                                        ,@if_repair_ticket
                                                        ,@update_user
                                                        ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                        ,@create_user
                                                        ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                        )";
                        // Each row gets its own parameter array, because the parameters must not
                        // be shared across rows queued for the same batch.
                        list.Add(new TransactionStruct(sql, parameters));
                    }
                }
            }
            // Nothing is written until this single call: the delete and all inserts reach
            // DBService together, in the order they were added.
            DBService.excuteTransNoCommit(list);
        }

        /// <summary>
        ///  插入导入的network_voters_table数据
        /// </summary>
        /// <param name="ndisList"></param>
        internal void insertNetworkVoters(List<MTGProgressNetDetailImportShareDTO> ndisList)
        {
            // One network_voters_table row is written per holder, and the nested ndiList is
            // ignored. Holders are taken from the same ndisList that insertNetVoteDetail expands
            // per motion.
            List<TransactionStruct> list = new List<TransactionStruct>();
            // 会议Id
            SQLiteParameter[] tmp_params = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID) };
            string tmp_sql = "delete from network_voters_table where meeting_id = @meeting_id";
            list.Add(new TransactionStruct(tmp_sql, tmp_params));
            // With an empty ndisList only the delete is queued, which clears the meeting's voters.
            for (int i = 0; i < ndisList.Count(); i++)
            {
                // attend_cnt and voter_identification are read from the holder level here, while
                // the vote detail insert reads attend_cnt from each motion entry.
                SQLiteParameter[] parameters = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", Context.currentMeetingID), 
                    new SQLiteParameter("@holder_name", ndisList[i].holder_name), 
                    new SQLiteParameter("@certificate_id", ndisList[i].certificate_id), 
                    new SQLiteParameter("@a_b_distinguish", ndisList[i].a_b_distinguish), 
                    new SQLiteParameter("@attend_cnt", ndisList[i].attend_cnt), 
                    new SQLiteParameter("@voter_identification", ndisList[i].voter_identification), 
                    new SQLiteParameter("@update_user", Context.username), 
                    new SQLiteParameter("@create_user", Context.username) 
                };
                // The time columns come from SQLite's local clock with millisecond precision, the
                // same way as in insertNetVoteDetail.
                string sql =
                        @"insert into 
                              network_voters_table 
                                                      (
                                                        meeting_id
                                                        ,holder_name
                                                        ,certificate_id
                                                        ,a_b_distinguish
                                                        ,attend_cnt
                                                        ,voter_identification
                                                        ,update_user
                                                        ,update_time
                                                        ,create_user
                                                        ,create_time)
                                                       values
                                                       (
                                                        @meeting_id
                                                        ,@holder_name
                                                        ,@certificate_id
                                                        ,@a_b_distinguish
                                                        ,@attend_cnt
                                                        ,@voter_identification
                                                        ,@update_user
                                                        ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                        ,@create_user
                                                        ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                        )";
                list.Add(new TransactionStruct(sql, parameters));
            }
            // The delete and the inserts are passed in one call, so the old voter rows and the new
            // rows for the meeting reach DBService as one batch.
            DBService.excuteTransNoCommit(list);
        }

        /// <summary>
        /// 插入到live_net_conflict_manage_table
        /// </summary>
        /// <param name="ndicList"></param>
        internal void insertLiveNetConflictManage(List<NetDetailImportConflictDTO> ndicList)
        {
            // Conflict rows are replaced as a whole: the meeting's old entries are deleted first,
            // then one row is added per item in ndicList. An empty list therefore leaves the
            // meeting with no conflicts.
            List<TransactionStruct> list = new List<TransactionStruct>();
            // 会议Id
            SQLiteParameter[] tmp_params = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID) };
            string tmp_sql = "delete from live_net_conflict_manage_table where meeting_id = @meeting_id";
            list.Add(new TransactionStruct(tmp_sql, tmp_params));
            for (int j = 0; j < ndicList.Count(); j++)
            {
                // Only holder name and certificate id are stored. NetVoteDetailDAO later joins on
                // meeting, holder name and certificate id to read if_live_net from this table, so
                // these two values must match net_vote_detail_table exactly.
                SQLiteParameter[] parameters = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", Context.currentMeetingID), 
                    new SQLiteParameter("@holder_name", ndicList[j].holder_name), 
                    new SQLiteParameter("@certificate_id", ndicList[j].certificate_id), 
                    new SQLiteParameter("@update_user", Context.username), 
                    new SQLiteParameter("@create_user", Context.username) 
                };
                string sql =
                @"insert into 
                              live_net_conflict_manage_table 
                                                        (meeting_id
                                                         ,holder_name
                                                         ,certificate_id
                                                         ,update_user
                                                         ,update_time
                                                         ,create_user
                                                         ,create_time)
                                                         values
                                                         (@meeting_id
                                                          ,@holder_name
                                                          ,@certificate_id
                                                          ,@update_user
                                                          ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                          ,@create_user
                                                          ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
                list.Add(new TransactionStruct(sql, parameters));
            }
            // As in the other writers, the delete goes first in the same batch, so no conflict
            // entry from an earlier import remains next to the new ones.
            DBService.excuteTransNoCommit(list);
        }

        /// <summary>
        /// 删除网络表决信息
        /// </summary>
        internal void deleteNetworkVoteInfo()
        {
            // Two tables are cleared for the current meeting in one batch. The one parameter array
            // is reused for both deletes because they bind the same @meeting_id.
            List<TransactionStruct> list = new List<TransactionStruct>();
            // 会议Id
            SQLiteParameter[] tmp_params = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID) };
            string tmp_sql = "DELETE FROM network_vote_info_table WHERE meeting_id = @meeting_id";
            list.Add(new TransactionStruct(tmp_sql, tmp_params));
            string tmp_sql2 = "DELETE FROM motion_net_count_detail_table WHERE meeting_id = @meeting_id";
            list.Add(new TransactionStruct(tmp_sql2, tmp_params));
            // No rows are inserted here; the two deletes run in the order they were added.
            DBService.excuteTransNoCommit(list);
        }
    }
}
