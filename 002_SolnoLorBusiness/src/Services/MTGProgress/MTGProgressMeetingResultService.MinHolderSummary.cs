/*
 * Builds the table that sums up minority holders or their proxies who voted, with a head count, a
 * share count and a share ratio for each row. Rows are split into on-site, online and combined
 * voting, and by share class. The table method reads the share-class setting from Context, then
 * fills each row from three calls. It gets the head count from getMinHolderOrMandataryPersonCnt,
 * the share count from getMinHolderOrMandataryHoldingCnt, and a ratio from
 * getHolderOrMandataryHoldingRatio, which is given that share count. The holding-count method
 * reads the current meeting ID from Context and sends each request to one of two DAO queries,
 * chosen by table section. Context must hold both the share-class code and the meeting ID before
 * either method is called.
 */
using System.Windows;
using System.Data.SQLite;
using System.Data;
using System.Windows.Controls;

using log4net;

using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGProgress;
using System.Windows.Threading;

namespace SolnoLor.Business.Services.MTGProgress
{
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 取得“网络出席情况汇总（中小股东）”的DataTable
        /// </summary>
        /// <returns></returns>
        public DataTable getSummaryMinHolderNoContainCooperatorAndDirectorsDataTable()
        {
            m_Logger.Info("会议结果 取得中小股东投票情况(不包含一致行动人以及董监高) 开始");
            //-----------------------------------------------------------------------------
            // 取得中小股东投票情况(不包含一致行动人以及董监高)
            //-----------------------------------------------------------------------------
            DataTable tbSummaryMinHolderNoContainCooperatorAndDirectors = new DataTable();
            // Each column is added by name only, so all four hold text. The counts below are
            // stored already formatted, not as numbers, and anything reading the table gets
            // display strings.
            tbSummaryMinHolderNoContainCooperatorAndDirectors.Columns.Add("统计内容");
            tbSummaryMinHolderNoContainCooperatorAndDirectors.Columns.Add("参加表决的股东及股东授权代理人（人数）");
            tbSummaryMinHolderNoContainCooperatorAndDirectors.Columns.Add("所代表的股份数量总数（股数）");
            tbSummaryMinHolderNoContainCooperatorAndDirectors.Columns.Add("所代表的股份比例（占各自类别股本比例）");

            // These working variables are reused for every row. Each row block assigns all three
            // again before building its row, so nothing from one row carries into the next.
            DataRow dr;
            decimal iPersonCnt;//人数
            decimal iHoldingCnt;//股数
            string sSharesDividedIntoTypeRatio;//各自类别股本比例
            // Context.a_b_distinguish holds the share-class code as a string, so each branch
            // compares it with the enum's integer value turned into text. If the code matches none
            // of the three branches, no rows are added and the caller gets a table with its four
            // columns and zero rows.
            if (Context.a_b_distinguish == ((int)Constant.A_B_SHARES_TYPE.A_SHARES).ToString())
            {//A股
                //现场及网络投票（合计）  中小股东的总体情况
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                // The head count and the share count for a row are fetched with the same section,
                // share class and vote kind, so both figures describe the same set of holders.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                // The ratio is computed from the share count fetched just above, so this call must
                // come after it. It is given the same share class as the counts.
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_SHARES);
                // NewRow only creates a row with the table's columns. The row joins the table at
                // Rows.Add, and the order of those Add calls is the order the rows appear in.
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                // The combined row is fetched by its own VOTE_ALL query, not summed from the
                // on-site and online rows below. It equals their sum only if the underlying data
                // does.
                dr["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                // The "#,##0" format adds thousands separators and shows no decimals. For example,
                // 1234567 becomes "1,234,567". Zero still prints as "0" because the last
                // placeholder is a 0.
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //现场的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                // This on-site row goes through the same three steps as the combined row, with
                // VOTE_LIVE in place of VOTE_ALL.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //网络的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                // This online row uses VOTE_NET. After it, the A-share branch has added exactly
                // three rows: combined, on-site, online.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);
            }
            else if (Context.a_b_distinguish == ((int)Constant.A_B_SHARES_TYPE.B_SHARES).ToString())
            {//B股
                //现场及网络投票（合计）  中小股东的总体情况
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                // The B-share branch mirrors the A-share branch with B_SHARES passed everywhere.
                // It gives the same three rows with the same labels in the same order.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //现场的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //网络的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);
            }
            else if (Context.a_b_distinguish == ((int)Constant.A_B_SHARES_TYPE.A_B_SHARES).ToString())
            {//AB股
                //现场及网络投票（合计）  中小股东的总体情况
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors, 
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                // The combined-class branch adds five rows in this order: combined, on-site, the
                // B-share part of on-site, online, and the B-share part of online. The two "of
                // which" rows query B_SHARES alone.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //现场的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                // This "of which" row asks for B_SHARES with VOTE_LIVE rather than A_B_SHARES. Its
                // head count and share count are therefore a subset of the on-site row added just
                // before it.
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                // The ratio here is passed B_SHARES, not A_B_SHARES, so this row's percentage is
                // worked out for the B class and not for the combined class used in the row above.
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "其中：现场B股股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                //网络的中小股东
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                // The combined-class online row returns to A_B_SHARES after the on-site B-share
                // row. The B-share online part follows it, so each "of which" row sits under its
                // parent.
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.A_B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);

                // This matches the on-site "of which" row but uses VOTE_NET. It gives the B-share
                // part of the online row added just before it.
                iPersonCnt = getMinHolderOrMandataryPersonCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                iHoldingCnt = getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors,
                    Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                sSharesDividedIntoTypeRatio = getHolderOrMandataryHoldingRatio(iHoldingCnt, Constant.A_B_SHARES_TYPE.B_SHARES);
                dr = tbSummaryMinHolderNoContainCooperatorAndDirectors.NewRow();
                dr["统计内容"] = "其中：网络B股股东及股东授权代理人";
                dr["参加表决的股东及股东授权代理人（人数）"] = iPersonCnt.ToString("#,##0");
                dr["所代表的股份数量总数（股数）"] = iHoldingCnt.ToString("#,##0");
                dr["所代表的股份比例（占各自类别股本比例）"] = sSharesDividedIntoTypeRatio;
                tbSummaryMinHolderNoContainCooperatorAndDirectors.Rows.Add(dr);
            }

            m_Logger.Info("会议结果 取得网络出席情况汇总 结束");
            // The table is built fresh on every call and nothing is cached. Each call runs three
            // holding-count lookups for a single class, or five for the combined class, and as
            // many head-count and ratio calls.
            return tbSummaryMinHolderNoContainCooperatorAndDirectors;
        }

        /// <summary>
        /// 取得中小股东或者股东授权代理人的持股数
        /// </summary>
        /// <param name="excelPart"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryHoldingCnt(Constant.ExcelDataTablesOfSheetNo1 excelPart,
                                                         Constant.A_B_SHARES_TYPE abType,
                                                         Constant.VOTE_HOLDER_KBN voteKbn)
        {
            // Every call logs a start and an end entry. Building one summary table therefore
            // writes this pair three or five times.
            m_Logger.Info("会议结果 取得中小股东股数 开始");
            // Zero is the result whenever no branch below matches. That happens for any other
            // section, or for a vote kind or share class outside the listed values. A caller
            // cannot tell this from a real total of zero shares.
            decimal retHoldingCnt = 0;

            // The meeting ID is read from Context once per call, and whichever query runs uses it.
            // Context must already point at the meeting being summarised.
            string sCurrentMeetingID = Context.currentMeetingID;
            // A new DAO is created on every call, so building one table creates one DAO instance
            // per holding-count lookup.
            MTGProgressMeetingResultDAO mtgProgressMeetingResultDAO = new MTGProgressMeetingResultDAO();
            // The section argument picks the query. This section uses the DAO query that leaves
            // out holders acting in concert as well as directors and officers. The table method in
            // this file only ever passes this section.
            if (excelPart == Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors)
            {//现场和网络 不包含一致行动人以及董监高
                // The nested checks on vote kind and share class pass the values they test to the
                // DAO unchanged. For the nine listed pairs, the result is the same as calling the
                // DAO directly with them.
                if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
                {//现场及网络
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        // For example, voteKbn VOTE_ALL with abType A_B_SHARES lands here and asks
                        // for the combined on-site and online share total across both classes.
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                }
                else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
                {//现场
                    // The on-site branch follows the same share-class order as the combined
                    // branch. Only the vote-kind argument changes, to VOTE_LIVE.
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                }
                else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
                {//网络
                    // The online branch follows the same pattern with VOTE_NET. A new share class
                    // or vote kind added to the enums needs its own branch here, or it falls
                    // through to zero.
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                }
            }
            else if (excelPart == Constant.ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator)
            {//现场和网络 不包含一致行动人
                // The second section uses the DAO query that leaves out only holders acting in
                // concert. Its nine branches mirror the first section's, so the same vote kind and
                // share class give figures from the other query.
                if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
                {//现场及网络
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        // For example, VOTE_ALL with A_B_SHARES here gives the combined total
                        // under the narrower exclusion. It can differ from the first section's
                        // figure only by what that query also leaves out.
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                }
                else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
                {//现场
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                }
                else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
                {//网络
                    if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.A_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        retHoldingCnt = mtgProgressMeetingResultDAO.getMinHolderOrMandataryHoldingCntNoContainCooperator(sCurrentMeetingID, Constant.A_B_SHARES_TYPE.B_SHARES, Constant.VOTE_HOLDER_KBN.VOTE_NET);
                    }
                }
            }
            m_Logger.Info("会议结果 取得中小股东股数 结束");
            // The DAO value is returned as is, with no rounding. Whole-number display happens only
            // when the table method formats it with "#,##0".
            return retHoldingCnt;
        }
    
    }
}
