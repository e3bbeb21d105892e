/*
 * Groups the attendance upload: a meeting ID and stock code with lists of person attendance
 * records and client lawyer records.
 */
using System.Collections.Generic;

namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// 上传股东大会会议出席相关数据用类
    /// </summary>
    public class MTGProgressUploadAttendMeetingDTO
    {

        /// <summary>
        /// Both lists start null, so a caller must assign them before adding items.
        /// </summary>
        public List<PersonList> personList { set; get; }

        public List<LawyerList> lawyerList { set; get; }

        public string meetingId { set; get; }     // 会议ID

        public string companyCode { set; get; }     //股票代码
    }

    public class PersonList
    { 
        public string personId { set; get; }            //人员ID

        /// <summary>
        /// The codes are strings, not numbers.
        /// </summary>
        public string attendWay { set; get; }      //出席方式：0：未签到  1：现场出席 2：代理出席  3：不出席   4：缺席

        public string absenceReason { set; get; }  //缺席原因:  1: 因故无法亲自出席  2:  网络投票截止时未投
    }

    public class LawyerList
    {
        public string lawyerId { set; get; }            // 客户律师ID

        public string personName { set; get; }      // 姓名

        public string companyName { set; get; }  // 公司名称
    }
}
