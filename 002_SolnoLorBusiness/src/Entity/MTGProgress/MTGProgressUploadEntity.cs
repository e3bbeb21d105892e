namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// Attendance figures for upload, split into A shares, B shares and minority holders. A and B
    /// online figures are decimal while on-site figures are long, so sums across the two must
    /// convert one side first.
    /// </summary>
    public class MTGProgressUploadEntity
    {


        /// <summary>
        /// A--应到股东人数
        /// </summary>
        public decimal aHolderNum { get; set; }
        /// <summary>
        /// B--应到股东人数
        /// </summary>
        public decimal bHolderNum { get; set; }
        /// <summary>
        /// 中小投--应到股东人数
        /// </summary>
        public long minHolderNum { get; set; }
        /// <summary>
        /// A--现场出席股份数
        /// </summary>
        public long aLiveAttendance { get; set; }
        /// <summary>
        /// A--网投出席股份数
        /// </summary>
        public decimal aNetAttendance { get; set; }
        /// <summary>
        /// B--现场出席股份数
        /// </summary>
        public long bLiveAttendance { get; set; }
        /// <summary>
        /// B--网投出席股份数
        /// </summary>
        public decimal bNetAttendance { get; set; }
        /// <summary>
        /// 中小投--现场出席股份数
        /// </summary>
        public long minLiveAttendance { get; set; }
        /// <summary>
        /// 中小投--网投出席股份数
        /// </summary>
        public decimal minNetAttendance { get; set; }
        /// <summary>
        /// A--现场投票股东数
        /// </summary>
        public long aLiveHolderNum { get; set; }
        /// <summary>
        /// A--网投投票股东数
        /// </summary>
        public decimal aNetHolderNum { get; set; }
        /// <summary>
        /// B--现场投票股东数
        /// </summary>
        public long bLiveHolderNum { get; set; }
        /// <summary>
        /// B--网投投票股东数
        /// </summary>
        public decimal bNetHolderNum { get; set; }
        /// <summary>
        /// 中小投--现场投票股东数
        /// </summary>
        public long minLiveHolderNum { get; set; }

        /// <summary>
        /// 中小投--网投投票股东数
        /// </summary>
        public decimal minNetHolderNum { get; set; }

        /// <summary>
        /// A--现场比重
        /// </summary>
        public double aLiveHolderRates { get; set; }
        /// <summary>
        /// A--网投比重
        /// </summary>
        public double aNetHolderRates { get; set; }
        /// <summary>
        /// B--现场比重
        /// </summary>
        public double bLiveHolderRates { get; set; }
        /// <summary>
        /// B--网投比重
        /// </summary>
        public double bNetHolderRates { get; set; }
        /// <summary>
        /// 中小投--现场比重
        /// </summary>
        public double minLiveHolderRates { get; set; }

        /// <summary>
        /// 中小投--网投比重
        /// </summary>
        public double minNetHolderRates { get; set; }

    }
}
