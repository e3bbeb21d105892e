/*
 * Adds a lock status to the meeting entity, and a comparer that treats two DTOs as one meeting
 * when their meeting_id strings match.
 */
using System;
using System.Collections.Generic;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.DTO.Home
{
    public class MeetingInfoNetDTOComparer : IEqualityComparer<MeetingInfoNetDTO>
    {
        #region IEqualityComparer<Entity> 成员

        public bool Equals(MeetingInfoNetDTO x, MeetingInfoNetDTO y)
        {
            // The same reference, including both null, counts as equal; when both are non-null,
            // x.meeting_id must be non-null because Equals is called on it.
            if (Object.ReferenceEquals(x, y)) return true;
            if (x != null && y != null && x.meeting_id.Equals(y.meeting_id)) return true;
            return false;
        }

        public int GetHashCode(MeetingInfoNetDTO obj)
        {
            // A null meeting_id hashes to 0; equal ids hash alike, matching Equals.
            if (obj.meeting_id != null)
            {
                return obj.meeting_id.GetHashCode();
            }
            return 0;

        }
        #endregion
    }


    /// <summary>
    /// 股东大会执行的首页的DTO
    /// </summary>
    public class MeetingInfoNetDTO : meetingInfoEntity
    {
        /// <summary>
        ///锁状态 
        /// </summary>
        public string lockStatus { get; set; }
    }
}
