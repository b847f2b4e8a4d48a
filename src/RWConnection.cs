using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AndroidBingo
{
    /// <summary>
    /// The TCP link to the game server. Every message, either way, ends with "#>"; a reply starts
    /// with its request's command word (the text before the first '$' or '#'). Messages are handed
    /// to the dispatcher on the receive thread.
    /// </summary>
    static class RWConnection
    {
        const string END = "#>";
        /// <summary>
        /// How long a waiting request waits for its reply at most.
        /// </summary>
        const int WAIT_MS = 10000;

        public static bool IsWaiting;
        /// <summary>
        /// The last request sent.
        /// </summary>
        public static string prevStr;

        static NetworkStream stream;
        static Action<string> dispatch;
        static string waitCommand;
        static readonly ManualResetEvent replied = new ManualResetEvent(false);
        static readonly object writeLock = new object();

        public static void Connect(string host, int port, Action<string> pDispatch)
        {
            Close();
            TcpClient client = new TcpClient();
            client.Connect(host, port);
            UserInfo.Client = client;
            stream = client.GetStream();
            dispatch = pDispatch;
            Thread receiver = new Thread(Receive);
            receiver.IsBackground = true;
            receiver.Start(stream);
        }

        public static void Close()
        {
            if (UserInfo.Client != null)
                UserInfo.Client.Close();
            UserInfo.Client = null;
            stream = null;
        }

        static string Command(string msg)
        {
            int i = msg.IndexOfAny(new[] { '$', '#' });
            return i < 0 ? msg : msg.Substring(0, i);
        }

        /// <summary>
        /// Sends one request. With wait, returns after the server's reply has been handled (or after
        /// WAIT_MS, or when the link drops).
        /// </summary>
        public static void BWrite(string msg, bool wait)
        {
            NetworkStream s = stream;
            if (s == null)
                return;
            byte[] data = Encoding.UTF8.GetBytes(msg + END);
            lock (writeLock)
            {
                if (wait)
                {
                    waitCommand = Command(msg);
                    replied.Reset();
                    IsWaiting = true;
                }
                prevStr = msg;
                try
                {
                    s.Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                    IsWaiting = false;
                    return;
                }
            }
            if (wait)
            {
                replied.WaitOne(WAIT_MS);
                IsWaiting = false;
            }
        }

        public static void SendError(string text)
        {
            BWrite("error$" + text, false);
        }

        static void Receive(object state)
        {
            NetworkStream s = (NetworkStream)state;
            Decoder decoder = Encoding.UTF8.GetDecoder();
            StringBuilder buffer = new StringBuilder();
            byte[] bytes = new byte[4096];
            char[] chars = new char[4096];
            try
            {
                int read;
                while ((read = s.Read(bytes, 0, bytes.Length)) > 0)
                {
                    buffer.Append(chars, 0, decoder.GetChars(bytes, 0, read, chars, 0));
                    string text = buffer.ToString();
                    int end;
                    while ((end = text.IndexOf(END)) >= 0)
                    {
                        string msg = text.Substring(0, end);
                        text = text.Substring(end + END.Length);
                        try
                        {
                            dispatch(msg);
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("RWConnection: " + msg + " : " + e.Message);
                        }
                        if (IsWaiting && Command(msg) == waitCommand)
                        {
                            IsWaiting = false;
                            replied.Set();
                        }
                    }
                    buffer.Clear().Append(text);
                }
            }
            catch (Exception)
            {
            }
            // The link is gone: nobody waits for a reply that can't come.
            IsWaiting = false;
            replied.Set();
        }
    }
}
