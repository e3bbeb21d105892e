/*
 * Holds one imported holder row: identity, A/B distinguish code with its display name, account,
 * holding count and row number.
 */
namespace SolnoLor.Business.DTO.MTGInfo
{
    /// <summary>
    /// 股东大会信息导入后一览数据实体DTO
    /// </summary>
    public class MTGInfoAfterImportDTO
    {
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public decimal a_b_distinguish { get; set; }
        public string min_security_account { get; set; }
        public decimal holding_cnt { get; set; }
        public int row_no { get; set; }
        public string a_b_distinguishName { get; set; }
    }
}
