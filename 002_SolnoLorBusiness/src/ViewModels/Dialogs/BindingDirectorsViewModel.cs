/*
 * Backs a dialog where each shareholder row (待绑定股东) is bound to one director/supervisor/executive
 * (董监高). Each row holds a DirectorsInfoList, and an entry's is_directors flag marks it as bound.
 * Initializing supplies the rows. BindingCommand checks each toggle as it happens and undoes it if
 * it breaks the rules. Save repeats the checks across all rows before anything is written: a
 * director bound to two shareholders blocks the save, and a director left unbound needs the user's
 * confirmation. If existing attendance data is present, the user must agree to delete it before
 * the saved pairs are written. Only the first bound director of each row is saved.
 */
using CommonServiceLocator;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 绑定董监高的画面逻辑
    /// </summary>
    public class BindingDirectorsViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplied through the constructor. Save uses it to check for existing attendance data,
        /// delete that data, and store the bindings.
        /// </summary>
        BindingDirectorsService service = null;


        #region パブリック変数定義
        private ObservableCollection<BindingDirectorsDTO> _notBindingInfoList;

        /// <summary>
        /// 待绑定股东列表
        /// </summary>
        public ObservableCollection<BindingDirectorsDTO> NotBindingInfoList
        {
            get { return _notBindingInfoList; }
            set
            {
                SetProperty(ref _notBindingInfoList, value);
            }
        }



        /// <summary>
        /// 绑定董监高的操作
        /// </summary>
        public DelegateCommand<string> BindingCommand { get; private set; }
        /// <summary>
        /// 确认按钮的操作
        /// </summary>
        public DelegateCommand ConfirmCommand { get; private set; }
        /// <summary>
        /// 取消按钮的操作
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }
        #endregion

        public BindingDirectorsViewModel(BindingDirectorsService _service)
        {
            service = _service;

            BindingCommand = new DelegateCommand<string>(Binding);
            ConfirmCommand = new DelegateCommand(Save);
            CancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// 绑定董监高的处理
        /// </summary>
        /// <param name="directorsIdx">
        /// 拼接字符串 -保存被操作行idx，用于后续画面显示的回显设置
        /// 拼接字符串 -保存持股人的持股人id
        /// </param>
        private void Binding(string directorsIdx)
        {
            m_Logger.Info("绑定处理 开始");

            int holderCount = 0;
            int directorsCount = 0;
            string[] idxs = directorsIdx.Split(',');
            string idx = idxs[0];
            string directorsID = idxs[1];
            // 绑定前重复校验
            foreach (BindingDirectorsDTO notBindingDtoRow in NotBindingInfoList)
            {
                // directorsCount is reset for each row, so after the loop it holds the count for
                // the row where the loop stopped. holderCount keeps counting across rows: it is
                // the number of bound entries with the clicked director's id among the rows
                // scanned so far.
                directorsCount = 0;
                foreach (BindingDirectorsDTO directorsDtoRow in notBindingDtoRow.DirectorsInfoList)
                {
                    if (directorsDtoRow.is_directors)
                    {
                        // 统计双击的一行已绑定了几个董监高
                        directorsCount++;

                        if (directorsID.Equals(directorsDtoRow.directors_id))
                        {
                            // 统计董监高已被几个持股人绑定了
                            holderCount++;
                        }
                    }
                }
                // 统计持普通股票持有人已绑定了几个董监高
                if (directorsCount > 1)
                {
                    break;
                }
            }

            // 持普通股票持有人绑定了不同的董监高 或者 董监高绑定了不同的普通股票持有人
            if (directorsCount > 1 || holderCount > 1)
            {
                string messageId = "";
                // 持普通股票持有人绑定了不同的董监高
                if (directorsCount > 1)
                {
                    // 持普通股票持有人绑定了2个不同的董监高
                    m_Logger.Info("绑定处理 同一股东数据绑定了2个不同的董监高");
                    messageId = MessageInfo.getMessageInfo("E0024");
                }
                // 董监高绑定了不同的普通股票持有人
                else 
                {   
                    // 董监高绑定了2个不同的持普通股票持有人
                    m_Logger.Info("绑定处理 同一董监高绑定了2个不同的股东数据");
                    messageId = MessageInfo.getMessageInfo("E0025");
                }
                // 弹出确认框
                Utility.ShowMessage(messageId, MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");

                // 数据恢复到被绑定前的状态
                foreach (BindingDirectorsDTO bindDto in _notBindingInfoList)
                {
                    // 找到绑定的那行
                    if (bindDto.holder_idx.Equals(idx))
                    {
                        foreach (BindingDirectorsDTO directorsRowDto in bindDto.DirectorsInfoList)
                        {
                            // 找到绑定的董监高
                            if (directorsIdx.Equals(directorsRowDto.directors_idx))
                            {
                                // 列表中绑定的董监高设置为未绑定
                                m_Logger.Info("绑定处理 恢复未绑定状态");
                                directorsRowDto.is_directors = false;
                                break;
                            }
                        }
                        break;
                    }
                }
                // 数据重新绑定
                RaisePropertyChanged("NotBindingInfoList");
            }
            m_Logger.Info("绑定处理 结束");
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        private void Save()
        {
            m_Logger.Info("保存处理 开始");
            // A director bound to more than one shareholder always stops the save, with no choice
            // given to the user.
            if(CheckRepeatBindingDirectors())
            {
                m_Logger.Warn("同一董监高绑定了不同的股东数据");
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0025"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                m_Logger.Info("保存处理 结束");
                return;
            }

            // The default value No lets the save go on when every director is bound. When the
            // Q0021 prompt is shown, OK returns to binding and Cancel continues with the save.
            MessageBoxResult result = MessageBoxResult.No;
            if (CheckNotBindingDirectors())
            {
                m_Logger.Warn("有董监高未绑定股东数据");
                result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0021"), MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");
            }
            // 选择确认（返回继续绑定）时，
            if (MessageBoxResult.OK == result)
            {
                m_Logger.Info("保存处理 结束");
                return; 
            }

            // If attendance data already exists, it is deleted for the ATTEND_REGISTER stage only
            // after the user clicks OK on Q0034. Any other answer leaves the data in place and
            // stops the save.
            if (service.getNetDatasExist())
            {
                result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0034"), MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");
                if (MessageBoxResult.OK == result)
                    service.delNetDatas(Constant.MEETING_PROCESS.ATTEND_REGISTER);
                else
                {
                    m_Logger.Info("保存处理 结束");
                    return;
                }
            }


            // 将绑定好的数据保存到数据库
            ObservableCollection<BindingDirectorsDTO> allBindingInfoList = new ObservableCollection<BindingDirectorsDTO>();
            // For each row, builds one DTO with the row's certificate_id and the first bound
            // director it finds. Rows with no bound director add nothing.
            foreach (BindingDirectorsDTO dtoRow in NotBindingInfoList)
            {
                BindingDirectorsDTO saveDto = new BindingDirectorsDTO();
                saveDto.certificate_id = dtoRow.certificate_id;
                foreach (BindingDirectorsDTO directorsRowDto in dtoRow.DirectorsInfoList)
                {
                    if (directorsRowDto.is_directors)
                    {
                        saveDto.directors_id = directorsRowDto.directors_id;
                        saveDto.directors_name = directorsRowDto.directors_name;
                        allBindingInfoList.Add(saveDto);
                        // 每人最多只能绑定1个董监高
                        break;
                    }
                }
            }

            // The database is written only if at least one pair was collected, but the dialog
            // closes either way.
            if (allBindingInfoList.Count > 0)
            {
                // 保存数据到数据库
                service.saveBindingDirectorsInfo(Context.currentMeetingID,Context.username, allBindingInfoList);
            }
            // 关闭画面
            Utility.CloseWin(this);
            m_Logger.Info("保存处理 结束");
        }

        /// <summary>
        /// 取消处理
        /// </summary>
        private void Cancel()
        {
            m_Logger.Info("取消处理 开始");
            Utility.CloseWin(this);
            m_Logger.Info("取消处理 结束");
        }




        /// <summary>
        /// 画面初始化
        /// </summary>
        /// <param name="notBindingInfoList"></param>
        public void Initializing(ObservableCollection<BindingDirectorsDTO> notBindingInfoList)
        {
            m_Logger.Info("绑定董监高初始化处理 开始");
            NotBindingInfoList = notBindingInfoList;
            m_Logger.Info("绑定董监高初始化处理 结束");
        }

        /// <summary>
        /// 有董监高没有绑定股东的校验
        /// </summary>
        /// <returns></returns>
        private bool CheckNotBindingDirectors()
        {
            m_Logger.Info("未绑定董监高的校验处理 开始");
            bool hasNotBinding = false;

            // Only rows with no bound entry are checked, meaning the unbound count equals the list
            // count. Such a row is reported if any of its directors is not bound in some other
            // row. For example, if the row lists D1 and D2, D1 is bound elsewhere and D2 is bound
            // nowhere, bindingCount is 1, which is not 2, so the result is true. An empty
            // DirectorsInfoList gives 0 == 0 and is skipped.
            foreach (BindingDirectorsDTO dtoRow in NotBindingInfoList)
            {
                // 此股东未勾选的董监高ID
                IEnumerable<string> notBindingIds = dtoRow.DirectorsInfoList.Cast<BindingDirectorsDTO>().Where(notBindingDirectors => !notBindingDirectors.is_directors)
                                        .Select(notBindingDirectors => notBindingDirectors.directors_id);
                // 没有绑定董监高的股东
                if (notBindingIds.Count() == dtoRow.DirectorsInfoList.Count)
                {
                    // 已被其他股东绑定的董监高个数
                    int bindingCount = 0;
                    foreach (string directorsId in notBindingIds)
                    {
                        // 查找此董监高是否已被绑定
                        if (HasBindingDirectors(directorsId))
                        {
                            bindingCount++;
                        }
                    }

                    if (bindingCount != dtoRow.DirectorsInfoList.Count)
                    {
                        hasNotBinding = true;
                        break;
                    }
                }
            }       

            m_Logger.Info("未绑定董监高的校验处理 结束");

            return hasNotBinding;
        }

        /// <summary>
        /// 查找绑定的董监高是否绑定的是此股东
        /// </summary>
        /// <param name="directors_id"></param>
        /// <returns></returns>
        private bool HasBindingDirectors(string directors_id)
        {
            bool hasBindingDirectors = false;
            foreach (BindingDirectorsDTO dtoRow in NotBindingInfoList)
            {
                if (dtoRow.DirectorsInfoList.Cast<BindingDirectorsDTO>().Where(notBindingDirectors => notBindingDirectors.is_directors
                        && notBindingDirectors.directors_id == directors_id).Count() > 0)
                {
                    hasBindingDirectors = true;
                    break;

                }
            }
            return hasBindingDirectors;
        }

        /// <summary>
        /// 绑定的董监高是否是重复绑定
        /// </summary>
        /// <returns></returns>
        private bool CheckRepeatBindingDirectors()
        {
            m_Logger.Info("重复绑定董监高的校验处理 开始");
          
            bool hasRepeat = false;
            foreach (BindingDirectorsDTO dtoRow in NotBindingInfoList)
            {
                // 已绑定董监高的股东
                foreach (string idx in dtoRow.DirectorsInfoList.Cast<BindingDirectorsDTO>().Where(notBindingDirectors => notBindingDirectors.is_directors
                                        ).Select(notBindingDirectors => notBindingDirectors.directors_idx))
                {
                    // 查找绑定的董监高是否绑定的是此股东
                    if (HasRepeatBindingDirectors(idx))
                    {
                        hasRepeat = true;
                        break;
                    }
                }
                if (hasRepeat)
                {
                    break;
                }
             }
            
            m_Logger.Info("重复绑定董监高的校验处理 结束");

            return hasRepeat;
        }


        /// <summary>
        /// 查找绑定的董监高是否绑定的是除此行以外的数据
        /// </summary>
        /// <param name="directorIdx"></param>
        /// <returns></returns>
        private bool HasRepeatBindingDirectors(string directorIdx)
        {
            bool hasRepeat = false;
            string[] idxs = directorIdx.Split(',');
            string idx = idxs[0];
            string directors_id = idxs[1];

            foreach (BindingDirectorsDTO dtoRow in NotBindingInfoList)
            {
                if (dtoRow.holder_idx != idx)
                {
                    if (dtoRow.DirectorsInfoList.Cast<BindingDirectorsDTO>().Where(notBindingDirectors => notBindingDirectors.is_directors
                            && notBindingDirectors.directors_id == directors_id).Count() > 0)
                    {
                        hasRepeat = true;
                        break;

                    }
                }
            }
            return hasRepeat;
        }

    }
}
