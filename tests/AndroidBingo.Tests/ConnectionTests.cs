/*
 * Checks that RWConnection.BWrite with true as its second argument returns only once the reply to
 * its own request has arrived, and that server pushes sent before that reply have already gone
 * through the handler, in order. A loopback listener plays the server: it reads up to the client's
 * '>' and then writes two pushes and a reply, with the reply split across two writes 200 ms apart.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace AndroidBingo.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void AWaitingRequestReturnsOnlyAfterItsOwnReplyAndPushesBeforeItAreHandled()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // connecting.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    while (stream.ReadByte() != '>') { }
                    // Two pushes, then the reply, the last one cut in two as TCP may deliver it.
                    foreach (var part in new[] { "jackpot$7#>", "refresh$True#>", "boardN", "um$1,2#>" })
                    {
                        stream.Write(Encoding.UTF8.GetBytes(part));
                        Thread.Sleep(200);
                    }
                }
            });
            var handled = new List<string>();
            RWConnection.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, msg => { lock (handled) handled.Add(msg); });
            RWConnection.BWrite("boardNum", true);
            string[] handledOnReturn;
            // The snapshot is taken right after BWrite returns, so it holds only what had been
            // handled by then; the lock is needed because the handler adds from another thread.
            lock (handled)
                handledOnReturn = handled.ToArray();
            // Waiting for the server first lets every part be written before the connection
            // closes.
            server.Wait();
            RWConnection.Close();
            listener.Stop();
            Assert.Equal(new[] { "jackpot$7", "refresh$True", "boardNum$1,2" }, handledOnReturn);
        }
    }
}
