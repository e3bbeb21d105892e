using Prism.Events;
using System;

namespace VOCore.Events
{
    /// <summary>
    /// 状态栏显示的消息状态更新
    /// </summary>
    public class StatusBarMessageUpdateEvent : PubSubEvent<String>
    {
    }
}
