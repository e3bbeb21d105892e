/*
 * Settable motion record for a meeting, plus an equality comparer over it. The comparer looks only
 * at meeting_id, so all motions of one meeting compare equal: Distinct with it over motions M1 and
 * M2 of meeting "X" keeps just M1, the first. System.Collections.Generic supplies
 * IEqualityComparer<T>.
 */
using System;
using System.Collections.Generic;

namespace SolnoLor.Business.Entity.SingleTable
{
    using System.Collections;

    /// <summary>
    /// 议案信息表
    /// </summary>
    public class motionInfoEntity
    {
        public string motion_id { get; set; }

        public string meeting_id { get; set; }

        /// <summary>
        /// 母议案id
        /// </summary>
        public string father_motion_id { get; set; }

        /// <summary>
        /// A decimal sort key, so ordering by it is numeric and 2 comes before 10, unlike an
        /// ordinal sort of the string motion_no.
        /// </summary>
        public decimal bill_no_sort { get; set; }

        public string motion_no { get; set; }

        public string motion_name { get; set; }

        /// <summary>
        /// 议案种类“0：子议案，1：母议案”
        /// </summary>
        public decimal motion_type { get; set; }

        /// <summary>
        /// 是否需要进行议案投票
        ///    1:非累积，2:累积，0:否
        /// </summary>
        public decimal need_vote { get; set; }

        /// <summary>
        /// 互斥议案标志位（公告是否有互斥议案）
        /// </summary>
        public decimal mutex_motion { get; set; }
        /// <summary>
        /// 需选人数（议案表中“议案人数”列）
        /// </summary>
        public decimal select_person_num { get; set; }

        /// <summary>
        /// 议案选举类型
        /// 0:非选举；1：累积选举；2：非累积选举
        /// </summary>
        public decimal election_type { get; set; }

        /// <summary>
        /// 中小投资者议案最小持有（独立）股份数
        /// </summary>
        public decimal min_holder_independent_cnt { get; set; }
        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }

    public class motionInfoEntityComparer : IEqualityComparer<motionInfoEntity>
    {
        public bool Equals(motionInfoEntity x, motionInfoEntity y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // Compares with string.Equals, which is ordinal and case-sensitive, so "m1" and "M1"
            // count as different meetings.
            return x != null && y != null && x.meeting_id.Equals(y.meeting_id);
        }

        public int GetHashCode(motionInfoEntity obj)
        {
            // Hashes the same single member that Equals compares, so items that are equal always
            // produce equal hashes.
            return obj.meeting_id != null ? obj.meeting_id.GetHashCode() : 0;
        }
    }
}
