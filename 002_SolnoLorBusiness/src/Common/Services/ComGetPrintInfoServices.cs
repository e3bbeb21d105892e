/*
 * Gathers the current meeting's print data for vote tickets and sign-in sheets. Every method
 * passes Context.currentMeetingID to one shared ComGetPrintInfoDAO and reshapes the result:
 * motions into display DTOs, mutex groups into one string, and mandataries into joined names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.DAO.Common;
using SolnoLor.Business.DTO.Reports;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Common.Services
{
    /// <summary>
    /// 共通打印：表决票、签到表所需的当前会议信息
    /// </summary>
    public static class ComGetPrintInfoServices
    {
        private static readonly ComGetPrintInfoDAO dao = new ComGetPrintInfoDAO();

        /// <summary>
        /// 取得当前会议名称
        /// </summary>
        public static string getMeetingName()
        {
            // Reads Context.currentMeetingID at call time, so it follows whichever meeting is
            // current.
            return dao.getMeetingName(Context.currentMeetingID);
        }

        /// <summary>
        /// 取得表决票的议案一览（按议案顺序）；没有议案时为null
        /// </summary>
        public static List<ReportsVoteTicketDTO> getVoteDataList()
        {
            ObservableCollection<motionInfoEntity> motions = dao.getAllMotionInfoList(Context.currentMeetingID);
            if (motions == null)
            {
                return null;
            }
            // motion_type 0, 1 and 2 pick these labels in order; any other value gives an empty
            // label.
            string[] typeNames = { "普通议案", "特别议案", "累计议案" };
            // Keeps the DAO's order. Only NEED_NO shows 否 and every other need_vote shows 是; a
            // cumulative motion with select_person_num 3 gets 应选3人.
            return motions.Select(motion => new ReportsVoteTicketDTO
            {
                motion_no = motion.motion_no,
                motion_name = motion.motion_name,
                father_motion_id = motion.father_motion_id,
                need_vote = motion.need_vote == (int)Constant.NEED_VOTE.NEED_NO ? "否" : "是",
                motion_type = motion.motion_type >= 0 && motion.motion_type < typeNames.Length ? typeNames[(int)motion.motion_type] : "",
                // 累积投票议案：应选人数
                cumulation_motion_show_info = motion.motion_type == (int)Constant.MotionType.Cumulative
                    ? string.Format("应选{0}人", motion.select_person_num) : "",
                remark = motion.mutex_motion == (int)Constant.MutexMotion.Mutex ? "互斥议案" : ""
            }).ToList();
        }

        /// <summary>
        /// 取得互斥议案信息：每组议案序号以逗号连接，组间以"；"分隔，如"1,3；2,4"；没有时为null
        /// </summary>
        public static string getMutexMotionInfo()
        {
            List<string> groups = dao.getMutexMotionInfo(Context.currentMeetingID);
            // An empty group list gives "", not null.
            return groups == null ? null : string.Join("；", groups);
        }

        /// <summary>
        /// 取得签到股东的投票编号
        /// </summary>
        /// <param name="a_b_distinguish">A股/B股 标识(0或1)</param>
        public static string getVoteId(string holder_name, string certificate_id, string a_b_distinguish)
        {
            return dao.getSignHolderVoteId(Context.currentMeetingID, holder_name, certificate_id, a_b_distinguish);
        }

        /// <summary>
        /// 取得股东的受托人：姓名和证件号码（多名受托人以"、"连接）；没有受托人时不变
        /// </summary>
        public static void getMandataryInfos(string holder_name, string certificate_id, string a_b_distinguish,
            ref string mandatary_name, ref string mandatary_certificate)
        {
            ObservableCollection<mandataryInfoEntity> mandataries = dao.getMandataryInfoList(Context.currentMeetingID, holder_name, certificate_id, a_b_distinguish);
            // A null list leaves both ref values as the caller passed them; an empty list sets
            // both to "".
            if (mandataries == null)
            {
                return;
            }
            // Names and certificates are joined in the same order, so mandataries X and Y give
            // "X、Y" and their certificates pair up by position.
            mandatary_name = string.Join("、", mandataries.Select(m => m.mandatary_name));
            mandatary_certificate = string.Join("、", mandataries.Select(m => m.mandatary_certificate));
        }
    }
}
