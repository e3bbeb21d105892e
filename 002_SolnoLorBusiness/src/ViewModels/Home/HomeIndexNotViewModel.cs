/*
 * Backs the page shown when there is no meeting. It exposes one command, which hands
 * Constant.YD_HOME_PAGE to Process.Start. The constructor wires the command, and no other state is
 * kept.
 */
using log4net;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Diagnostics;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Home;

namespace SolnoLor.Business.ViewModels.Home
{
    public class HomeIndexNotViewModel : BindableBase
    {
        #region 公共属性

        /// 登录云动按钮方法
        public DelegateCommand YDLoginCommand { get; private set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HomeIndexNotViewModel()
        {
            YDLoginCommand = new DelegateCommand(YDLogin);
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 登录云动
        /// </summary>
        void YDLogin()
        {
            // Line feeds and carriage returns are stripped first, so a configured value that
            // carries stray line breaks is passed without them.
            Process.Start(new ProcessStartInfo(Constant.YD_HOME_PAGE.Replace("\n", string.Empty).Replace("\r", string.Empty)));
        }

        #endregion
    }
}
