namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Identifies one avoid voter for one motion of one meeting.
    /// </summary>
    public class AvoidVoterDTO
    {

        /// <summary>
        /// 股东名称
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 股东证件id
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// 会议id
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// a,b 股区分：0：A股，1：B股，2：不在A股和B股选项中选择
        /// </summary>
        public decimal a_b_distinguish { get; set; }

        /// <summary>
        /// 议案id
        /// </summary>
        public string motion_id { get; set; }

        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
    }
}
