/*
 * Reports whether the meeting identified by meetingId has at least one holder counted by
 * MTGInfoContainerDAO.getImplicationHolderCount.
 */
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.MTGInfo
{
    class MTGInfoContainerService
    {
        /// <summary>
        /// 判断是否有涵养证券账户或沪市参与人账户
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public bool hasImplicationHolder(string meetingId)
        {
            bool holderFlag = false;
            MTGInfoContainerDAO dao = new MTGInfoContainerDAO();
            // Any count above zero gives true; zero or a negative count gives false.
            if (dao.getImplicationHolderCount(meetingId) > 0)
            {
                holderFlag = true;
            }
            return holderFlag;
        }
    }
}
