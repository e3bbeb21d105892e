/*
 * Pairs one motion number with the list of imported network vote rows for that motion. Neither
 * property raises change notification.
 */
using System.Collections.Generic;
using SolnoLor.Business.Entity.MTGProgress;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class NetDetailImportDTO
    {
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }

        /// <summary>
        /// 投票数据
        /// </summary>
        public List<MTGProgressNetDetailImportDTO> mniList { get; set; }
    }
}
