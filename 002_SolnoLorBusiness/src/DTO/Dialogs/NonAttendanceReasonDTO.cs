using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Reason a director, supervisor or officer gave for not attending one meeting.
    /// </summary>
    public class NonAttendanceReasonDTO : BindableBase
    {

        /// <summary>
        /// 会议Id
        /// </summary>
        public string meeting_id { get; set; }


        /// <summary>
        /// 董监高Id
        /// </summary>
        public string directors_id { get; set; }

        /// <summary>
        /// 未出席原因
        /// </summary>
        public string non_attendance { get; set; }
    }
}
