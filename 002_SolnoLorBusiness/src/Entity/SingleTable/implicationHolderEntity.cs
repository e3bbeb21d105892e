/*
 * Settable holder record for a meeting with holdings, attendance codes, a vote id and contact
 * fields, and no logic of its own. The code members sign, pre_registration and attend_type are
 * decimals that start at 0, which under the codes documented below reads as 未到会, 未预登记 and 出席人
 * until assigned.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class implicationHolderEntity
    {
        public string meeting_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }


        public decimal a_b_distinguish { get; set; }


        public decimal if_collection_account { get; set; }


        /// <summary>
        /// 最小持有人证券账户
        /// </summary>
        public string min_security_account { get; set; }

        /// <summary>
        /// A decimal count beside a double ratio; nothing here derives one from the other, so each
        /// must be set separately.
        /// </summary>
        public decimal holding_cnt { get; set; }

        public double holding_cnt_ratio { get; set; }

        public decimal attend_cnt { get; set; }


        /// <summary>
        /// 到会标志位   
        /// 0: 未到会,
        /// 2: 代理投票,
        /// 1: 到会
        /// </summary>
        public decimal sign { get; set; }


        /// <summary>
        /// 预登记标志位   
        /// 0: 未预登记,
        /// x: 已预登记
        /// </summary>
        public decimal pre_registration { get; set; }


       
        /// <summary>
        /// 0:出席人
        /// 1: 列席人
        /// 2: 其他
        /// </summary>
        /// <remarks>
        /// 0:presentation
        /// 1: invited
        /// 2: other
        /// </remarks>
        public decimal attend_type { get; set; }

     
        /// <summary>
        /// 投票id
        /// </summary>
        public string vote_id { get; set; }

        /// <summary>
        /// The contact members are free strings with no format check.
        /// </summary>
        public string current_address { get; set; }

        public string telephone { get; set; }


        public string postal_code { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
