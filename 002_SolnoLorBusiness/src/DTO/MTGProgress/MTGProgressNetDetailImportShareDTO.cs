using System.Collections.Generic;
using SolnoLor.Business.DTO.Dialogs;

namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// 业务类型
    /// </summary>
    public class MTGProgressNetDetailImportShareDTO
    {
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 身份证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// A/B股标识
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public decimal voter_identification { get; set; }
        /// <summary>
        /// 网投份额
        /// </summary>
        public decimal attend_cnt { get; set; }
        /// <summary>
        /// 网投明细实体
        /// </summary>
        public List<NetDetailImportDTO> ndiList { get; set; }
    }
}
