using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json.Linq;
using SolnoLor.Business.Services.Home;
using VOCore.Services;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// Helpers shared by the DAOs, services and view models.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Shows a message box and returns the answer: (message, button, [title, ok, cancel, yes, no]).
        /// By default the VOUI box on the UI thread; tests set their own to answer prompts.
        /// </summary>
        public static Func<string, MessageBoxButton, string[], MessageBoxResult> MessageBoxHandler { get; set; } = ShowBox;

        /// <summary>
        /// True when the DataSet holds no rows: null, no table, or an empty first table.
        /// </summary>
        public static bool JudgeDs(DataSet ds)
        {
            return ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0;
        }

        public static MessageBoxResult ShowMessage(string message, MessageBoxButton button = MessageBoxButton.OK, string okTooltip = "温馨提示",
            string okContent = "确认", string cancelContent = "取消", string yesContent = "是", string noContent = "否")
        {
            return MessageBoxHandler(message, button, new string[] { okTooltip, okContent, cancelContent, yesContent, noContent });
        }

        /// <summary>
        /// For worker threads: the box is shown on the UI thread and the caller waits for the answer.
        /// </summary>
        public static MessageBoxResult showMessageAsync(string message, Constant.MESSAGE_BUTTONS buttons = Constant.MESSAGE_BUTTONS.CONFIRM, string title = "温馨提示")
        {
            return ShowMessage(message, buttons == Constant.MESSAGE_BUTTONS.YESNO ? MessageBoxButton.YesNo : MessageBoxButton.OK, title);
        }

        public static MessageBoxResult showMessageAsync(string message, MessageBoxButton button, string okTooltip,
            string okContent, string cancelContent, string yesContent, string noContent)
        {
            return ShowMessage(message, button, okTooltip, okContent, cancelContent, yesContent, noContent);
        }

        private static MessageBoxResult ShowBox(string message, MessageBoxButton button, string[] texts)
        {
            return Application.Current.Dispatcher.Invoke(() => VOUI.Controls.MessageBoxWindow.Show(
                Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow,
                message, texts[0], button, texts[0], texts[1], texts[2], texts[3], texts[4]));
        }

        /// <summary>
        /// Closes the open window whose DataContext is the given view model.
        /// </summary>
        public static void CloseWin(object viewModel)
        {
            foreach (Window window in Application.Current.Windows.OfType<Window>().Where(w => w.DataContext == viewModel).ToList())
            {
                window.Close();
            }
        }

        /// <summary>
        /// The value under key as a string; null when the key is missing or null (callers test for
        /// null, a missing number reads as 0, a top-level motion keeps a null father_motion_id).
        /// </summary>
        public static string GetMapStringValue(JToken token, string key)
        {
            JToken value = token[key];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        /// <summary>
        /// Form POST; returns the response body, "" when it is empty. A failed request throws.
        /// </summary>
        public static string HttpCheckPost(string url, Dictionary<string, string> formData, Encoding encoding, int timeOut)
        {
            return new HTTPRequestService().HttpPost(url, formData, encoding, timeOut);
        }

        /// <summary>
        /// Server messages mark line breaks with &lt;br&gt;.
        /// </summary>
        public static string convertBr(string text)
        {
            return text == null ? null : text.Replace("<br/>", Environment.NewLine).Replace("<br>", Environment.NewLine);
        }

        /// <summary>
        /// Strips the "," group separators of a formatted count.
        /// </summary>
        public static string FrameCntCharConversion(string count)
        {
            return count == null ? null : count.Replace(",", "");
        }

        /// <summary>
        /// Full-width to half-width: U+FF01..U+FF5E become U+0021..U+007E, U+3000 a space.
        /// </summary>
        public static string ToDBC(string text)
        {
            char[] c = text.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == '\u3000')
                {
                    c[i] = ' ';
                }
                else if (c[i] >= '\uFF01' && c[i] <= '\uFF5E')
                {
                    c[i] = (char)(c[i] - 0xFEE0);
                }
            }
            return new string(c);
        }

        public static string UrlEncode(string text)
        {
            return text == null ? null : Uri.EscapeDataString(text);
        }

        /// <summary>
        /// Null string properties become "" so the serialised request carries every field.
        /// </summary>
        public static void setEntityNullProperty<T>(ref T entity)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                if (property.PropertyType == typeof(string) && property.CanRead && property.CanWrite && property.GetValue(entity, null) == null)
                {
                    object boxed = entity;
                    property.SetValue(boxed, "", null);
                    entity = (T)boxed;
                }
            }
        }

        /// <summary>
        /// Back on the meeting list, the meeting that was open is handed back to the cloud
        /// (its progress is uploaded, which releases the lock).
        /// </summary>
        public static void UnlockMeetingOnExit()
        {
            if (!string.IsNullOrEmpty(Context.currentMeetingID))
            {
                new ProgressUploadOnExitService().doUploadProgressSingle();
            }
        }

        /// <summary>
        /// The first visual descendant of type T, depth first.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? GetVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
