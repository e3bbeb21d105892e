/*
 * Fetches the credit shareholder roster for Context.currentMeetingID, either in full or filtered
 * by search text, through LookCreditRosterDAO. Both methods number the rows from 1 and hand back
 * display strings through ref parameters.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;

namespace SolnoLor.Business.Services.Dialogs
{
    internal class LookCreditRosterService
    {
        /// <summary>
        /// 导入完成数据呈现
        /// </summary>
        public void setImportInfoData(ref ObservableCollection<LookCreditRosterDTO> CreditContacts, ref string CreditCount, ref string RecordDate)
        {
            // 获取信用股东名册列表
            CreditContacts = dao.getAfterImportCreditInfo(Context.currentMeetingID);
            // If the DAO returns null, CreditCount and RecordDate keep their previous values.
            if (CreditContacts == null)
            {
                return;
            }

            // 设置行号
            for (int i = 0; i < CreditContacts.Count; i++)
            {
                // RecordDate is overwritten on each pass, so it ends as the last row's
                // record_date.
                RecordDate = CreditContacts.ElementAt(i).record_date;
                CreditContacts.ElementAt(i).row_no = i + 1;
            }
            CreditCount = "共" + CreditContacts.Count.ToString() + "条股东数据";
            RecordDate = "信用股东名册时间：" + RecordDate;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public void getSearchData(string text, ref string CreditCount, ref ObservableCollection<LookCreditRosterDTO> CreditContacts)
        {
            int count = 0;
            if (string.IsNullOrEmpty(text))
            {
                // Empty search text leaves the current list and count unchanged.
                return;
            }
            CreditContacts = dao.getSearchInfo(Context.currentMeetingID, text);
            if (CreditContacts == null)
            {
                // A null result becomes an empty list, so the count shows 0 rows.
                CreditContacts = new ObservableCollection<LookCreditRosterDTO>();
            }
            else
            {
                // 设置行号
                for (int i = 0; i < CreditContacts.Count; i++)
                {
                    CreditContacts.ElementAt(i).row_no = i + 1;
                }
            }
            if (CreditContacts == null)
            {
                count = 0;
            }
            else
            {
                count = CreditContacts.Count();
            }
            CreditCount = "共" + count + "条股东数据";
        }


        /// <summary> 信用股东名册数据访问类 </summary>
        private LookCreditRosterDAO dao = new LookCreditRosterDAO();

    }
}
