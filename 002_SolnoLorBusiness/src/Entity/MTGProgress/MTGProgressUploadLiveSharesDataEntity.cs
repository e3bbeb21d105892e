/*
 * Holds four long counters, LiveHolder plus agree, oppose and waiver holders, each zero until set.
 */
namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 有效票以及主持人上传数据Model
    /// </summary>
    public class MTGProgressUploadLiveSharesDataEntity
    {
        public long LiveHolder { get; set; }

        public long AgreeHolder { get; set; }

        public long OpposeHolder { get; set; }

        public long WaiverHolder { get; set; }
    }
}
