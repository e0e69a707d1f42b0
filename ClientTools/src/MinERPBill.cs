/*
 * Plain data for bill printing: header fields as DBField/Value pairs, column titles, and rows of
 * cells. The arrays start empty rather than null, so a bill lacking a part reads as zero length.
 */
namespace GalriNex
{
    /// <summary>
    /// 云端返回的单据打印数据
    /// </summary>
    public class MinERPBill
    {
        public MinERPBillField[] Header = new MinERPBillField[0];
        public MinERPBillRowTitle[] RowTitle = new MinERPBillRowTitle[0];
        public MinERPBillRow[] Rows = new MinERPBillRow[0];
    }

    public class MinERPBillField
    {
        public string DBField;
        public string Value;
    }

    public class MinERPBillRowTitle
    {
        public string Title;
    }

    public class MinERPBillRow
    {
        public MinERPBillField[] Cells = new MinERPBillField[0];
    }
}
