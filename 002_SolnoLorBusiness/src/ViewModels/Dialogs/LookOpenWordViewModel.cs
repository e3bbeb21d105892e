/*
 * Builds the opening-speech figures for the current meeting and prints them through a Crystal
 * Reports template. Initializing, run from the constructor, reads the meeting name,
 * registered-holder count, attending count and total share count from the service. It formats
 * them, converts the two counts to text through DigitToChnText and computes the attendance ratio.
 * PrintOpenWordEvent repeats those reads and fills a typed dataset with one meeting-name row and
 * one figures row. It then prints the template to the printer name chosen in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Text;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Unity;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Validations;
using SolnoLor.Business.ReportsDataSet.Dialogs;
using VOUI.Controls;
using SolnoLor.Business.Reports.Dialogs;
using VOCore.Services;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class LookOpenWordViewModel : ViewModelBase
    {

        #region 属性

        //打印机名称
        private string _printerName;

        private string _holderNumber;
        public string holderNumber
        {
            get { return _holderNumber; }
            set
            {
                SetProperty(ref _holderNumber, value);
                RaisePropertyChanged("holderNumber");
            }
        }

        private string _meetingName;
        public string meetingName
        {
            get { return _meetingName; }
            set
            {
                SetProperty(ref _meetingName, value);
            }
        }

        private string _holderCnt;
        public string holderCnt
        {
            get { return _holderCnt; }
            set
            {
                SetProperty(ref _holderCnt, value);
            }
        }

        private string _holderCntShort;
        public string holderCntShort
        {
            get { return _holderCntShort; }
            set
            {
                SetProperty(ref _holderCntShort, value);
            }
        }

        private string _totalCnt;
        public string totalCnt
        {
            get { return _totalCnt; }
            set
            {
                SetProperty(ref _totalCnt, value);
            }
        }

        private string _totalCntShort;
        public string totalCntShort
        {
            get { return _totalCntShort; }
            set
            {
                SetProperty(ref _totalCntShort, value);
            }
        }
        private string _attendratio;
        public string attendratio
        {
            get { return _attendratio; }
            set
            {
                SetProperty(ref _attendratio, value);
            }
        }

        private string _Time;
        public string Time
        {
            get { return _Time; }
            // The setter raises no change notification, so Initializing raises it explicitly after
            // assigning Time.
            set { _Time = value; }
        }

        private LookOpenWordService _service;
        #endregion

        #region 命令

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        #endregion

        /// <summary>
        /// 阿拉伯数字转换服务
        /// </summary>
        DigitToChnText dtct = new DigitToChnText();

        #region 构造函数
        public LookOpenWordViewModel(LookOpenWordService service)
        {
            m_Logger.Info("查看开场词 构造函数 开始");

            _service = service;

            // Initializing is not inside the try below, so an exception from the service leaves
            // the constructor before the commands are created.
            Initializing();

            // 取消
            CancelCommand = new DelegateCommand(Cancel);

            PrintCommand = new DelegateCommand(PrintOpenWordEvent);

            //获取打印机名称
            try
            {
                // A new PrintDocument's settings start on the system default printer, so its name
                // is used when it reports itself as default; otherwise, and on a Win32Exception,
                // the name stays empty.
                PrintDocument printDoc = new PrintDocument();
                // 若没有安装打印机，打印机名称为空
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    _printerName = "";
                }
                else if (printDoc.PrinterSettings.IsDefaultPrinter)
                {
                    //默认打印机的处理 
                    _printerName = printDoc.PrinterSettings.PrinterName;
                }
                else if (!printDoc.PrinterSettings.IsDefaultPrinter)
                {
                    // 当前不存在默认打印机
                    _printerName = "";
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                _printerName = "";
            }
        }

        /// <summary>
        /// 退出打开开场词画面
        /// </summary>
        private void Cancel()
        {
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 开场词打印
        /// </summary>
        public void PrintOpenWordEvent()
        {
            m_Logger.Info("查看开场词 打印处理 开始");

            // All figures are read again from the service here, so the printout reflects the data
            // at print time, not when the dialog opened.
            try
            {
                LookOpenWordTableDataSet LookOpenWord = new LookOpenWordTableDataSet();

                string openWordMeetingName = "";

                // 会议标题
                openWordMeetingName = _service.loadmeetingName(Context.currentMeetingID);
                meetingName = openWordMeetingName;

                // 记名股东总人数取得
                long nameHolders = 0;
                nameHolders = _service.loadHolderNumber(Context.currentMeetingID);
                holderNumber = nameHolders.ToString();

                // 到会股东人数
                long holderCnttemp = 0;
                holderCnttemp = _service.loadHolerCnt(Context.currentMeetingID);
                holderCnt = holderCnttemp.ToString("#,##0");

                // 股票总数
                string total = "";
                // Unlike Initializing, a null or empty total is not replaced by "0" here;
                // decimal.Parse then throws and the catch reports I0014.
                total = _service.loadtotalCnt(Context.currentMeetingID);
                //总股本数:
                totalCnt = decimal.Parse(total).ToString("#,##0");
                // 获取当前系统时间
                Time = System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分");

                // 转换成大写进行输出
                holderCntShort = dtct.Convert(holderCnttemp.ToString(), false);

                // 转换为大写
                totalCntShort = dtct.Convert(total.ToString(), false);

                // 当总数为0的时候进行处理
                if (holderCnt == "0" || totalCnt == "0")
                {
                    // Either count formatted as "0" gives a ratio of 0.0000, which also avoids
                    // dividing by a zero total.
                    double attendratioTemp = 0;
                    attendratio = attendratioTemp.ToString("#0.0000");
                }
                else
                {
                    // [到会股东股数（B股除外）*100/已发行有表决权的股份总数（B股除外）]
                    double ResultholderCnt = Double.Parse(holderCnt);
                    // holderCnt and totalCnt are parsed back from their "#,##0" text, which
                    // Double.Parse accepts with group separators. Example: 1,234 attending of
                    // 50,000 total gives 1234 / 50000 * 100 = 2.468, shown as "2.4680".
                    double ResulttotalCnt = Double.Parse(totalCnt);

                    double attendratioTemp = Math.Round(ResultholderCnt / ResulttotalCnt * 100, 4);
                    attendratio = attendratioTemp.ToString("#0.0000");
                }

                // 导出部分
                // 会场名称 绑定会议名称
                LookOpenWord.MeetingNameDataTable.AddMeetingNameDataTableRow(meetingName);
                // 开场词单号打印
                LookOpenWord.TxtDataTable.AddTxtDataTableRow(Time,
                                                                holderNumber,
                                                                holderCnt,
                                                                holderCntShort,
                                                                totalCnt,
                                                                totalCntShort,
                                                                attendratio);

                // 模板路径
                string templatePath = Constant.TEMPLATE_PATH + "LookOpenWordTableReport.rpt";
                LookOpenWordTableReport report = new LookOpenWordTableReport();
                report.SetDataSource(LookOpenWord);

                // The printed document is a ReportDocument loaded from the template under
                // Constant.TEMPLATE_PATH and bound to the dataset filled above.
                ReportDocument doc = new ReportDocument();

                // 读取导入路径
                doc.Load(templatePath);
                // After binding, A4 paper and the constructor's printer name are set. One copy is
                // then printed uncollated with start and end page 0, which Crystal Reports takes
                // as all pages.
                doc.SetDataSource(LookOpenWord);

                // 打印机设置
                doc.PrintOptions.PrinterName = _printerName;
                //设置纸张类型
                doc.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.PaperA4;
                //设置纸张方向
                doc.PrintOptions.PaperOrientation = PaperOrientation.DefaultPaperOrientation;

                // 页数 以及页码
                doc.PrintToPrinter(1, false, 0, 0);

                //打印成功时
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0013"));
                // On success the dialog closes after I0013. Any exception from loading, parsing or
                // printing lands in the catch, which shows I0014 with the exception message and
                // leaves the dialog open.
                Utility.CloseWin(this);

            }
            catch (Exception ex)
            {
                // 打印失败
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0014", ex.Message));
            }
        }
        #endregion

        /// <summary>
        /// 查看开场词初始化
        /// </summary>
        public void Initializing()
        {
            m_Logger.Info("查看开场词 初始化 开始");

            string openWordMeetingName = "";

            // 会议标题
            openWordMeetingName = _service.loadmeetingName(Context.currentMeetingID);
            meetingName = openWordMeetingName;
            RaisePropertyChanged("meetingName");

            // 记名股东总人数取得
            long nameHolders = 0;
            nameHolders = _service.loadHolderNumber(Context.currentMeetingID);
            holderNumber = nameHolders.ToString();
            RaisePropertyChanged("holderNumber");

            // 到会股东人数
            long holderCnttemp = 0;
            holderCnttemp = _service.loadHolerCnt(Context.currentMeetingID);
            // "#,##0" adds group separators and no decimals, e.g. 1234567 becomes "1,234,567",
            // with the separator taken from the current culture.
            holderCnt = holderCnttemp.ToString("#,##0");
            RaisePropertyChanged("holderCnt");

            // 股票总数
            string total = "";
            total = _service.loadtotalCnt(Context.currentMeetingID);
            // A null or empty total becomes "0", so decimal.Parse succeeds, totalCnt shows "0" and
            // the ratio below takes the zero branch.
            if (total == "" || total == null)
            {
                total = "0";
            }

            totalCnt = decimal.Parse(total).ToString("#,##0");
            RaisePropertyChanged("totalCnt");

            Time = System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分");
            RaisePropertyChanged("Time");

            // 转换成大写进行输出
            holderCntShort = dtct.Convert(holderCnttemp.ToString(), false);
            // The text conversions take the raw unformatted numbers, not the separated strings
            // held in holderCnt and totalCnt.
            RaisePropertyChanged("holderCntShort");

            // 转换为大写
            totalCntShort = dtct.Convert(total.ToString(), false);
            RaisePropertyChanged("totalCntShort");

            // 当总数为0的时候进行处理
            if (holderCnt == "0" || totalCnt == "0")
            {
                double attendratioTemp = 0;
                attendratio = attendratioTemp.ToString("#0.0000");
            }
            else
            {
                //[到会股东股数（B股除外）* 100 / 已发行有表决权的股份总数（B股除外）]
                double ResultholderCnt = Double.Parse(holderCnt);
                double ResulttotalCnt = Double.Parse(totalCnt);

                // Attending over total times 100, rounded to four decimals and shown with exactly
                // four places, e.g. 3 of 8 gives 37.5000.
                double attendratioTemp = Math.Round(ResultholderCnt / ResulttotalCnt * 100, 4);
                attendratio = attendratioTemp.ToString("#0.0000");
            }
            // attendratio is set in both branches, so one notification after the if covers both.
            RaisePropertyChanged("attendratio");
        }
        #region Method
      
        #endregion Method
    }
}
