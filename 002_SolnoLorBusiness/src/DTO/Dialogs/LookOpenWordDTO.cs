using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Figures read by the opening-speech dialog. Most setters are internal, so only this assembly
    /// fills them. attentCnt and holderNumber can be set from outside it.
    /// </summary>
    public class LookOpenWordDTO : BindableBase
    {
        /// <summary>
        /// 会议Id
        /// </summary>
        public string meetingId { get; internal set; }


        /// <summary>
        /// 出席会议的股份比例
        /// </summary>
        public string attendratio { get; internal set; }


        /// <summary>
        /// 出席会议的股份总数
        /// </summary>
        public string attentCnt { get; set; }


        /// <summary>
        /// 出席会议股东总数
        /// </summary>
        public string attentCntShort { get; internal set; }


        /// <summary>
        /// 公司的股东人数
        /// </summary>
        public long holderNumber { get; set; }


        /// <summary>
        /// 会议名称
        /// </summary>
        public string meetingName { get; internal set; }


        /// <summary>
        /// 会议时间
        /// </summary>
        public string Time { get; internal set; }


        /// <summary>
        /// 公司的股份总数
        /// </summary>
        public string totalCnt { get; internal set; }


        /// <summary>
        /// 截至股权登记日股东总数
        /// </summary>
        public string totalCntShort { get; internal set; }
    }
}
