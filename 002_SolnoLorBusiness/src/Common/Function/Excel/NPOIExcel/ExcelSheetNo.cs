namespace SolnoLor.Business.Common.Function.Excel.NPOIExcel
{
    /// <summary>
    /// 会议结果Excel的Sheet页码（从1开始，与导出时的Sheet顺序相同）
    /// </summary>
    public enum ExcelSheetNo
    {
        No2 = 2,    // 表决结果汇总
        No6 = 6,    // A股表决结果汇总
        No7 = 7     // B股表决结果汇总
    }
}
