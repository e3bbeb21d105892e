namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// 上传议案信息用类
    /// </summary>
    public class MTGProgressUploadBillDataDTO
    {
        /// <summary>
        /// 	议案id
        /// </summary>
        public string billId { get; set; }
        /// <summary>
        ///  A股现场应回避表决人数
        /// </summary>
        public string aAvoidHolderNum { get; set; }
        /// <summary>
        ///   B股现场应回避表决人数
        /// </summary>
        public string bAvoidHolderNum { get; set; }
        /// <summary>
        /// A股现场回避表决人员人数
        /// </summary>
        public string aAvoidPersonNum { get; set; }
        /// <summary>
        /// B股现场回避表决人员人数
        /// </summary>
        public string bAvoidPersonNum { get; set; }
        /// <summary>
        ///  A股现场回避表决-比例
        /// </summary>
        public string aAvoidRates { get; set; }
        /// <summary>
        ///  B股现场回避表决-比例
        /// </summary>
        public string bAvoidRates { get; set; }

        /// <summary>
        ///  A股现场有效表决人数
        /// </summary>
        public string aLiveMayVoteHolderNum { get; set; }
        /// <summary>
        ///  A股网络有效表决人数
        /// </summary>
        public string aNetMayVoteHolderNum { get; set; }
        /// <summary>
        ///  B股现场有效表决人数
        /// </summary>
        public string bLiveMayVoteHolderNum { get; set; }
        /// <summary>
        ///  B股网络有效表决人数
        /// </summary>
        public string bNetMayVoteHolderNum { get; set; }
        /// <summary>
        ///  A股、B股现场中小股东有效表决人数
        /// </summary>
        public string minLiveMayVoteHolderNum { get; set; }
        /// <summary>
        ///  A股、B股网络中小股东有效表决人数
        /// </summary>
        public string minNetMayVoteHolderNum { get; set; }

        /// <summary>
        /// A股现场赞成人数
        /// </summary>
        public string aLiveAgreeHolderNum { get; set; }
        /// <summary>
        /// A股网络赞成人数
        /// </summary>
        public string aNetAgreeHolderNum { get; set; }
        /// <summary>
        ///  B股现场赞成人数
        /// </summary>
        public string bLiveAgreeHolderNum { get; set; }
        /// <summary>
        ///  B股网络赞成人数
        /// </summary>
        public string bNetAgreeHolderNum { get; set; }
        /// <summary>
        ///  A股B股现场赞成人数
        /// </summary>
        public string minLiveAgreeHolderNum { get; set; }
        /// <summary>
        ///  A股B股网络赞成人数
        /// </summary>
        public string minNetAgreeHolderNum { get; set; }

        /// <summary>
        /// A股现场赞成-比例
        /// </summary>
        public string aLiveAgreeRates { get; set; }
        /// <summary>
        /// A股网络赞成-比例
        /// </summary>
        public string aNetAgreeRates { get; set; }
        /// <summary>
        ///  B股现场赞成-比例
        /// </summary>
        public string bLiveAgreeRates { get; set; }
        /// <summary>
        ///  B股网络赞成-比例
        /// </summary>
        public string bNetAgreeRates { get; set; }
        /// <summary>
        ///  A股B股现场赞成-比例
        /// </summary>
        public string minLiveAgreeRates { get; set; }
        /// <summary>
        ///  A股B股网络赞成-比例
        /// </summary>
        public string minNetAgreeRates { get; set; }

        /// <summary>
        /// A股现场反对人数
        /// </summary>
        public string aLiveOpposeHolderNum { get; set; }
        /// <summary>
        /// A股网络反对人数
        /// </summary>
        public string aNetOpposeHolderNum { get; set; }
        /// <summary>
        ///  B股现场反对人数
        /// </summary>
        public string bLiveOpposeHolderNum { get; set; }
        /// <summary>
        ///  B股网络反对人数
        /// </summary>
        public string bNetOpposeHolderNum { get; set; }
        /// <summary>
        ///  A股B股现场反对人数
        /// </summary>
        public string minLiveOpposeHolderNum { get; set; }
        /// <summary>
        ///  A股B股网络反对人数
        /// </summary>
        public string minNetOpposeHolderNum { get; set; }


        /// <summary>
        /// A股现场反对-比例
        /// </summary>
        public string aLiveOpposeRates { get; set; }
        /// <summary>
        /// A股网络反对-比例
        /// </summary>
        public string aNetOpposeRates { get; set; }
        /// <summary>
        ///  B股现场反对-比例
        /// </summary>
        public string bLiveOpposeRates { get; set; }
        /// <summary>
        ///  B股网络反对-比例
        /// </summary>
        public string bNetOpposeRates { get; set; }
        /// <summary>
        ///  A股B股现场反对-比例
        /// </summary>
        public string minLiveOpposeRates { get; set; }
        /// <summary>
        ///  A股B股网络反对-比例
        /// </summary>
        public string minNetOpposeRates { get; set; }

        /// <summary>
        /// A股现场弃权人数
        /// </summary>
        public string aLiveAbstainHolderNum { get; set; }
        /// <summary>
        /// A股网络弃权人数
        /// </summary>
        public string aNetAbstainHolderNum { get; set; }
        /// <summary>
        ///  B股现场弃权人数
        /// </summary>
        public string bLiveAbstainHolderNum { get; set; }
        /// <summary>
        ///  B股网络弃权人数
        /// </summary>
        public string bNetAbstainHolderNum { get; set; }
        /// <summary>
        ///  A股B股现场弃权人数
        /// </summary>
        public string minLiveAbstainHolderNum { get; set; }
        /// <summary>
        ///  A股B股网络弃权人数
        /// </summary>
        public string minNetAbstainHolderNum { get; set; }


        /// <summary>
        /// A股现场弃权-比例
        /// </summary>
        public string aLiveAbstainRates { get; set; }
        /// <summary>
        /// A股网络弃权-比例
        /// </summary>
        public string aNetAbstainRates { get; set; }
        /// <summary>
        ///  B股现场弃权-比例
        /// </summary>
        public string bLiveAbstainRates { get; set; }
        /// <summary>
        ///  B股网络弃权-比例
        /// </summary>
        public string bNetAbstainRates { get; set; }
        /// <summary>
        ///  A股B股现场弃权-比例
        /// </summary>
        public string minLiveAbstainRates { get; set; }
        /// <summary>
        ///  A股B股网络弃权-比例
        /// </summary>
        public string minNetAbstainRates { get; set; }

        /// <summary>
        /// 应表决人数
        /// </summary>
        public string mayVoteHolderNum { get; set; }

        /// <summary>
        /// 赞成总种类人数
        /// </summary>
        public string agreeHolderNum { get; set; }
        /// <summary>
        /// 反对总种类人数
        /// </summary>
        public string opposeHolderNum { get; set; }
        /// <summary>
        /// 弃权总种类人数
        /// </summary>
        public string abstainHolderNum { get; set; }

        /// <summary>
        /// 赞成-比例
        /// </summary>
        public string agreeRates { get; set; }
        /// <summary>
        /// 反对- 比例
        /// </summary>
        public string opposeRates { get; set; }
        /// <summary>
        /// 弃权-比例
        /// </summary>
        public string abstainRates { get; set; }
    }
}
