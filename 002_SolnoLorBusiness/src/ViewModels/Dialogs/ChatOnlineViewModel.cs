/*
 * Exposes a chat window's title and contact URL for binding. The constructor sets a fixed title
 * and copies Context.contactUrl once, so a later change to Context.contactUrl does not reach an
 * existing instance unless contactUrl is set again.
 */
using Prism.Mvvm;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class ChatOnlineViewModel : BindableBase
    {
        private string _title;
        public string title
        {
               get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private string _contactUrl;
        public string contactUrl
        {
            get { return _contactUrl; }
            set { SetProperty(ref _contactUrl, value); }
        }

        public ChatOnlineViewModel()
        {
            title = "示例信息科技有限公司-对话窗口";
            contactUrl = Context.contactUrl;
        }
    }
}
