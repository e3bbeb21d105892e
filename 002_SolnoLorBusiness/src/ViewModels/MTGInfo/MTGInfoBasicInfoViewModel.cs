/*
 * Shows the meeting's basic information and moves the wizard on to roster import. The injected
 * service fills BaseInfo once, at construction. The next command records ROSTER_IMPORT progress
 * and then chooses which roster view to show, based on whether holders were already imported.
 */
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services;
using SolnoLor.Business.Services.MTGInfo;
using Prism.Commands;
using Prism.Regions;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    public class MTGInfoBasicInfoViewModel : ViewModelBase
    {
        #region 成员变量
        private MTGInfoBasicInfoService    _basicInfoService;
        private MTGInfoBasicInfoDTO        _basicInfoDTO;
        public MTGInfoBasicInfoDTO BaseInfo
        {
            get { return _basicInfoDTO; }
            set { SetProperty(ref this._basicInfoDTO, value); }
        }
        public DelegateCommand NextCmd { get; private set; }
        #endregion
        
        public MTGInfoBasicInfoViewModel(MTGInfoBasicInfoService service)
        {
            m_Logger.Info("会议基本信息 构造函数 开始");

            // The DTO is filled by ref straight into the backing field before any view binds, so
            // the BaseInfo setter and its change notification take no part in the initial load.
            this._basicInfoService = service;
            //prism的命令绑定
            this.NextCmd = new DelegateCommand(this.nextEvent);

            //从数据库里获取信息
            _basicInfoService.getBaseInfo(ref _basicInfoDTO);
        }
        public void nextEvent()
        {
            m_Logger.Info("会议基本信息 下一步事件 开始");
            ComProcessServices comProcessService = new ComProcessServices();
            //更新会议进度
            comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.ROSTER_IMPORT, true);

            // When the service reports the holder import status as true, the after-import view is
            // shown instead of the view for choosing an import method.
            if (this._basicInfoService.getImportHolderStatus())
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAfterImport");
            }
            else
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoRosterImport");
            }
        }
    }
}
