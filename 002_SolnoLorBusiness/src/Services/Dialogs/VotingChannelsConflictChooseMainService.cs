/*
 * Builds the list of shareholders, with per-motion details, that a dialog shows when on-site and
 * online votes conflict. The single method loads holder rows from the DAO and folds adjacent
 * A-share and B-share rows of one holder and certificate into one "AB股" row. It passes the list
 * back through the DAO and labels each row's chosen channel. For every holder and motion it pairs
 * the on-site and online record of each share class into one motion DTO, then writes the
 * vote-situation text for both sides. That text step reads motion type and need_vote from the
 * shared motion tree in Context.
 */
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.DTO.Dialogs;
using System.Data.SQLite;
using System.Data;
using SolnoLor.Business.DAO.Dialogs;
using System;
using Newtonsoft.Json.Linq;
using SolnoLor.Business.Entity;
using System.Collections.Generic;
using System.Linq;
using SolnoLor.Business.Common;
using log4net;
using System.Collections.ObjectModel;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// Holds no state but its DAO, so each call of the method below queries the database afresh and
    /// builds new DTOs.
    /// </summary>
    class VotingChannelsConflictChooseMainService
    {

        /// <summary>
        /// Every query in the method goes through this one DAO instance, created with the service.
        /// </summary>
        private VotingChannelsConflictChooseMainDAO dao = new VotingChannelsConflictChooseMainDAO();


        /// <summary>
        /// Returns one row per holder and certificate, each with motionDtoList filled and display
        /// strings set; rows from the DAO are changed in place rather than copied.
        /// </summary>
        public ObservableCollection<VotingChannelsConflictChooseMainDTO> getVotingChannelsConflictChooseListFromDB()
        {

            ObservableCollection<VotingChannelsConflictChooseMainDTO> result = dao.getLiveNetConflictManageInfo();
            // A null from the DAO becomes an empty collection, so the caller always gets something
            // to bind to and the loops below never see null.
            if (result == null) return new ObservableCollection<VotingChannelsConflictChooseMainDTO>();

            // Starts at 1 so each row is compared with the one before it. Only adjacent rows
            // merge, so rows of one holder must arrive next to each other from the DAO. Example:
            // [H/C "A股", H/C "B股"] becomes one row H/C "AB股".
            for (int i = 1; i < result.Count(); i++)
            {
                if (result[i].holder_name == result[i-1].holder_name && result[i].certificate_id == result[i-1].certificate_id && result[i].a_b_distinguish != result[i -1].a_b_distinguish)
                {
                    result.Remove(result[i]);
                    result[i-1].a_b_distinguish = "AB股";
                    // Removal shifts the next row into index i; the decrement cancels the loop's
                    // increment, so that row is compared with the merged row too. Because the
                    // merged row now reads "AB股", a further adjacent row of the same holder and
                    // certificate differs and is folded in as well.
                    i--;
                }
            }

            // The rest of the method works on whatever collection the DAO returns here, not on the
            // merged list itself.
            result = dao.setVotingChannelsConflictChooseMainABDistinguish(result);

            for (int i = 0; i < result.Count(); i++)
            {
                // Maps the stored channel code to its label; a null or any code other than "0",
                // "1" or "2" falls to the default label.
                switch (result[i].if_live_net)
                {
                    case "0" :
                        result[i].if_live_net_str = "以现场为准";
                        break;
                    case "1":
                        result[i].if_live_net_str = "以网络为准";
                        break;
                    case "2":
                        result[i].if_live_net_str = "弃权票";
                        break;
                    default:
                        result[i].if_live_net_str = "未设置";
                        break;
                }

                // An "AB股" row sets both flags. These lines only ever set true, never false.
                if (result[i].a_b_distinguish.Contains("A")) result[i].if_a_vis = true;
                if (result[i].a_b_distinguish.Contains("B")) result[i].if_b_vis = true;

                // Both lookups run once per holder row, keyed by holder name and certificate id.
                var liveDtoList = dao.getVotingChannelsConflictCooseMotionLive(result[i].holder_name,result[i].certificate_id);
                var netDtoList = dao.getVotingChannelsConflictCooseMotionNet(result[i].holder_name,result[i].certificate_id);

                // The full motion list is fetched again for every holder; its order sets the order
                // of entries in motionDtoList.
                ObservableCollection<motionInfoEntity> motionList = dao.selectALLMotion();

                // A fresh list replaces any motion list the row already had.
                result[i].motionDtoList = new List<VotingChannelsConflictChooseMainMotionDTO>();

                foreach (var entity in motionList)
                {
                    // For an "AB股" holder both blocks run, so one motion can add an A-share entry
                    // and then a B-share entry.
                    if (result[i].a_b_distinguish.Contains("A"))
                    {
                        VotingChannelsConflictChooseMainMotionDTO dto = new VotingChannelsConflictChooseMainMotionDTO();

                        // Matches on motion number and exact share-class text; only the first
                        // match on each side is used, and extra matches are ignored.
                        List<VotingChannelsConflictChooseMainMotionDTO> tempLive2DtoList = liveDtoList.Where(li => (li.motion_no == entity.motion_no && li.a_b_distinguish == "A股")).ToList();
                        List<VotingChannelsConflictChooseMainMotionDTO> tempNet2DtoList = netDtoList.Where(ne => (ne.motion_no == entity.motion_no && ne.a_b_distinguish == "A股")).ToList();

                        // A motion with no record on either side adds no entry for this share
                        // class.
                        if (tempLive2DtoList.Count() != 0 || tempNet2DtoList.Count() != 0)
                        {
                            // Placeholder values for a missing on-site record; the "--" status
                            // sends this entry into the "--" case of the formatting pass below.
                            if (tempLive2DtoList.Count() == 0)
                            {
                                dto.live_vote_count = 0;
                                dto.live_vote_situation = "--";
                                dto.live_vote_status = "--";
                                dto.collection_account_agree_cnt = 0;
                                dto.collection_account_oppose_cnt = 0;
                                dto.collection_account_waiver_cnt = 0;
                                dto.vote_time = "--";
                            }
                            else
                            {
                                // motion_no and motion_name are only copied from a found record;
                                // since at least one side matched, the entry always gets them from
                                // one side or the other. The on-site vote_time is not copied.
                                dto.motion_no = tempLive2DtoList[0].motion_no;
                                dto.motion_name = tempLive2DtoList[0].motion_name;
                                dto.live_if_collection_account = tempLive2DtoList[0].live_if_collection_account;
                                dto.a_b_distinguish = tempLive2DtoList[0].a_b_distinguish;
                                dto.live_vote_count = tempLive2DtoList[0].live_vote_count;
                                dto.live_vote_situation = tempLive2DtoList[0].live_vote_situation;
                                dto.live_vote_status = tempLive2DtoList[0].live_vote_status;
                                dto.collection_account_agree_cnt = tempLive2DtoList[0].collection_account_agree_cnt;
                                dto.collection_account_oppose_cnt = tempLive2DtoList[0].collection_account_oppose_cnt;
                                dto.collection_account_waiver_cnt = tempLive2DtoList[0].collection_account_waiver_cnt; 
                            }
                            
                            // When both sides exist, the online values overwrite motion_no,
                            // motion_name and a_b_distinguish. vote_time always ends up from this
                            // step: the online record's time, or "--" when there is none.
                            if (tempNet2DtoList.Count() == 0)
                            {
                                dto.net_vote_count = 0;
                                dto.net_vote_situation = "--";
                                dto.net_vote_status = "--";
                                dto.net_collection_account_agree_cnt = 0;
                                dto.net_collection_account_oppose_cnt = 0;
                                dto.net_collection_account_waiver_cnt = 0;
                                dto.vote_time = "--"; 
                            }
                            else
                            {
                                dto.motion_no = tempNet2DtoList[0].motion_no;
                                dto.motion_name = tempNet2DtoList[0].motion_name;
                                dto.net_if_collection_account = tempNet2DtoList[0].net_if_collection_account;
                                dto.a_b_distinguish = tempNet2DtoList[0].a_b_distinguish;
                                dto.net_vote_count = tempNet2DtoList[0].net_vote_count;
                                dto.net_vote_situation = tempNet2DtoList[0].net_vote_situation;
                                dto.net_vote_status = tempNet2DtoList[0].net_vote_status;
                                dto.net_collection_account_agree_cnt = tempNet2DtoList[0].net_collection_account_agree_cnt;
                                dto.net_collection_account_oppose_cnt = tempNet2DtoList[0].net_collection_account_oppose_cnt;
                                dto.net_collection_account_waiver_cnt = tempNet2DtoList[0].net_collection_account_waiver_cnt;
                                dto.vote_time = tempNet2DtoList[0].vote_time;
                            }

                            result[i].motionDtoList.Add(dto);
                        }
                    }
                    // Same pairing as the A-share block, filtered on "B股"; the entry lands after
                    // the A-share entry of the same motion.
                    if (result[i].a_b_distinguish.Contains("B"))
                    {
                        VotingChannelsConflictChooseMainMotionDTO dto = new VotingChannelsConflictChooseMainMotionDTO();

                        List<VotingChannelsConflictChooseMainMotionDTO> tempLive2DtoList = liveDtoList.Where(li => (li.motion_no == entity.motion_no && li.a_b_distinguish == "B股")).ToList();
                        List<VotingChannelsConflictChooseMainMotionDTO> tempNet2DtoList = netDtoList.Where(ne => (ne.motion_no == entity.motion_no && ne.a_b_distinguish == "B股")).ToList();

                        if (tempLive2DtoList.Count() != 0 || tempNet2DtoList.Count() != 0)
                        {
                            if (tempLive2DtoList.Count() == 0)
                            {
                                dto.live_vote_count = 0;
                                dto.live_vote_situation = "--";
                                dto.live_vote_status = "--";
                                dto.collection_account_agree_cnt = 0;
                                dto.collection_account_oppose_cnt = 0;
                                dto.collection_account_waiver_cnt = 0;
                                dto.vote_time = "--";
                            }
                            else
                            {
                                dto.motion_no = tempLive2DtoList[0].motion_no;
                                dto.motion_name = tempLive2DtoList[0].motion_name;
                                dto.live_if_collection_account = tempLive2DtoList[0].live_if_collection_account;
                                dto.a_b_distinguish = tempLive2DtoList[0].a_b_distinguish;
                                dto.live_vote_count = tempLive2DtoList[0].live_vote_count;
                                dto.live_vote_situation = tempLive2DtoList[0].live_vote_situation;
                                dto.live_vote_status = tempLive2DtoList[0].live_vote_status;
                                dto.collection_account_agree_cnt = tempLive2DtoList[0].collection_account_agree_cnt;
                                dto.collection_account_oppose_cnt = tempLive2DtoList[0].collection_account_oppose_cnt;
                                dto.collection_account_waiver_cnt = tempLive2DtoList[0].collection_account_waiver_cnt;
                            }
                            
                            if (tempNet2DtoList.Count() == 0)
                            {
                                dto.net_vote_count = 0;
                                dto.net_vote_situation = "--";
                                dto.net_vote_status = "--";
                                dto.net_collection_account_agree_cnt = 0;
                                dto.net_collection_account_oppose_cnt = 0;
                                dto.net_collection_account_waiver_cnt = 0;
                                dto.vote_time = "--";
                            }
                            else
                            {
                                dto.motion_no = tempNet2DtoList[0].motion_no;
                                dto.motion_name = tempNet2DtoList[0].motion_name;
                                dto.net_if_collection_account = tempNet2DtoList[0].net_if_collection_account;
                                dto.a_b_distinguish = tempNet2DtoList[0].a_b_distinguish;
                                dto.net_vote_count = tempNet2DtoList[0].net_vote_count;
                                dto.net_vote_situation = tempNet2DtoList[0].net_vote_situation;
                                dto.net_vote_status = tempNet2DtoList[0].net_vote_status;
                                dto.net_collection_account_agree_cnt = tempNet2DtoList[0].net_collection_account_agree_cnt;
                                dto.net_collection_account_oppose_cnt = tempNet2DtoList[0].net_collection_account_oppose_cnt;
                                dto.net_collection_account_waiver_cnt = tempNet2DtoList[0].net_collection_account_waiver_cnt;
                                dto.vote_time = tempNet2DtoList[0].vote_time;
                            }

                            result[i].motionDtoList.Add(dto);
                        }
                    }
                }

                // Second pass: turns each entry's status and counts into the situation text shown
                // for each channel.
                for (int j = 0; j < result[i].motionDtoList.Count; j++)
                {
                    // On-site side. An unlisted status keeps the situation text copied from the
                    // DAO record.
                    switch (result[i].motionDtoList[j].live_vote_status.ToString())
                    {
                        case "--":
                            // Looks the motion up in the shared motion tree by number and reads
                            // its info, so that tree must be loaded and hold every motion number
                            // used here.
                            if (Context.rootNodeMotion.findNodeByMotionNO(result[i].motionDtoList[j].motion_no).info.motion_type == (int)Constant.MotionType.Cumulative)//非议案
                            {
                                // When need_vote is 1, the on-site count is shown as a number with
                                // group separators, e.g. 12345 gives "12,345" under a culture that
                                // groups with commas; otherwise "--".
                                if (Context.rootNodeMotion.findNodeByMotionNO(result[i].motionDtoList[j].motion_no).info.need_vote == 1)
                                { result[i].motionDtoList[j].live_vote_situation = string.Format("{0:N0}", result[i].motionDtoList[j].live_vote_count); }
                                else
                                    result[i].motionDtoList[j].live_vote_situation = "--";
                            }
                            else
                            {
                                // For a collection account, each nonzero choice contributes
                                // "choice + count + 股,"; zero counts are skipped.
                                if (result[i].motionDtoList[j].live_if_collection_account == 1)
                                {
                                    string tempStr = "";
                                    string agree = "同意" + string.Format("{0:N0}", result[i].motionDtoList[j].collection_account_agree_cnt) + "股,";
                                    string oppose = "反对" + string.Format("{0:N0}", result[i].motionDtoList[j].collection_account_oppose_cnt) + "股,";
                                    string abstain = "弃权" + string.Format("{0:N0}", result[i].motionDtoList[j].collection_account_waiver_cnt) + "股,";

                                    if (result[i].motionDtoList[j].collection_account_agree_cnt != 0) tempStr += agree;
                                    if (result[i].motionDtoList[j].collection_account_oppose_cnt != 0) tempStr += oppose;
                                    if (result[i].motionDtoList[j].collection_account_waiver_cnt != 0) tempStr += abstain;

                                    // Drops the trailing comma. Example: agree 1000, oppose 0,
                                    // abstain 200 gives "同意1,000股,弃权200股"; all zero gives "--".
                                    if (tempStr.Count() > 0)
                                    {
                                        tempStr = tempStr.Substring(0, tempStr.Count() - 1);
                                    }
                                    else tempStr = "--";

                                    result[i].motionDtoList[j].live_vote_situation = tempStr;
                                }
                                else
                                    result[i].motionDtoList[j].live_vote_situation = "--";
                            }
                            break;
                        // An explicit on-site choice shows the collection-account count for that
                        // choice, not live_vote_count.
                        case "反对":
                            result[i].motionDtoList[j].live_vote_situation = "反对" + string.Format("{0:N0}",result[i].motionDtoList[j].collection_account_oppose_cnt) + "股";
                            break;
                        case "同意":
                            result[i].motionDtoList[j].live_vote_situation = "同意" + string.Format("{0:N0}", result[i].motionDtoList[j].collection_account_agree_cnt) + "股";
                            break;
                        case "弃权":
                            result[i].motionDtoList[j].live_vote_situation = "弃权" + string.Format("{0:N0}", result[i].motionDtoList[j].collection_account_waiver_cnt) + "股";
                            break;
                        // Any other status leaves live_vote_situation unchanged.
                        default:
                            break;
                    }

                    // Online side, same structure as the on-site switch, using the net_ fields and
                    // net_if_collection_account.
                    switch (result[i].motionDtoList[j].net_vote_status.ToString())
                    {
                        case "--":
                            // Same shared-tree lookup as on the on-site side, here for the online
                            // text.
                            if (Context.rootNodeMotion.findNodeByMotionNO(result[i].motionDtoList[j].motion_no).info.motion_type == (int)Constant.MotionType.Cumulative)//非议案
                            {
                                if (Context.rootNodeMotion.findNodeByMotionNO(result[i].motionDtoList[j].motion_no).info.need_vote == 1)
                                {
                                    result[i].motionDtoList[j].net_vote_situation = string.Format("{0:N0}", result[i].motionDtoList[j].net_vote_count);
                                }
                                else
                                    result[i].motionDtoList[j].net_vote_situation = "--";
                            }
                            else
                            {
                                // Builds the same comma-joined list from the online
                                // collection-account counts, skipping zero counts.
                                if (result[i].motionDtoList[j].net_if_collection_account == 1)
                                {
                                    string tempStr = "";
                                    string agree = "同意" + string.Format("{0:N0}", result[i].motionDtoList[j].net_collection_account_agree_cnt) + "股,";
                                    string oppose = "反对" + string.Format("{0:N0}", result[i].motionDtoList[j].net_collection_account_oppose_cnt) + "股,";
                                    string abstain = "弃权" + string.Format("{0:N0}", result[i].motionDtoList[j].net_collection_account_waiver_cnt) + "股,";

                                    if (result[i].motionDtoList[j].net_collection_account_agree_cnt != 0) tempStr += agree;
                                    if (result[i].motionDtoList[j].net_collection_account_oppose_cnt != 0) tempStr += oppose;
                                    if (result[i].motionDtoList[j].net_collection_account_waiver_cnt != 0) tempStr += abstain;

                                    // Trailing comma removed as on the on-site side; "--" when
                                    // every online count is zero.
                                    if (tempStr.Count() > 0)
                                    {
                                        tempStr = tempStr.Substring(0, tempStr.Count() - 1);
                                    }
                                    else tempStr = "--";
                                    result[i].motionDtoList[j].net_vote_situation = tempStr;
                                }
                                else
                                {
                                    result[i].motionDtoList[j].net_vote_situation = "--";
                                }
                            }
                            break;
                        // Unlike the on-site side, an explicit online choice shows net_vote_count
                        // rather than the per-choice collection-account count.
                        case "反对":
                            result[i].motionDtoList[j].net_vote_situation = "反对" + string.Format("{0:N0}", result[i].motionDtoList[j].net_vote_count) + "股";
                            break;
                        case "同意":
                            result[i].motionDtoList[j].net_vote_situation = "同意" + string.Format("{0:N0}", result[i].motionDtoList[j].net_vote_count) + "股";
                            break;
                        case "弃权":
                            result[i].motionDtoList[j].net_vote_situation = "弃权" + string.Format("{0:N0}", result[i].motionDtoList[j].net_vote_count) + "股";
                            break;
                        // Any other online status leaves net_vote_situation unchanged.
                        default:
                            break;
                    }
                }
            }
                
            // Each row now has its channel label, A/B visibility flags and a formatted motion
            // list; rows with no matched motions keep an empty list.
            return result;
        }
    }
}
