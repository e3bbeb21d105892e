using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace VOCore.Services
{
    /// <summary>
    /// IDialogService over the WPF file dialogs: "" (a null list for the multi-file form) when the
    /// user cancels; the save dialogs suggest the meeting name as the file name.
    /// </summary>
    public class DialogService : IDialogService
    {
        public List<string> ExecuteMultiFileDialog(object owner, string extFilter)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = extFilter, Multiselect = true };
            return Show(dialog, owner) ? dialog.FileNames.ToList() : null;
        }

        public string ExecuteSingleFileDialog(object owner, string extFilter)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = extFilter };
            return Show(dialog, owner) ? dialog.FileName : "";
        }

        public string SaveSingleFileDialog(object owner, string extFilter, string meetingName)
        {
            SaveFileDialog dialog = new SaveFileDialog { Filter = extFilter, FileName = meetingName };
            return Show(dialog, owner) ? dialog.FileName : "";
        }

        public string SaveWordFileDialog(object owner, string extFilter, string meetingName)
        {
            return SaveSingleFileDialog(owner, extFilter, meetingName);
        }

        private static bool Show(CommonDialog dialog, object owner)
        {
            Window window = owner as Window;
            return (window == null ? dialog.ShowDialog() : dialog.ShowDialog(window)) == true;
        }
    }
}
