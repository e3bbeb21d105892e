/*
 * Deletes one attending holder's data for a meeting through a single static call that passes the
 * holder's name, certificateID, abDistinguish and meeting ID to DelAttendHolderDAO. No instance
 * state is involved.
 */
using log4net;
using SolnoLor.Business;
using SolnoLor.Business.DAO;
using SolnoLor.Business.DAO.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Common;

namespace SolnoLor.Business.Common.Services
{
    public class DelAttendEntityService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        public DelAttendEntityService() { }
        public static void DelAttendEntityHolder(string holderName, string meetingID, string certificateID, string abDistinguish)
        {
            DelAttendHolderDAO dao = new DelAttendHolderDAO();
            // The DAO takes meetingID last, after certificateID and abDistinguish, which is not
            // this method's parameter order. Keep the mapping when changing either signature.
            dao.delAttendLiveHolderInfoAndNetDatas(holderName, certificateID, abDistinguish, meetingID);
        }
    }
}
