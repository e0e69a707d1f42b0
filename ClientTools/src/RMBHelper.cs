/*
 * Writes a decimal amount in Chinese uppercase money words: CmycurD splits it into sign, whole
 * yuan and cents, IntegerPart reads the yuan four digits at a time, and jiao and fen are appended
 * after.
 */
using System;

namespace GalriNex
{
    /// <summary>
    /// 人民币金额大写
    /// </summary>
    public class RMBHelper
    {
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] PosUnits = { "仟", "佰", "拾", "" };
        private static readonly string[] GroupUnits = { "", "万", "亿", "万亿" };

        public static string CmycurD(decimal num)
        {
            string sign = num < 0 ? "负" : "";
            // Banker's rounding to two places comes first, so 12.345 gives 12.34, cents 34, jiao 3
            // and fen 4.
            num = Math.Round(Math.Abs(num), 2);
            long yuan = (long)Math.Floor(num);
            int cents = (int)((num - yuan) * 100);
            int jiao = cents / 10, fen = cents % 10;
            string s = IntegerPart(yuan);
            if (s != "") s += "元";
            if (jiao == 0 && fen == 0) return sign + (s == "" ? "零元" : s) + "整";
            // With no jiao, a 零 joins yuan to fen: 5.05 gives 伍元零伍分, while 0.05 gives just 伍分.
            if (jiao > 0) s += Digits[jiao] + "角";
            else if (s != "") s += "零";
            if (fen > 0) s += Digits[fen] + "分";
            return sign + s;
        }

        //按四位一组读出整数部分,组内或组间缺位时补一个"零"
        private static string IntegerPart(long n)
        {
            string text = n.ToString();
            // E.g. 100200 pads to 00100200, which is two groups. Zeros set the flag only once
            // output exists, so the result is 壹拾万零贰佰.
            text = text.PadLeft((text.Length + 3) / 4 * 4, '0');
            int groups = text.Length / 4;
            string s = "";
            bool zero = false;
            for (int g = 0; g < groups; g++)
            {
                string group = text.Substring(g * 4, 4);
                if (group == "0000")
                {
                    if (s != "") zero = true;
                    continue;
                }
                for (int p = 0; p < 4; p++)
                {
                    int d = group[p] - '0';
                    if (d == 0)
                    {
                        if (s != "") zero = true;
                        continue;
                    }
                    if (zero) s += "零";
                    zero = false;
                    s += Digits[d] + PosUnits[p];
                }
                s += GroupUnits[groups - 1 - g];
                zero = false;
            }
            return s;
        }
    }
}
