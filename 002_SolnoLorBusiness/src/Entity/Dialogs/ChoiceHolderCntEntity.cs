/*
 * Flat, settable holder row carrying meeting, motion, holding, attendance, vote and director
 * members with no logic of its own, so every value is whatever the code filling it assigns.
 */
namespace SolnoLor.Business.Entity.Dialogs
{
    public class ChoiceHolderCntEntity
    {
        public string meeting_id { get; set; }
        public string motion_id { get; set; }
        /// <summary>
        /// Kept as a string while the other counts here are decimal, so arithmetic on it needs
        /// parsing first.
        /// </summary>
        public string choice_cnt { get; set; }
        public string holder_name { get; set; }
        public string certificate_id { get; set; }

        /// <summary>
        /// Display用名称
        /// </summary>
        public long A_B_distinguish { get; set; }
        /// <summary>
        /// A_B类型Id
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        public decimal if_collection_account { get; set; }
        public string min_security_account { get; set; }
        public decimal holding_cnt { get; set; }
        /// <summary>
        /// A double beside decimal counts, so mixing the two needs an explicit conversion.
        /// </summary>
        public double holding_cnt_ratio { get; set; }
        public decimal attend_cnt { get; set; }
        public decimal sign { get; set; }
        public decimal pre_registration { get; set; }
        public decimal attend_type { get; set; }
        /// <summary>
        /// 投票id
        /// </summary>
        public string vote_id { get; set; }
        public string current_address { get; set; }
        public string telephone { get; set; }
        public string postal_code { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
        public long selectflg { get; set; }
        public string directorsflg { get; set; }
        public string directors_name { get; set; }
        public long number_id { get; set; }

    }
}
