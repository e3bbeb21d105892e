/*
 * Builds and shows a Crystal Reports preview for one of five report kinds chosen by the
 * REPORT_PREVIEW_TYPE given to the constructor. When the window loads it sets a title and calls
 * one builder, which fills a typed DataSet from ComGetPrintInfoServices or a service, loads the
 * matching .rpt template from Constant.TEMPLATE_PATH into the shared myReport, and binds the
 * DataSet to it. After that branch, myReport is handed to the viewer control whatever the type.
 * The report document is closed and disposed when the window closes.
 */
using CrystalDecisions.CrystalReports.Engine;
using log4net;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO;
using SolnoLor.Business.DTO.Reports;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ReportsDataSet.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// PreviewTable.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewTable : MetroWindow
    {
        /// <summary>
        /// The logger is keyed to BusinessModule, so entries from this window appear under that
        /// logger's name rather than PreviewTable's.
        /// </summary>
        public readonly log4net.ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Single report document shared by every builder: created with the window, loaded and
        /// bound by whichever builder runs in Loaded, given to the viewer, then closed and disposed
        /// in OnClosed. If no builder loads it, the viewer still receives this unloaded document.
        /// </summary>
        public ReportDocument myReport = new ReportDocument();
        /// <summary>
        /// Motion rows for the vote-ticket builders; each entry becomes one report row.
        /// </summary>
        private List<ReportsVoteTicketDTO> _voteTicketDTOList;
        /// <summary>
        /// Text about mutually exclusive motions, repeated unchanged on every vote-ticket row.
        /// </summary>
        private string _mutex_motion_info;
        private REPORT_PREVIEW_TYPE _type;
        /// <summary>
        /// Optional payload; only the VOTE_TABLE branch reads it, and there it must be an
        /// MTGProgressLiveSignDTO.
        /// </summary>
        private object _udata;

        /// <summary>
        /// Only stores the choice; building the report is deferred to Loaded, by which point
        /// ReportView exists.
        /// </summary>
        public PreviewTable(Common.REPORT_PREVIEW_TYPE type, object udata=null)
        {
            InitializeComponent();
            _type = type;
            _udata = udata;
        }

        #region==========页面初始化==========

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Exactly one branch runs per type; a type matching none of them builds nothing.
            if (_type == Common.REPORT_PREVIEW_TYPE.VOTE_TABLE_BLANK)
            { //空白表决票
                this.Title = "预览空白表决票"; ;

                //显示报表
                showBlankVoteTicketReport();
            }
            else if (_type == Common.REPORT_PREVIEW_TYPE.VOTE_TABLE)
            {
                this.Title = "预览表决票";

                //显示报表
                showVoteTicketReport(_udata);

            }
            else if (_type == Common.REPORT_PREVIEW_TYPE.SIGN_TABLE_BLANK)
            {
                this.Title = "预览空白签到表";

                //显示报表
                showSignTable(false);
            }
            else if (_type == Common.REPORT_PREVIEW_TYPE.SIGN_TABLE)
            {
                this.Title = "预览签到表";

                //显示报表
                showSignTable(true);
            }
            else if (_type == Common.REPORT_PREVIEW_TYPE.DIRECTORS_SIGN_TABLE)
            {
                this.Title = "预览董监高签到表";

                //显示报表
                showDirectorSignTable();
            }
                // Runs for every type, including when a builder caught an exception and never
                // loaded a template.
                ReportView.ViewerCore.ReportSource = myReport;
                ReportView.Owner = GetWindow(this);
        }


        /// <summary>
        /// 显示现场投票票的报表
        /// </summary>
        /// <param name="udata"></param>
        private void showVoteTicketReport(object udata)
        {
            // The as-cast yields null for anything that is not an MTGProgressLiveSignDTO, and the
            // holder fields read below come from this object.
            MTGProgressLiveSignDTO liveSignDTO = udata as MTGProgressLiveSignDTO;

            string meeting_name = "";//会议名称
            string vote_id = "";    //投票编号
            string mandatary_name = "";//代理人名称
            string identity="";//代理人身份证/营业执照

            SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressVoteTicketDataSet MTGProgressVoteTicketDataSet
                                       = new SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressVoteTicketDataSet();

            meeting_name = ComGetPrintInfoServices.getMeetingName();
            _voteTicketDTOList = ComGetPrintInfoServices.getVoteDataList();
            _mutex_motion_info = ComGetPrintInfoServices.getMutexMotionInfo();
            // The vote id and the agent's name and identity are looked up by holder name,
            // certificate id and a_b_distinguish_hid; getMandataryInfos writes its results into
            // the two locals through ref.
            vote_id = ComGetPrintInfoServices.getVoteId(liveSignDTO.holder_name, liveSignDTO.certificate_id, liveSignDTO.a_b_distinguish_hid);
            ComGetPrintInfoServices.getMandataryInfos(liveSignDTO.holder_name,liveSignDTO.certificate_id,liveSignDTO.a_b_distinguish_hid,ref mandatary_name,ref identity);


            // A null or empty motion list adds no rows, but the template is still loaded and
            // bound, giving a report with no motion lines.
            if (_voteTicketDTOList != null && _voteTicketDTOList.Count > 0)
            {
                foreach (var item in _voteTicketDTOList)
                {
                    // The holder's name, account, certificate and share count repeat on every
                    // motion row; attend_cnt is formatted with "#,##0", so 1234567 becomes
                    // 1,234,567 under comma-grouping cultures, with no decimals.
                    MTGProgressVoteTicketDataSet.VoteTicketDataTable.AddVoteTicketDataTableRow(Context.companyfullname, meeting_name, liveSignDTO.holder_name,
                                               liveSignDTO.min_security_account,
                                               liveSignDTO.certificate_id,
                                               Convert.ToDecimal(liveSignDTO.attend_cnt).ToString("#,##0"),
                                               item.motion_no,
                                               item.motion_name, item.need_vote, item.motion_type,
                                               item.cumulation_motion_show_info,
                                               _mutex_motion_info, DateTime.Now.ToString("yyyy/MM/dd"),
                                               vote_id,
                                               item.remark,mandatary_name,identity
                                                );
                }
            }

            //得到模板数据路径
            string strReportPath = Constant.TEMPLATE_PATH + "MTGProgressVoteTicketReport.rpt";
            // Load must come before SetDataSource, because the DataSet is bound to the template
            // that has just been loaded.
            m_Logger.Info("预览表决票_报表路径：" + strReportPath);

            //得到报表对象数据
            myReport.Load(strReportPath);
            myReport.SetDataSource(MTGProgressVoteTicketDataSet);
        }

        /// <summary>
        /// 显示空白表决票的报表
        /// </summary>
        private void showBlankVoteTicketReport()
        {
            // Uses the same template and DataSet shape as the filled ticket, but passes empty
            // strings for the holder, account, certificate, share count, vote id and agent fields,
            // so they print blank.
            string meeting_name = "";//会议名称

            SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressVoteTicketDataSet MTGProgressVoteTicketDataSet
                                       = new SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressVoteTicketDataSet();


            meeting_name = ComGetPrintInfoServices.getMeetingName();
            _voteTicketDTOList = ComGetPrintInfoServices.getVoteDataList();
            _mutex_motion_info = ComGetPrintInfoServices.getMutexMotionInfo();


            if (_voteTicketDTOList != null && _voteTicketDTOList.Count > 0)
            {
                foreach (var item in _voteTicketDTOList)
                {
                    // The printed date is the preview date, today, in yyyy/MM/dd form.
                    MTGProgressVoteTicketDataSet.VoteTicketDataTable.AddVoteTicketDataTableRow(Context.companyfullname, meeting_name, "",
                                               "",
                                               "",
                                               "",
                                               item.motion_no,
                                               item.motion_name, item.need_vote, item.motion_type,
                                               item.cumulation_motion_show_info,
                                               _mutex_motion_info, DateTime.Now.ToString("yyyy/MM/dd"),
                                               "",
                                               item.remark,"",""
                                               );
                }
            }

            //得到模板数据路径
            string strReportPath = Constant.TEMPLATE_PATH + "MTGProgressVoteTicketReport.rpt";
            m_Logger.Info("空白表决票预览_报表路径：" + strReportPath);

            //得到报表对象数据
            myReport.Load(strReportPath);
            myReport.SetDataSource(MTGProgressVoteTicketDataSet);
        }

        /// <summary>
        /// 签到表报表
        /// </summary>
        /// <param name="blShowKbn">true:打印填写、false：非打印填写 </param>
        private void showSignTable(bool blShowKbn)
        {

            // With blShowKbn true the table lists registered holders and then appends 20 blank
            // rows; with false it holds only 25 blank rows.
            MTGInfoAttendRegisterFinishService service = new MTGInfoAttendRegisterFinishService();

            SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressSignTableDataSet MTGProgressSignTableDataSet
                                           = new SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressSignTableDataSet();
            string meeting_name = "";//会议名称
            try
            {
                meeting_name = ComGetPrintInfoServices.getMeetingName();

                if (blShowKbn == true)
                {
                    List<DTO.MTGInfo.MTGInfoAttendRegisterFinishDTO> signHolderList = service.getSignHolderDatas();

                    foreach (var item in signHolderList)
                    {
                        // The row number, name, account and holding_cnt_report go into the row as
                        // they are; every row, filled or blank, ends with the literal "1".
                        MTGProgressSignTableDataSet.SignTableDataTable.AddSignTableDataTableRow(item.row_no.ToString(),
                                                item.holder_name,
                                                item.min_security_account,
                                                item.holding_cnt_report,
                                                meeting_name, Context.companyfullname, "1");

                    }
                }
                // Padding does not depend on how many holders were added: 7 holders give 27 rows,
                // and a blank table always has exactly 25.
                int rowMaxCnt = 0;
                if (blShowKbn == true)
                {
                    rowMaxCnt = 20;
                }
                else
                {
                    rowMaxCnt = 25;
                }
                for (int i = 1; i <= rowMaxCnt; i++)
                {
                    MTGProgressSignTableDataSet.SignTableDataTable.AddSignTableDataTableRow("", "", "", "",
                                             meeting_name, Context.companyfullname, "1");
                }


                //得到模板数据路径
                string strReportPath = Constant.TEMPLATE_PATH + "MTGProgressSignTableReport.rpt";
                m_Logger.Info("预览签到表_报表路径：" + strReportPath);

                //得到报表对象数据
                myReport.Load(strReportPath);
                myReport.SetDataSource(MTGProgressSignTableDataSet);
            }
            catch (Exception ex)
            {
                // Any failure from the service, the template load or the binding appears as
                // message I0014 with the exception text and is then swallowed; Loaded still
                // assigns myReport to the viewer afterwards.
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0014", new string[] { ex.Message }), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
            }
        }

        /// <summary>
        /// 董监高签到表报表
        /// </summary>
        private void showDirectorSignTable()
        {
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();

            SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressDirectorsSignTableDataSet MTGProgressDirectorsSignTableDataSet
                                           = new SolnoLor.Business.ReportsDataSet.MTGProgress.MTGProgressDirectorsSignTableDataSet();
            string meeting_name = "";//会议名称
            try
            {
                meeting_name = ComGetPrintInfoServices.getMeetingName();

                // One filled row per director record, followed below by blank rows.
                List<DTO.Reports.ReportDirectorSignTableDTO> dtoList = service.getDirectorDatas();

                foreach (var item in dtoList)
                {
                    MTGProgressDirectorsSignTableDataSet.MTGProgressDirectorsSignTableDataTable.AddMTGProgressDirectorsSignTableDataTableRow(Context.companyfullname,
                                     meeting_name,
                                     item.number_id,
                                     item.directors_name,
                                     item.directors_position,
                                     item.directors_identity,
                                     item.holding_cnt,
                                     item.holding_cnt_ratio,
                                     "1"
                                     );
                }
                // Pads the table to a multiple of 25 rows: 10 records gives 15 blanks, 25 gives 0,
                // 30 gives 20 (30 % 25 = 5, 25 − 5), 50 gives 0. The first branch also turns an
                // empty list into 25 blank rows, where the modulo rule alone would give 0.
                int rowMaxCnt = 0;
                if (dtoList.Count() <= 25)
                {
                    rowMaxCnt = 25 - dtoList.Count();
                }
                else
                {
                    if (dtoList.Count() % 25 != 0)
                    {
                        rowMaxCnt = 25 - dtoList.Count() % 25;
                    }
                    else
                    {
                        rowMaxCnt = 0;
                    }
                }

                for (int i = 1; i <= rowMaxCnt; i++)
                {
                    MTGProgressDirectorsSignTableDataSet.MTGProgressDirectorsSignTableDataTable.AddMTGProgressDirectorsSignTableDataTableRow(Context.companyfullname,
                                             meeting_name, "", "", "", "", "", "", "1"
                                             );
                }

                //得到模板数据路径
                string strReportPath = Constant.TEMPLATE_PATH + "MTGProgressDirectorsSignTableReport.rpt";
                m_Logger.Info("预览董监高签到表_报表路径：" + strReportPath);
                //得到报表对象数据
                myReport.Load(strReportPath);
                myReport.SetDataSource(MTGProgressDirectorsSignTableDataSet);
            }
            catch (Exception ex)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0014", new string[] { ex.Message }), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
            }
        }
            #endregion==========页面初始化==========

        #region==========关闭按钮单击==========
        //关闭按钮单击
        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return true; WPF allows
            // this only on a window opened with ShowDialog.
            this.DialogResult = true;
        }
        #endregion==========关闭按钮单击==========

        protected override void OnClosed(EventArgs e)
        {
            // After the window closes the report is closed and then disposed, releasing the loaded
            // template; myReport must not be used after this point.
            base.OnClosed(e);
            myReport.Close();
            myReport.Dispose();
        }

    }
}
