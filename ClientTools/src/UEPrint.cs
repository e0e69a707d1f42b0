/*
 * Data classes for a print template: paper name and direction, free items placed by x, y, w and h,
 * and tables with head and body fonts, row heights, column definitions and footer items. The
 * arrays start empty, so a template without items or tables has zero-length arrays rather than
 * null.
 */
namespace GalriNex
{
    /// <summary>
    /// 云端打印模板
    /// </summary>
    public class UEPrint
    {
        public string PrintDirection;
        public string PaperName;
        public UEPrintItem[] Data = new UEPrintItem[0];
        public UEPrintTable[] Table = new UEPrintTable[0];
    }

    /// <summary>
    /// 打印项:Format为text、graph或line
    /// </summary>
    public class UEPrintItem
    {
        public string Title;
        public string Format;
        public string FontName;
        public double FontSize;
        public string FontBold;
        public int x;
        public int y;
        public int w;
        public int h;
    }

    public class UEPrintTable
    {
        public int x;
        public int y;
        public int w;
        public int HeadRowsHeight;
        public string HeadFontName;
        public double HeadFontSize;
        public string HeadFontBold;
        public int BodyRowsHeight;
        public string BodyFontName;
        public double BodyFontSize;
        public string BodyFontBold;
        public int ChineseMoneyLeft;
        public int ChineseMoneyTitleCols;
        public int PageSize;
        public int PageTop;
        public int PageNumX;
        public int PageNumY;
        /// <summary>
        /// Header lists the table's columns, each with its own width, and Footer reuses the
        /// UEPrintItem shape of the free items.
        /// </summary>
        public UEPrintColumn[] Header = new UEPrintColumn[0];
        public UEPrintItem[] Footer = new UEPrintItem[0];
    }

    public class UEPrintColumn
    {
        public string Title;
        public string Bind;
        public int Width;
        public string Padding;
        public string TextAlign;
    }
}
