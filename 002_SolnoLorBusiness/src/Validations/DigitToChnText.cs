/*
 * Spells a decimal digit string in Chinese capital numerals: the integer part is read in
 * four-digit sections with place units and section names, and the fraction is read digit by digit
 * after 点.
 */
using System.Text;

namespace SolnoLor.Business.Validations
{
    /// <summary>
    /// 数字转换为中文大写（壹贰叁…），如 10203 → 壹万零贰佰零叁
    /// </summary>
    public class DigitToChnText
    {
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] Units = { "", "拾", "佰", "仟" };
        private static readonly string[] Sections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// digits: 非负整数，可带小数（小数部分逐位读，如 1.5 → 壹点伍）。
        /// isMoney: 为true时按金额在末尾加“元整”。
        /// </summary>
        public string Convert(string digits, bool isMoney)
        {
            string[] parts = digits.Trim().Split('.');
            // Leading zeros are dropped, so "0" or an empty integer part leaves nothing to read,
            // and the check further down turns that into a single 零.
            string integer = parts[0].TrimStart('0');
            StringBuilder sb = new StringBuilder();
            // The zero flag folds a run of zeros into one 零, which is written only when a later
            // nonzero digit follows. For example, 10203 gives 壹万零贰佰零叁, and 1000 gives 壹仟.
            bool zero = false;
            for (int i = 0; i < integer.Length; i++)
            {
                int pos = integer.Length - 1 - i;
                int d = integer[i] - '0';
                if (d == 0)
                {
                    zero = true;
                }
                else
                {
                    if (zero && sb.Length > 0)
                    {
                        sb.Append(Digits[0]);
                    }
                    zero = false;
                    sb.Append(Digits[d]).Append(Units[pos % 4]);
                }
                // 每四位一节，节内有数字才加节名（万、亿）
                if (pos % 4 == 0 && pos > 0 && integer.Substring(System.Math.Max(0, i - 3), System.Math.Min(4, i + 1)).Trim('0').Length > 0)
                {
                    // The substring is the section that ends at this digit. So 100000000 gets 亿,
                    // but its all-zero 万 section gets no name.
                    sb.Append(Sections[pos / 4]);
                }
            }
            if (sb.Length == 0)
            {
                sb.Append(Digits[0]);
            }
            // Trailing fraction zeros are trimmed, so 1.50 reads 壹点伍 and 2.00 reads 贰 with no 点.
            if (parts.Length > 1 && parts[1].TrimEnd('0').Length > 0)
            {
                sb.Append("点");
                foreach (char c in parts[1].TrimEnd('0'))
                {
                    sb.Append(Digits[c - '0']);
                }
            }
            return isMoney ? sb.Append("元整").ToString() : sb.ToString();
        }
    }
}
