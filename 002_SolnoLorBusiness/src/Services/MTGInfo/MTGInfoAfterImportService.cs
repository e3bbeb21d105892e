/*
 * Loads the imported shareholder rows for Context.currentMeetingID through MTGInfoAfterImportDAO
 * and prepares them for the grid, either all rows or only those matching a search text. Both
 * methods number the rows from 1 and label the a_b_distinguish code: 0 gives A股 and any other
 * value gives B股. They return the rows, a count message and, for the full load, a view flag
 * through ref parameters.
 */
using System;
using System.Linq;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.DTO.MTGInfo;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.MTGInfo
{
    class MTGInfoAfterImportService
    {
        /// <summary>
        /// 实例化股东导入信息后台处理类
        /// </summary>
        MTGInfoAfterImportDAO dao = new MTGInfoAfterImportDAO();
                                

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="text"></param>
        public void getSearchData(string text, ref string HolderCount, ref ObservableCollection<MTGInfoAfterImportDTO> Contacts)
        {
            // A null or empty search text leaves both ref arguments exactly as the caller passed
            // them.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            int cnt = 0;
            // The DAO result replaces the caller's collection. A null result becomes an empty
            // collection, so the message below reports 0.
            Contacts=dao.getSearchInfo(Context.currentMeetingID, text);
            if (Contacts==null)
            {
                Contacts = new ObservableCollection<MTGInfoAfterImportDTO>();
            }
            else
            {
                for (int i = 0; i < Contacts.Count; i++)
                {
                    Contacts.ElementAt(i).row_no = i + 1;
                    if (Contacts.ElementAt(i).a_b_distinguish == 0)
                    {
                        Contacts.ElementAt(i).a_b_distinguishName = "A股";
                    }
                    else
                    {
                        Contacts.ElementAt(i).a_b_distinguishName = "B股";
                    }
                }

            }

            if (Contacts == null)
            {
                cnt = 0;
            }
            else
            {
                cnt = Contacts.Count();
            }
            // The count here is the number of matched rows, with no thousands separator. For
            // example, 12 rows give 共12条股东数据.
            HolderCount = "共" + cnt + "条股东数据";
            
        }

        /// <summary>
        /// 设置导入股东信息后台处理
        /// </summary>
        public void setImportInfoData(ref string HolderCount, ref ObservableCollection<MTGInfoAfterImportDTO> ContactsData, ref bool ViewEnabled)
        {
            int cntSH=0; 
            //取得导入股东信息一览表格数据
            ContactsData = dao.getAfterImportInfo(Context.currentMeetingID);

            // The view flag depends on this DAO check alone and is set even when no rows come
            // back.
            if (dao.selectCreditDetailTable())
            {
                ViewEnabled = true;
            }
            else
            {
                ViewEnabled = false;
            }
            if ( ContactsData == null)
            {
                cntSH = 0;
            }
            else
            {
                //取得导入股东的总数
                cntSH = dao.getAfterImportInfoCount(Context.currentMeetingID).Count();

                //取得A/B股信息
                for (int i = 0; i < ContactsData.Count; i++)
                {
                    //行号
                    ContactsData.ElementAt(i).row_no = i + 1;
                    if (ContactsData.ElementAt(i).a_b_distinguish == 0)
                    {
                        ContactsData.ElementAt(i).a_b_distinguishName = "A股";
                    }
                    else
                    {
                        ContactsData.ElementAt(i).a_b_distinguishName = "B股";
                    }
                }
            }
            // The total comes from a separate count query, not from ContactsData.Count, so it need
            // not match the rows in the list. #,##0 groups thousands: 12345 gives 共12,345条…, and a
            // null row list gives 共0条….
            HolderCount = "共" + cntSH.ToString("#,##0") + "条股东数据，默认显示前100条" ;
        }

    }
}
