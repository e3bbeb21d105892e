/*
 * Settable per-meeting totals record with two mirrored member sets, a_ and b_, each holding a
 * string date plus decimal total, holding and account counts; nothing here checks that the
 * natural-person and organization counts add up to the totals.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class holdingTotalInfoEntity
    {
        public string meeting_id { get; set; }

        public string a_authorized_date { get; set; }
        /// <summary>
        /// Decimal here; MTGProgressVoteInputEntity holds a_total_cnt as a long, so copying there
        /// needs a cast, e.g. 1000.5m becomes 1000.
        /// </summary>
        public decimal a_total_cnt { get; set; }
        public decimal a_natural_personal_holding_cnt { get; set; }
        public decimal a_organization_holding_cnt { get; set; }

        public decimal a_account_cnt { get; set; }

        public decimal a_natural_personal_account_cnt { get; set; }

        public decimal a_organization_account_cnt { get; set; }

        public string b_authorized_date { get; set; }

        public decimal b_total_cnt { get; set; }

        public decimal b_natural_personal_holding_cnt { get; set; }

        public decimal b_organization_holding_cnt { get; set; }

        public decimal b_account_cnt { get; set; }

        public decimal b_natural_personal_account_cnt { get; set; }

        public decimal b_organization_account_cnt { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
