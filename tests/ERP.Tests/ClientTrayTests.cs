/*
 * Takes the client window through hiding to the tray, restoring from a tray double-click,
 * minimising, and exiting from the tray menu. It then checks that port 8080 refuses connections.
 * Each visibility check polls through Until, because these state changes land later. The finally
 * block stops and starts the fixture, so later tests in the Client collection get a running client
 * even though the exit ended its UI thread.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Job C11: tray and exit (minimising goes through the window manager).</summary>
    [Collection("Client")]
    public class ClientTrayTests
    {
        private readonly ClientFixture client;

        public ClientTrayTests(ClientFixture client)
        {
            this.client = client;
        }

            //window state changes go through the window manager
            private bool Until(Func<ClientTools.frmMain, bool> state)
            {
                // Polls up to 50 times, 100 ms apart, so about five seconds. It then reads the
                // state once more, so a change that lands after the last sleep still counts.
                for (int i = 0; i < 50 && !client.OnUi(state); i++) Thread.Sleep(100);
                return client.OnUi(state);
            }

        [Fact]
        public void C11_CloseAndMinimiseHideToTrayAndExitStopsTheService()
        {
            try
            {
                client.Ui(f => f.Close());
                Assert.True(Until(f => !f.Visible));
                Assert.True(client.Control<NotifyIcon>("notifyIcon1").Visible);
                // The hidden client still answers a ChangeAccount request with a reply containing
                // errcode.
                Assert.Contains("errcode", client.Get("?action=ChangeAccount&CID=" + ClientFixture.Unit));
                // The double-click handler is non-public, so reflection invokes it with a null
                // sender and a left-button, two-click event.
                MethodInfo trayDoubleClick = typeof(ClientTools.frmMain).GetMethod("notifyIcon1_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                client.Ui(f => trayDoubleClick.Invoke(f, new object[] { null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) }));
                Assert.True(Until(f => f.Visible));
                client.Ui(f => f.WindowState = FormWindowState.Minimized);
                Assert.True(Until(f => !f.Visible));
                // BeginInvoke queues the click without waiting for it, because the exit ends the
                // UI thread. The next line then waits up to ten seconds for that thread to finish.
                client.Form.BeginInvoke((Action)(() => client.Control<ToolStripMenuItem>("menuExit").PerformClick()));
                Assert.True(client.UiThread.Join(10000));
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 8080));
            }
            finally
            {
                client.Stop();
                client.Start();
            }
        }
    }
}
