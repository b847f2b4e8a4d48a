/*
 * Starts the game with no server, checks that the server list shows two rows in order, then clicks
 * the second row and expects that address in the output and the list window enabled again.
 */
using System.Linq;
using AndroidBingo.UI;
using Xunit;

namespace AndroidBingo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheServerListAndReportsAFailedConnection()
        {
            using (var host = new GameHost(withServer: false))
            {
                var serverSelectWin = GameHost.Get<ServerSelectWindow>(host.Game, "serverSelectWin");
                var rows = host.OnGame(() => serverSelectWin.Controls.OfType<ServerInfoPnl>().ToList());
                Assert.Equal(new[] { "cylaro", "local" }, rows.Select(r => r.ServerName));

                host.Click(rows[1]);
                host.WaitForOutput("127.0.0.1:19157");
                // The test goes on to check the stored host only once the window is enabled again.
                host.WaitUntil(() => serverSelectWin.IsEnabled);
                Assert.Equal("127.0.0.1", UserInfo.ServerHost);
            }
        }
    }
}
