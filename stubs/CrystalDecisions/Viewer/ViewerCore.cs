// Stand-in for SAPBusinessObjects.WPF.Viewer.ViewerCore (SAP, not served): setting ReportSource
// shows the report in its viewer.
namespace SAPBusinessObjects.WPF.Viewer
{
    public class ViewerCore
    {
        private readonly CrystalReportsViewer _viewer;
        private object _reportSource;

        internal ViewerCore(CrystalReportsViewer viewer)
        {
            _viewer = viewer;
        }

        public object ReportSource
        {
            get { return _reportSource; }
            set
            {
                _reportSource = value;
                _viewer.ShowReport(value);
            }
        }
    }
}
