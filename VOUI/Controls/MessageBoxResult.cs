/*
 * What MessageBoxWindow.Show returns: the clicked button's value, or Close or Cancel.
 */
namespace VOUI.Controls
{
    /// <summary>
    /// 消息框的返回结果（Close：关闭了只有确认按钮的消息框）
    /// </summary>
    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        Close
    }
}
