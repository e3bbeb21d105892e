/*
 * Declares file-dialog operations for opening one or several files and for choosing save paths,
 * each given an owner and extension filter.
 */
using System.Collections.Generic;

namespace VOCore.Services
{
    public interface IDialogService
    {
        List<string> ExecuteMultiFileDialog(object owner, string extFilter);
        string ExecuteSingleFileDialog(object owner, string extFilter);
        string SaveSingleFileDialog(object owner, string extFilter, string meetingName);
        string SaveWordFileDialog(object owner, string extFilter, string meetingName);
    }
}
