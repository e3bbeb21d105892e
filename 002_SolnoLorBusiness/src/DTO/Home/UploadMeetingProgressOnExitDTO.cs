/*
 * Pairs a meeting ID with its local status string.
 */
namespace SolnoLor.Business.DTO.Home
{
    public class UploadMeetingProgressOnExitDTO
    {
        //会议ID
        public string meetingId { set; get; }
        //本地的状态
        public string localStatus { set; get; }
    }
}
