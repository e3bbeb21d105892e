/*
 * Handles one ID card read at a time. ReadIdCard calls the reader and maps its result to an
 * outcome code; on failure it shows the error panel with the message for that code. On success it
 * builds a person record and the card text. Then it either collects the person as a mandatary or,
 * for on-site sign-in, asks the service whether the holder is on the register, is already signed
 * in, or can be signed in now. showPanel switches the three panels together, and Initializing must
 * run first because it sets the mode flag and creates MandataryList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prism.Commands;
using VOCore.PicCard;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 读取身份证弹窗ViewModel：现场签到时按身份证签到，添加委托人时收集读到的委托人
    /// </summary>
    public class ReadPersonInfoByIdCardViewModel : ViewModelBase
    {
        /// <summary>
        /// Panel keys for showPanel; they only choose which visibility property gets "Visible".
        /// </summary>
        private const string READ_PANEL = "gdRead", ERROR_PANEL = "gdError", RESULT_PANEL = "gdResult";

        private ReadPersonInfoByIdCardService _service;

        // READ_IDCARD_FLG：0 现场签到，1 添加委托人
        private int _flag;

        private string _readVisibility;
        private string _errorVisibility;
        private string _resultVisibility;
        private string _info;
        private string _cardText;
        private string _photoPath;

        public ReadPersonInfoByIdCardViewModel(ReadPersonInfoByIdCardService service)
        {
            _service = service;
            ReadIdCardCommand = new DelegateCommand(ReadIdCard);
            CloseCommand = new DelegateCommand(() => Utility.CloseWin(this));
        }

        public DelegateCommand ReadIdCardCommand { get; private set; }
        public DelegateCommand CloseCommand { get; private set; }

        /// <summary>
        /// 添加委托人时读到的委托人（姓名、证件号码不重复）
        /// </summary>
        public List<ReadPersonInfoByIdCardDTO> MandataryList { get; private set; }

        /// <summary>
        /// Visibility values are the strings "Visible" and "Collapsed", and they are set only
        /// through showPanel.
        /// </summary>
        public string ReadVisibility { get { return _readVisibility; } set { SetProperty(ref _readVisibility, value); } }
        public string ErrorVisibility { get { return _errorVisibility; } set { SetProperty(ref _errorVisibility, value); } }
        public string ResultVisibility { get { return _resultVisibility; } set { SetProperty(ref _resultVisibility, value); } }
        public string Info { get { return _info; } set { SetProperty(ref _info, value); } }
        public string CardText { get { return _cardText; } set { SetProperty(ref _cardText, value); } }
        public string PhotoPath { get { return _photoPath; } set { SetProperty(ref _photoPath, value); } }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="flag">READ_IDCARD_FLG</param>
        public void Initializing(int flag)
        {
            _flag = flag;
            // A new list is made on each Initializing, so mandataries from an earlier opening are
            // dropped.
            MandataryList = new List<ReadPersonInfoByIdCardDTO>();
            showPanel(READ_PANEL);
            Info = "请将身份证放在读卡器上，然后点击【读取身份证】";
        }

        /// <summary>
        /// 读取身份证，现场签到时签到该股东，添加委托人时加入委托人列表
        /// </summary>
        public void ReadIdCard()
        {
            m_Logger.Info("身份证读卡 读取 开始");
            PidCardInfStruct card = new PidCardInfStruct();
            // 每次读卡一个照片文件，画面不会显示缓存的上一张照片
            string photo = Path.Combine(Path.GetTempPath(), "idcard" + DateTime.Now.Ticks + ".bmp");
            // readCard fills card by ref. Its fields are read only when the result is RESULT_OK.
            READ_IDCARD_RESULT_KBN kbn = readCard(ref card, photo);
            if (kbn != READ_IDCARD_RESULT_KBN.RESULT_OK)
            {
                showPanel(ERROR_PANEL);
                // Any code without its own text, including READ_IDCARD_ERROR, gets the general
                // retry message. The error panel stays up until the next read.
                Info = kbn == READ_IDCARD_RESULT_KBN.NO_DRIVER_ERROR ? "未检测到读卡器或驱动程序，请确认后重试！"
                     : kbn == READ_IDCARD_RESULT_KBN.NO_CARD_ERROR ? "未检测到身份证，请将身份证放在读卡器上后重试！"
                     : kbn == READ_IDCARD_RESULT_KBN.ISNOT_IDCARD_ERROR ? "读卡器上的卡不是身份证，请确认后重试！"
                     : "读卡失败，请重新放置身份证后重试！";
                m_Logger.Info("身份证读卡 读取失败：" + kbn);
                return;
            }

            ReadPersonInfoByIdCardDTO person = new ReadPersonInfoByIdCardDTO();
            person.holder_name = card.NAME;
            person.certificate_id = card.IC_NO;
            person.holder_Sex = card.SEX;
            person.holder_Nation = card.NATION;
            person.holder_Address = card.ADDRESS;
            person.holder_Department = card.DEPARTMENT;
            // Validity is two formatted dates joined by '-'. For example, 20150101 and 20250101
            // give 2015.01.01-2025.01.01, and a non-date end such as 长期 passes through unchanged.
            person.expiry_date = formatDate(card.STARTDATE) + "-" + formatDate(card.ENDDATE);
            CardText = "姓名：" + person.holder_name + "\n性别：" + person.holder_Sex + "\n民族：" + person.holder_Nation
                + "\n住址：" + person.holder_Address + "\n证件号码：" + person.certificate_id
                + "\n签发机关：" + person.holder_Department + "\n有效期限：" + person.expiry_date;
            PhotoPath = photo;

            // Mandatary mode never calls the service. Every other flag value goes to the sign-in
            // checks below.
            if (_flag == (int)READ_IDCARD_FLG.READ_IDCARD_FLG_ADDMANDATARY)
            {
                // 同一人只加入一次
                if (!MandataryList.Any(x => x.holder_name == person.holder_name && x.certificate_id == person.certificate_id))
                {
                    // A duplicate must match on both name and number. A repeated read still shows
                    // the result panel and the read message.
                    MandataryList.Add(person);
                }
                showPanel(RESULT_PANEL);
                Info = "已读取委托人" + person.holder_name + "，可继续读取下一张身份证";
            }
            else if (_service.checkHolderCntAtMeeting(person.holder_name, person.certificate_id) == 0)
            {
                // A holder count of zero refuses sign-in. The credit lookup only chooses which
                // refusal text is shown.
                showPanel(ERROR_PANEL);
                // 信用股东需使用所在券商的信用担保账户
                Info = _service.getHolderCreditInfo(person.holder_name, person.certificate_id) > 0
                    ? person.holder_name + "为信用股东，无法直接签到，请使用所在券商的信用担保账户进行投票！"
                    : "股东名册中不存在" + person.holder_name + "（" + person.certificate_id + "），无法签到！";
            }
            else if (_service.checkSignHolderCnt(person.holder_name, person.certificate_id) > 0)
            {
                // An existing sign-in is reported on the result panel, not as an error, and
                // nothing is written.
                showPanel(RESULT_PANEL);
                Info = person.holder_name + "已现场签到，无需重复签到！";
            }
            else
            {
                // The sign-in is written only after both checks pass.
                _service.addOrUpdateSignHolder(person.holder_name, person.certificate_id);
                showPanel(RESULT_PANEL);
                Info = person.holder_name + "现场签到完成！";
            }
            m_Logger.Info("身份证读卡 读取 结束");
        }

        /// <summary>
        /// 通过读卡器读取身份证，结果码转换为READ_IDCARD_RESULT_KBN
        /// </summary>
        private READ_IDCARD_RESULT_KBN readCard(ref PidCardInfStruct card, string photo)
        {
            int ret;
            try
            {
                ret = new ICardHardwareIO().GetDataFromUsbPICReader(ref card, photo);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is BadImageFormatException)
            {
                // A missing or unloadable native reader library gets the same outcome as reader
                // code 1.
                m_Logger.Error("身份证读卡 读卡器驱动程序不存在", ex);
                return READ_IDCARD_RESULT_KBN.NO_DRIVER_ERROR;
            }
            // 1 安全模块 2 找卡 3 选卡 4 读卡 5以上 照片解码
            switch (ret)
            {
                // Codes 1 to 3 get their own outcomes. Code 4, any photo decoding code and any
                // unknown code fall to READ_IDCARD_ERROR.
                case 0: return READ_IDCARD_RESULT_KBN.RESULT_OK;
                case 1: return READ_IDCARD_RESULT_KBN.NO_DRIVER_ERROR;
                case 2: return READ_IDCARD_RESULT_KBN.NO_CARD_ERROR;
                case 3: return READ_IDCARD_RESULT_KBN.ISNOT_IDCARD_ERROR;
                default: return READ_IDCARD_RESULT_KBN.READ_IDCARD_ERROR;
            }
        }

        /// <summary>
        /// 读取、错误、结果三个区域只显示一个
        /// </summary>
        private void showPanel(string panel)
        {
            // All three properties are set on every call, so an unknown key collapses every panel.
            ReadVisibility = panel == READ_PANEL ? "Visible" : "Collapsed";
            ErrorVisibility = panel == ERROR_PANEL ? "Visible" : "Collapsed";
            ResultVisibility = panel == RESULT_PANEL ? "Visible" : "Collapsed";
        }

        /// <summary>
        /// 20150101 → 2015.01.01，其它（如“长期”）原样返回
        /// </summary>
        private static string formatDate(string date)
        {
            // Only an eight-digit string is split. Null, shorter text or text with non-digits
            // comes back unchanged.
            return date != null && date.Length == 8 && date.All(char.IsDigit)
                ? date.Substring(0, 4) + "." + date.Substring(4, 2) + "." + date.Substring(6, 2) : date;
        }
    }
}
