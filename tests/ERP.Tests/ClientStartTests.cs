/*
 * Checks the client as the shared Client fixture leaves it after start-up: the window title and
 * icon, a label paper line in paper.ini under the fixture's folder, the paper, width and printer
 * selections, the first log row in the grid, a listener on local port 8080, and a ClientPID of
 * twelve uppercase hex characters. Control reads go through the fixture's OnUi.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace ERP.Tests
{
    [Collection("Client")]
    public class ClientStartTests
    {
        private readonly ClientFixture client;

        public ClientStartTests(ClientFixture client)
        {
            this.client = client;
        }

        [Fact]
        public void StartShowsUnitPapersPrintersAndService()
        {
            string title = client.OnUi(f => f.Text);
            Assert.Equal("GalriNex Ver1.0.0.0 单位【C001】", title);
            Assert.NotNull(client.OnUi(f => f.Icon));
            Assert.Contains("条码标签,3,1,0,0", File.ReadAllLines(Path.Combine(client.Folder, "paper.ini")));
            ComboBox papers = client.Control<ComboBox>("comboBox2");
            Assert.Equal(9, client.OnUi(f => papers.Items.Count));
            Assert.Equal("A4", client.OnUi(f => papers.Text));
            Assert.Equal("21", client.OnUi(f => client.Control<TextBox>("txtW").Text));
            ComboBox printers = client.Control<ComboBox>("lstPrinter");
            Assert.Equal("PDF", client.OnUi(f => printers.Text));
            DataGridView grid = client.Control<DataGridView>("dGrid");
            Assert.Equal("智印客户端本地服务启动成功", client.OnUi(f => grid.Rows[0].Cells[3].Value));
            using (TcpClient tcp = new TcpClient("127.0.0.1", 8080)) Assert.True(tcp.Connected);
            Assert.Matches("^[0-9A-F]{12}$", client.Form.ClientPID);
        }
    }
}
