using System.Globalization;

namespace SolnoLor.Business.Common.Services
{
    /// <summary>
    /// 数值空值处理
    /// Turns the figures typed or shown on screen into numbers: group separators ("1,234") are
    /// accepted, and blank or non-numeric text gives 0 (or null for the nullable form).
    /// </summary>
    public static class ComDecisNullServices
    {
        /// <summary>
        /// 字符串转decimal（空值、非数字时为0）
        /// </summary>
        public static decimal getStringData(string value)
        {
            return getStringDataIn(value) ?? 0;
        }

        /// <summary>
        /// 字符串转decimal?（空值、非数字时为null，即未录入）
        /// </summary>
        public static decimal? getStringDataIn(string value)
        {
            decimal result;
            if (string.IsNullOrWhiteSpace(value)
                || !decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// decimal?转decimal（null时为0）
        /// </summary>
        public static decimal getDecimalDataIn(decimal? value)
        {
            return value ?? 0;
        }

        /// <summary>
        /// 字符串转double（空值、非数字时为0）
        /// </summary>
        public static double getStringDataDou(string value)
        {
            double result;
            if (string.IsNullOrWhiteSpace(value)
                || !double.TryParse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return 0;
            }
            return result;
        }
    }
}
