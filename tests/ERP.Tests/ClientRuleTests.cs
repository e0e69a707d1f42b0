using System.IO;
using System.Linq;
using GalriNex;
using Xunit;

namespace ERP.Tests
{
    /// <summary>The rules the print jobs rest on: capitals, paging of the item table, $ fields.</summary>
    [Collection("Client")]
    public class ClientRuleTests
    {
        private readonly ClientFixture client;

        public ClientRuleTests(ClientFixture client)
        {
            this.client = client;
        }

        [Theory]
        [InlineData("13520", "壹万叁仟伍佰贰拾元整")]
        [InlineData("1234.50", "壹仟贰佰叁拾肆元伍角")]
        [InlineData("0.05", "伍分")]
        [InlineData("100010.07", "壹拾万零壹拾元零柒分")]
        [InlineData("200000003", "贰亿零叁元整")]
        [InlineData("0", "零元整")]
        public void CapitalsReadWholeFractionalAndZeroCrossingAmounts(string amount, string capitals)
        {
            // Zeros between digits read as a single 零 and whole amounts end in 整: 100010.07 gives
            // 壹拾万零壹拾元零柒分, and 0 gives 零元整.
            Assert.Equal(capitals, RMBHelper.CmycurD(decimal.Parse(amount)));
        }

        [Theory]
        [InlineData(8, 1)]
        [InlineData(9, 2)]
        [InlineData(17, 3)]
        public void ItemTablePagesByThePageSizeAndEndsWithTheCapitals(int rows, int pages)
        {
            string bill = File.ReadAllText(Path.Combine(client.Data, "C001/bill/K1001.json"));
            // Cuts the first item row out of the sample bill by its exact layout, and head keeps
            // everything before "Rows"; the bill is rebuilt as P<rows> with that row repeated rows
            // times.
            string row = bill.Substring(bill.IndexOf("{\n   \"Cells\""), bill.IndexOf("},\n  {\n   \"Cells\"") - bill.IndexOf("{\n   \"Cells\"") + 1);
            string head = bill.Substring(0, bill.IndexOf("\"Rows\""));
            File.WriteAllText(Path.Combine(client.Data, "C001/bill/P" + rows + ".json"), head + "\"Rows\":[" + string.Join(",", Enumerable.Repeat(row, rows)) + "]}");
            // pdftotext ends every page with a form feed, so the trailing one is trimmed before
            // splitting.
            string[] printed = client.Pdf(() => client.Get("?action=PrintBill&billid=XSCK&idkey=P" + rows)).TrimEnd('\f').Split('\f');
            Assert.Equal(pages, printed.Length);
            // A page-number line appears only when there is more than one page; the cases put the
            // page break between 8 and 9 rows.
            Assert.Equal(pages > 1 ? "页:" + pages + "/" + pages : null, printed.Last().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("页:")));
            // The capitals appear exactly once, and on the last page.
            Assert.Single(printed, p => p.Contains("人民币:"));
            Assert.Contains("人民币:", printed.Last());
        }

        [Fact]
        public void DollarFieldsAreReplacedFromTheBill()
        {
            Directory.CreateDirectory(Path.Combine(client.Data, "C001/template"));
            File.WriteAllText(Path.Combine(client.Data, "C001/template/RPL.json"), "{\"PrintDirection\":\"\",\"Data\":[{\"Title\":\"A=$=Extra=$ B=$Tel C=$SignName(1) D=$Weight E=$BillKey F=$DAXIE\","
                + "\"Format\":\"text\",\"FontName\":\"Droid Sans Fallback\",\"FontSize\":10,\"FontBold\":\"0\",\"x\":10,\"y\":10,\"w\":0,\"h\":0}]}");
            File.WriteAllText(Path.Combine(client.Data, "C001/bill/R1.json"), "{\"Header\":[{\"DBField\":\"Extra\",\"Value\":\"%E4%B8%ADue%E5%8A%A0ue1\"},{\"DBField\":\"Tel\",\"Value\":\"0571\"},"
                + "{\"DBField\":\"Mobile\",\"Value\":\"139\"},{\"DBField\":\"SignName\",\"Value\":\"Li,Wu\"},{\"DBField\":\"Weight\",\"Value\":\"5\"},{\"DBField\":\"BillKey\",\"Value\":\"R1\"},"
                + "{\"DBField\":\"AllMoney\",\"Value\":\"10.5\"}],\"Rows\":[]}");
            // $Tel is joined to Mobile with a comma, $SignName(1) takes the second name of Li,Wu,
            // $Weight gains kg, and $DAXIE spells AllMoney 10.5 in capitals.
            Assert.Equal("A=中+1 B=0571,139 C=Wu D=5kg E=R1 F=壹拾元伍角", client.Pdf(() => client.Get("?action=PrintBill&billid=RPL&idkey=R1")).Trim());
        }
    }
}
