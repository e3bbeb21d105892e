/*
 * Reads motion data for a meeting from SQLite. It returns a flat list of motions with parent id,
 * vote settings, mutex group and type name, or the motion ids that belong to one mutex group. Both
 * methods run a parameterized query through DBService.Query and return an empty list, not null,
 * when Utility.JudgeDs returns true.
 */
using log4net;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Entity.MTGInfo;
using SolnoLor.Business.Services;
using VOCore.Services;


namespace SolnoLor.Business.DAO.MTGInfo
{
    class MTGInfoMotionInfoNodeDAO
    {
        public List<MTGInfoMotionInfoNodeEntity> GetInfoMotionInfoNodeList(string meetingId)
        {
            // The mutex group and type name come from LEFT JOINs. A motion outside any group gets
            // a NULL group_id, and one with no common_code entry under classify_code 2 gets a NULL
            // motion_type_name. A motion listed in several mutex rows appears once per row. Rows
            // follow bill_no_sort, not motion_no.
            string sql = @" 
                                SELECT t.motion_id, 
                                       t.meeting_id, 
                                       t.father_motion_id, 
                                       t.motion_no, 
                                       t.motion_name,
                                       t.motion_type, 
                                       t.need_vote, 
                                       t.mutex_motion, 
                                       t.select_person_num, 
                                       t2.group_id,
                                       type_code.project_name AS motion_type_name
                                FROM motion_info_table t
                                LEFT JOIN mutex_motion_table t2
                                     ON t.meeting_id = t2.meeting_id
                                     AND t.motion_id = t2.motion_id
                                LEFT JOIN common_code type_code
                                     ON type_code.project_code = t.motion_type
                                    AND type_code.classify_code = 2
                                WHERE t.meeting_id = @meeting_id
                                ORDER BY t.bill_no_sort ";
            SQLiteParameter[] p ={
                                     new SQLiteParameter("@meeting_id", meetingId)
                                 };
            DataSet ds = DBService.Query(sql, p);
            if (Utility.JudgeDs(ds))
            {
                return new List<MTGInfoMotionInfoNodeEntity>();
            }
            return ModelHandler<MTGInfoMotionInfoNodeEntity>.FillModel(ds).ToList();
        }

        public List<string> GetMutexGroupMotionIdList(string groupId, string meetingId)
        {
            // Returns the ids of all motions that share group_id within the meeting, such as a
            // group_id taken from a GetInfoMotionInfoNodeList row. The parameters are bound by
            // name, so their order in the array does not matter.
            string sql = @" 
                                select  mmt.motion_id
                                        from mutex_motion_table mmt
                                        where mmt.group_id = @groupId
                                        and mmt.meeting_id = @meetingId   ";
            SQLiteParameter[] p ={
                                     new SQLiteParameter("@meetingId", meetingId),
                                     new SQLiteParameter("@groupId", groupId)
                                 };
            DataSet ds = DBService.Query(sql, p);
            if (Utility.JudgeDs(ds))
            {
                return new List<string>();
            }

            List<string> list = new List<string>();
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                // Column 0 is motion_id, added as its string form.
                list.Add(item[0].ToString());
            }

            return list;
        }
    }
}
