/*
 * Runs a loopback TCP server on a port the OS picks, so that tests can talk to a scripted peer.
 * The constructor queues the canned replies, starts listening and gives each accepted connection
 * its own background thread. Each connection splits incoming text into commands and records each
 * one in Received. It then writes back the next queued reply, if there is one. Received and
 * Replies are shared by all connections and guarded by a lock on Received. Dispose stops the
 * listener, so the blocking accept call throws and the accept loop ends.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>A TCP peer on 127.0.0.1 that records what it is sent and answers from a queue.</summary>
    public sealed class Peer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Received = new List<string>();
        public readonly Queue<string> Replies = new Queue<string>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public Peer(params string[] replies)
        {
            foreach (var r in replies) Replies.Enqueue(r);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Talk(client)) { IsBackground = true }.Start();
                }
            }
            catch { }
        }

        void Talk(TcpClient client)
        {
            var s = client.GetStream();
            var buf = new byte[4096];
            var pending = "";
            try
            {
                int n;
                while ((n = s.Read(buf, 0, buf.Length)) > 0)
                {
                    pending += Encoding.UTF8.GetString(buf, 0, n);
                    int end;
                    // The end character depends on how the buffer starts: "#ls*" waits for '*' and
                    // "emc:getfreq?;" waits for ';'. A ';' inside a '#' command therefore does not
                    // split it, so "#a;b*" comes out as one command.
                    while ((end = pending.IndexOf(pending.StartsWith("#") ? '*' : ';')) >= 0)
                    {
                        string cmd = pending.Substring(0, end + 1);
                        pending = pending.Substring(end + 1);
                        string reply;
                        lock (Received)
                        {
                            Received.Add(cmd);
                            reply = Replies.Count > 0 ? Replies.Dequeue() : "";
                        }
                        // When the queue is empty the reply is "", and nothing is written back.
                        if (reply.Length > 0)
                        {
                            var b = Encoding.UTF8.GetBytes(reply);
                            s.Write(b, 0, b.Length);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>A socket to this peer, opened the way the program opens one.</summary>
        public Socket Connect() => usbLan.commonModule.openConnectTCP("127.0.0.1", "127.0.0.1", Port);

        public void Dispose() => listener.Stop();

        /// <summary>A port on 127.0.0.1 that was free a moment ago: a connection to it is refused.</summary>
        public static int ClosedPort()
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            return port;
        }
    }
}
