/*
 * Extends the meeting entity with a lock flag, lock status text and a conven_dt string for the
 * home list.
 */
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.DTO.Home
{
    /// <summary>
    /// 股东大会执行的首页的DTO
    /// </summary>
    public class MeetingInfoDTO : meetingInfoEntity
    {
        public bool lockFlag { get; set; }
        public string lockStatus { get; set; }
        public string conven_dt { get; set; }
    }
}
