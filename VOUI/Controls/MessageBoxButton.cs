/*
 * Chooses which buttons MessageBoxWindow.Show makes visible.
 */
namespace VOUI.Controls
{
    /// <summary>
    /// 消息框显示的按钮组合
    /// </summary>
    public enum MessageBoxButton
    {
        OK,
        /// <summary>
        /// An alias with the same value as OK, 0.
        /// </summary>
        Ok = OK,
        /// <summary>
        /// Counting goes on from Ok, so this is 1.
        /// </summary>
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
