/*
 * Extends List<T> with a method that appends a whole list and a static read that checks its
 * bounds. The tree code below uses AddAll to gather ancestor and descendant nodes.
 */
using System.Collections.Generic;
using System.Linq;

namespace SolnoLor.Business.Common.Services
{
    /// <summary>
    /// 数组继承封装类
    /// </summary>
    public class ListExtA<T> : List<T>
    {
        /// <summary>
        /// 将指定数组中的所有元素追加到当前列表的末尾。
        /// </summary>
        /// <param name="addlist">作为其元素应插入到当前列表末尾的列表。数组本身不能为null，但可以包含设置为null的元素。</param>
        public void AddAll(List<T> addlist)
        {
            for (int i = 0; i < addlist.Count; i++)
            {
                // Elements are appended one at a time in source order. A null addlist throws when
                // Count is read.
                Add(addlist.ElementAt(i));
            }
        }

        // 取特定下标的元素
        public static T Get(List<T> list, int nIndex = 0)
        {
            // An out-of-range index returns default(T) instead of throwing. For a three-item list,
            // index 3 or -1 gives null for reference types.
            if (nIndex >= list.Count || nIndex < 0)
            {
                return default(T);
            }

            return list.ElementAt(nIndex);
        }
    }
}
