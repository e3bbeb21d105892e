/*
 * Loads a shareholder's details and proxy (mandatary) list for a meeting, turns the
 * AddMandataryDAO entities into AddMandataryDTO rows for display, removes a selected row, and
 * saves the edited list after validation. getMandataryHolder fills both an editable collection and
 * a backup collection. SaveEvent uses the backup's count to decide whether stored rows must be
 * deleted before the new rows are inserted. SaveEvent first runs checkMotion, which marks invalid
 * rows through WarningFalg and builds a bulleted message; only an empty message lets the save go
 * ahead. Each data method creates its own DAO instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Common;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Prism.Mvvm;
using log4net;


namespace SolnoLor.Business.Services.Dialogs
{
    public class AddMandataryService : BindableBase
    {
        /// <summary>
        /// Named with the BusinessModule type, so this class logs under that module's logger name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Replaced at the start of each public data method, so no DAO state carries from one call
        /// to the next.
        /// </summary>
        private AddMandataryDAO dao;

        /// <summary>
        /// Set only by getMandataryHolder to the raw entity list from its last load, or to an empty
        /// collection when the DAO returns null or no rows.
        /// </summary>
        private ObservableCollection<MandataryVoucherEntity> MandataryList;

        /// <summary>
        /// 获取委托人（股东）信息
        /// </summary>
        public int getHolderInfo(ref ObservableCollection<AddMandataryDTO> holderInfo, AddMandataryDTO _param)
        {
            m_Logger.Info("获取委托人（股东）信息 开始");
            dao = new AddMandataryDAO();
            MandataryVoucherEntity entityParam = new MandataryVoucherEntity();
            // Replaced before the lookup, so a caller whose holder is not found still gets an
            // empty collection, not its old contents.
            holderInfo = new ObservableCollection<AddMandataryDTO>();
            entityParam.holder_name = _param.holder_name;
            entityParam.certificate_id = _param.certificate_id;
            entityParam.a_b_distinguish = _param.a_b_distinguish;
            // The meeting comes from Context.currentMeetingID here, while the other methods take
            // it from _param.meeting_id.
            entityParam.meeting_id = Context.currentMeetingID;

            MandataryVoucherEntity entity = dao.getHolderInfo(entityParam);
            AddMandataryDTO dtoList;
            if (entity != null)
            {
                // Builds two display rows, each with two title/value column pairs: the first holds
                // name and securities account, the second holding and attendance counts.
                dtoList = new AddMandataryDTO();
                dtoList.holder_name_title = "股东名称";
                dtoList.holder_name = entity.holder_name;
                dtoList.certificate_id = entity.certificate_id;
                dtoList.min_security_account_title = "证券账户";
                dtoList.min_security_account = entity.min_security_account;
                // Proxy fields are copied onto the first row only; the second row carries just the
                // formatted counts.
                dtoList.mandatary_name = entity.mandatary_name;
                dtoList.mandatary_certificate = entity.mandatary_certificate;
                dtoList.mandatary_id = entity.mandatary_id;
                holderInfo.Add(dtoList);

                dtoList = new AddMandataryDTO();
                dtoList.holder_name_title = "持股数量";
                // "#,##0" adds group separators and drops decimals, e.g. 1234567 shows as
                // "1,234,567" under a culture that groups with commas.
                dtoList.holder_name = entity.holding_cnt.ToString("#,##0"); ;
                dtoList.min_security_account_title = "出席股数";
                dtoList.min_security_account = entity.attend_cnt.ToString("#,##0");

                holderInfo.Add(dtoList);
            }
            else
            {
                m_Logger.Info("获取委托人（股东）信息 结束");
                // -1 tells the caller no holder matched; 0 means both rows were added.
                return -1;
            }
            m_Logger.Info("获取委托人（股东）信息 结束");
            return 0;
        }

        /// <summary>
        /// 获取股东信息
        /// </summary>
        public int getMandataryHolder(ref ObservableCollection<AddMandataryDTO> mandataryHolder, AddMandataryDTO _param, ref ObservableCollection<AddMandataryDTO> backupMandataryHolder)
        {
            m_Logger.Info("获取股东信息 开始");
            // Never changed below, so the method returns 0 whether or not any proxies were found.
            int returnFlag = 0;
            dao = new AddMandataryDAO();
            MandataryVoucherEntity entityParam = new MandataryVoucherEntity();
            MandataryList = new ObservableCollection<MandataryVoucherEntity>();
            mandataryHolder = new ObservableCollection<AddMandataryDTO>();
            backupMandataryHolder = new ObservableCollection<AddMandataryDTO>();
            entityParam.holder_name = _param.holder_name;
            entityParam.certificate_id = _param.certificate_id;
            entityParam.a_b_distinguish = _param.a_b_distinguish;
            entityParam.meeting_id = _param.meeting_id;

            MandataryList = dao.getMandataryInfo(entityParam);

            if (MandataryList != null && MandataryList.Count > 0)
            {
                m_Logger.Info("凭证_数据库读取成功");
                for (int i = 0; i < MandataryList.Count; i++)
                {
                    AddMandataryDTO dtoList = new AddMandataryDTO();
                    dtoList.holder_name = MandataryList.ElementAt(i).holder_name;
                    dtoList.certificate_id = MandataryList.ElementAt(i).certificate_id;
                    dtoList.a_b_distinguish = MandataryList.ElementAt(i).a_b_distinguish;
                    dtoList.mandatary_name = MandataryList.ElementAt(i).mandatary_name;
                    dtoList.mandatary_id = MandataryList.ElementAt(i).mandatary_id;
                    dtoList.mandatary_certificate = MandataryList.ElementAt(i).mandatary_certificate;
                    // True marks a row as valid; checkMotion sets it to false on rows that fail a
                    // check.
                    dtoList.WarningFalg = true;
                    mandataryHolder.Add(dtoList);
                    // The same DTO instance goes into both collections, so field edits show in
                    // both, while removals from mandataryHolder leave the backup's count at the
                    // number of rows loaded from the database.
                    backupMandataryHolder.Add(dtoList);

                }

            }
            else
            {
                MandataryList = new ObservableCollection<MandataryVoucherEntity>();
            }
            m_Logger.Info("读取数据库凭证处理 结束");
            return returnFlag;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void DeleteEvent(DataGrid dgList, ref ObservableCollection<AddMandataryDTO> mandataryHolder)
        {
            m_Logger.Info("删除处理 开始");
            // With nothing selected the method returns before doing anything else.
            if (dgList.SelectedItem == null)
            {
                return;
            }
            string Mandatary_name = (dgList.SelectedItem as AddMandataryDTO).mandatary_name;
            string Mandatary_certificate = (dgList.SelectedItem as AddMandataryDTO).mandatary_certificate;
            string Mandatary_id = (dgList.SelectedItem as AddMandataryDTO).mandatary_id;
            // Finds the first row whose id, name and certificate equal the selected row's; with
            // duplicate values this can be an earlier row than the one clicked. If nothing
            // matches, FirstOrDefault yields null and IndexOf gives -1.
            int clickIndex = mandataryHolder.IndexOf(mandataryHolder.Where(list => list.mandatary_id == Mandatary_id && list.mandatary_name == Mandatary_name && list.mandatary_certificate == Mandatary_certificate).FirstOrDefault());

            // Same as clickIndex >= 0, so the -1 from a failed match removes nothing.
            if (clickIndex > 0 || clickIndex == 0)
            {
                mandataryHolder.RemoveAt(clickIndex);
                // Raises the change notice on this service object, not on the caller's view model.
                RaisePropertyChanged("MandataryHolder");
            }
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        public int SaveEvent(ref ObservableCollection<AddMandataryDTO> mandataryHolder, AddMandataryDTO _param, ref string warnErrorInfo, ref string imageShowFlag, ref  ObservableCollection<AddMandataryDTO> backupMandataryHolder)
        {
            m_Logger.Info("保存按钮功能进度 开始");
            //检查需要  	不是具体功能
            checkMotion(ref mandataryHolder, ref warnErrorInfo, ref imageShowFlag, _param);

            if (string.IsNullOrEmpty(warnErrorInfo))
            {
                m_Logger.Info("check后没有错误后保存到数据库 开始");
                imageShowFlag = "Hidden";
                dao = new AddMandataryDAO();
                MandataryVoucherEntity entityParam = new MandataryVoucherEntity();
                string max_id = "";
                entityParam.holder_name = _param.holder_name;
                entityParam.certificate_id = _param.certificate_id;
                entityParam.a_b_distinguish = _param.a_b_distinguish;
                entityParam.meeting_id = _param.meeting_id;
                // Stored proxies exist only if the last load found some; deleting by holder,
                // certificate, A/B flag and meeting clears the whole set so the loop below writes
                // a full replacement.
                if (backupMandataryHolder.Count != 0)
                {
                    dao.deleteMandataryInfo(entityParam);
                }
                // An empty list skips the inserts, so after the delete above the holder ends up
                // with no stored proxies, and 0 is still returned.
                if (mandataryHolder != null && mandataryHolder.Count > 0)
                {
                    for (int i = 0; i < mandataryHolder.Count; i++)
                    {

                        MandataryVoucherEntity entityMax = new MandataryVoucherEntity();
                        entityMax.meeting_id = _param.meeting_id;
                        entityMax.holder_name = _param.holder_name;
                        entityMax.certificate_id = _param.certificate_id;
                        entityMax.a_b_distinguish = _param.a_b_distinguish;
                        // Each row reads the current maximum id before its insert, so ids follow
                        // on: no rows gives "1", a maximum of "3" gives "4" and the next row "5".
                        // The row's own mandatary_id is not used. A non-numeric maximum makes
                        // decimal.Parse throw.
                        max_id = dao.getMandataryId(entityMax);
                        if (max_id == null || max_id == "")
                        {
                            entityMax.mandatary_id = "1";
                        }
                        else
                        {
                            entityMax.mandatary_id = (decimal.Parse(max_id) + 1).ToString();
                        }
                        entityMax.mandatary_name = mandataryHolder.ElementAt(i).mandatary_name;
                        // An empty certificate is stored as null, not as an empty string.
                        if (string.IsNullOrEmpty(mandataryHolder.ElementAt(i).mandatary_certificate))
                        {
                            entityMax.mandatary_certificate = null;
                        }
                        else
                        {
                            entityMax.mandatary_certificate = mandataryHolder.ElementAt(i).mandatary_certificate;
                        }

                        dao.InsertMandataryInfo(entityMax);
                    }
                    m_Logger.Info("check后没有错误后保存到数据库 结束");
                    return 0;
                }
                m_Logger.Info("check后没有错误后保存到数据库 结束");
                return 0;

            }
            // Reached only when validation produced a message; the method then returns -1 without
            // touching the database.
            m_Logger.Info("保存按钮功能进度 结束");

            return -1;
        }

        /// <summary>
        /// 时时保存内容检查错误项
        /// </summary>
        private void checkMotion(ref ObservableCollection<AddMandataryDTO> mandataryHolder, ref string warnErrorInfo, ref string imageShowFlag, AddMandataryDTO _param)
        {
            // Only ASCII letters and digits pass; the * quantifier lets an empty string match too.
            string pattern = "^[a-zA-Z0-9]*$";
            List<AddMandataryDTO> warningList = new List<AddMandataryDTO>();
            List<AddMandataryDTO> repeatedList = new List<AddMandataryDTO>();
            List<AddMandataryDTO> certificateList = new List<AddMandataryDTO>();
            List<AddMandataryDTO> holderInfoList = new List<AddMandataryDTO>();
            // All flags are reset first, so marks from an earlier check clear once the row is
            // corrected.
            for (int j = 0; j < mandataryHolder.Count; j++)
            {
                mandataryHolder.ElementAt(j).WarningFalg = true;
            }
            for (int i = 0; i < mandataryHolder.Count; i++)
            {
                AddMandataryDTO dtoList = new AddMandataryDTO();
                //被委托人为空
                if (string.IsNullOrEmpty(mandataryHolder.ElementAt(i).mandatary_name) || mandataryHolder.ElementAt(i).mandatary_name.Trim() == "")
                {
                    dtoList.warningInfo = mandataryHolder.ElementAt(i).mandatary_id;
                    mandataryHolder.ElementAt(i).WarningFalg = false;
                    warningList.Add(dtoList);
                }
                else if (mandataryHolder.ElementAt(i).mandatary_certificate != null)
                {
                    //被委托人的证件号码格式错误
                    if (!System.Text.RegularExpressions.Regex.IsMatch(mandataryHolder.ElementAt(i).mandatary_certificate, pattern))
                    {
                        dtoList.warningInfo = mandataryHolder.ElementAt(i).mandatary_name;
                        mandataryHolder.ElementAt(i).WarningFalg = false;
                        certificateList.Add(dtoList);
                    }
                    else
                    {
                        //被委托人与委托人证件号码，姓名相同
                        if (mandataryHolder.ElementAt(i).mandatary_name == _param.holder_name && mandataryHolder.ElementAt(i).mandatary_certificate == _param.certificate_id)
                        {
                            dtoList.warningInfo = mandataryHolder.ElementAt(i).mandatary_name;
                            mandataryHolder.ElementAt(i).WarningFalg = false;
                            holderInfoList.Add(dtoList);
                        }
                        //被委托人信息重复
                        for (int h = (i + 1); h < mandataryHolder.Count; h++)
                        {
                            AddMandataryDTO dtoList_ = new AddMandataryDTO();
                            if (!string.IsNullOrEmpty(mandataryHolder.ElementAt(h).mandatary_certificate) && !string.IsNullOrEmpty(mandataryHolder.ElementAt(h).mandatary_name) && (mandataryHolder.ElementAt(h).mandatary_name == mandataryHolder.ElementAt(i).mandatary_name && mandataryHolder.ElementAt(h).mandatary_certificate == mandataryHolder.ElementAt(i).mandatary_certificate))
                            {
                                dtoList_.warningInfo = mandataryHolder.ElementAt(i).mandatary_name;
                                mandataryHolder.ElementAt(i).WarningFalg = false;
                                mandataryHolder.ElementAt(h).WarningFalg = false;
                                repeatedList.Add(dtoList_);
                                break;
                            }
                        }

                    }
                }
            }

            // Cleared here, so the returned text describes only this run.
            warnErrorInfo = "";
            //是否有错
            if ((warningList.Count > 0) || (repeatedList.Count > 0) || (certificateList.Count > 0) || (holderInfoList.Count > 0))
            {
                m_Logger.Info("拼接错误信息 开始");
                imageShowFlag = "Visible";
                //被委托人为空的错误信息处理
                if (warningList.Count > 0)
                {
                    m_Logger.Info("拼接被委托人为空错误信息 开始");
                    // One fixed line, however many rows have empty names; it always comes first
                    // because warnErrorInfo was empty just before.
                    warnErrorInfo = "● 被委托人姓名不能为空，请检查！";
                    m_Logger.Info("拼接被委托人为空错误信息 结束");
                }

                //被委托人格式错误信息处理
                if (certificateList.Count > 0)
                {
                    m_Logger.Info("拼接被委托人证件号码格式错误 开始");
                    for (int j = 0; j < certificateList.Count; j++)
                    {
                        if (string.IsNullOrEmpty(warnErrorInfo))
                        {
                            // The first message in the text gets no leading line break; later ones
                            // are added after "\r\n".
                            warnErrorInfo = "● \"" + certificateList.ElementAt(j).warningInfo + "\"被委托人证件号码格式错误，请检查！";
                        }
                        else
                        {
                            warnErrorInfo = warnErrorInfo + "\r\n● \"" + certificateList.ElementAt(j).warningInfo + "\"被委托人证件号码格式错误，请检查！";
                        }
                    }
                    m_Logger.Info("拼接被委托人证件号码格式错误 结束");
                }

                //被委托人与委托人信息相同错误信息处理
                if (holderInfoList.Count > 0)
                {
                    m_Logger.Info("拼接被委托人与委托人姓名，证件号码相同 开始");
                    for (int j = 0; j < holderInfoList.Count; j++)
                    {
                        if (string.IsNullOrEmpty(warnErrorInfo))
                        {
                            // Quotes the proxy's name so the user can find the row that matches
                            // the holder.
                            warnErrorInfo = "● \"" + holderInfoList.ElementAt(j).warningInfo + "\"被委托人与委托人信息相同，请检查！";
                        }
                        else
                        {
                            warnErrorInfo = warnErrorInfo + "\r\n● \"" + holderInfoList.ElementAt(j).warningInfo + "\"被委托人与委托人信息相同，请检查！";
                        }
                    }
                    m_Logger.Info("拼接被委托人与委托人姓名，证件号码相同 结束");
                }

                //被委托人重复错误信息处理
                if (repeatedList.Count > 0)
                {
                    m_Logger.Info("拼接被委托人信息重复 开始");
                    for (int j = 0; j < repeatedList.Count; j++)
                    {
                        if (string.IsNullOrEmpty(warnErrorInfo))
                        {
                            // Names the earlier of the duplicate rows, once for each pair found.
                            warnErrorInfo = "● \"" + repeatedList.ElementAt(j).warningInfo + "\"被委托人信息录入重复，请检查！";
                        }
                        else
                        {
                            warnErrorInfo = warnErrorInfo + "\r\n● \"" + repeatedList.ElementAt(j).warningInfo + "\"被委托人信息录入重复，请检查！";
                        }
                    }
                    m_Logger.Info("拼接被委托人信息重复 结束");
                }
                m_Logger.Info("拼接错误信息 结束");
            }
        }

    }
}
