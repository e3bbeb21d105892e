namespace SolnoLor.Business.DTO.MTGProgress
{
    // 股东大会进度管理——股东大会数据上传时，用于的数据实体
    public class MTGProgressUploadMeetingDTO
    {
        /// <summary>
        /// 	会议id
        /// </summary>
        public string meetingId { get; set; }
        /// <summary>
        ///   A股股东总数
        /// </summary>
        public string aHolderNum { get; set; }
        /// <summary>
        ///  B股股东总数
        /// </summary>
        public string bHolderNum { get; set; }
        /// <summary>
        /// 中小股东总数
        /// </summary>
        public string minHolderNum { get; set; }
        /// <summary>
        /// A股现场出席人数
        /// </summary>
        public string aLiveAttendance { get; set; }

        /// <summary>
        /// A股网络出席人数
        /// </summary>
        public string aNetAttendance { get; set; }

        /// <summary>
        /// B股现场出席人数
        /// </summary>
        public string bLiveAttendance { get; set; }

        /// <summary>
        /// B股网络出席人数
        /// </summary>
        public string bNetAttendance { get; set; }

        /// <summary>
        /// A股B股现场中小股东出席人数
        /// </summary>
        public string minLiveAttendance { get; set; }

        /// <summary>
        /// A股B股网络中小股东出席人数
        /// </summary>
        public string minNetAttendance { get; set; }

        /// <summary>
        /// A股现场出席股东人数
        /// </summary>
        public string aLiveHolderNum { get; set; }

        /// <summary>
        /// A股网络出席股东人数
        /// </summary>
        public string aNetHolderNum { get; set; }

        /// <summary>
        /// B股现场出席股东人数
        /// </summary>
        public string bLiveHolderNum { get; set; }

        /// <summary>
        /// B股网络出席股东人数
        /// </summary>
        public string bNetHolderNum { get; set; }

        /// <summary>
        /// A股B股中小股东现场出席股东人数
        /// </summary>
        public string minLiveHolderNum { get; set; }

        /// <summary>
        /// A股B股中小股东网络出席股东人数
        /// </summary>
        public string minNetHolderNum { get; set; }

        /// <summary>
        /// A股现场出席占比
        /// </summary>
        public string aLiveHolderRates { get; set; }

        /// <summary>
        /// A股网络出席占比
        /// </summary>
        public string aNetHolderRates { get; set; }

        /// <summary>
        /// B股现场出席占比
        /// </summary>
        public string bLiveHolderRates { get; set; }

        /// <summary>
        /// B股网络出席占比
        /// </summary>
        public string bNetHolderRates { get; set; }

        /// <summary>
        /// A股B股中小股东现场出席占比
        /// </summary>
        public string minLiveHolderRates { get; set; }

        /// <summary>
        /// A股B股中小股东网络出席占比
        /// </summary>
        public string minNetHolderRates { get; set; }
    }
}
