/*
 * Maps each character to an initial letter by its GB2312 code. The two bytes form one number,
 * which is looked up among the ascending range starts in Areas, and the matching index picks the
 * letter from Letters. Characters that encode to fewer than two bytes, and codes outside every
 * range, are copied unchanged.
 */
using System.Text;

namespace ERPBaseLib
{
    /// <summary>
    /// 汉字拼音首字母
    /// </summary>
    public class CnPingyin
    {
        //GB2312一级汉字各声母的起始区位码
        private static readonly int[] Areas = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string PinyinString(string text)
        {
            if (text == null) return "";
            Encoding gb = Encoding.GetEncoding("GB2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length < 2) { sb.Append(c); continue; }
                int code = b[0] * 256 + b[1];
                char letter = c;
                for (int i = 0; i < Letters.Length; i++)
                {
                    // Areas has one entry more than Letters, so Areas[i + 1] exists as the end of
                    // the last range.
                    if (code >= Areas[i] && code < Areas[i + 1]) { letter = Letters[i]; break; }
                }
                sb.Append(letter);
            }
            return sb.ToString();
        }
    }
}
