// Stand-in for the EMC RF benchtop amplifier (a device that can't be had here): its LAN port (TCP on
// 127.0.0.1) and its USB-serial port (the device side of a socat pty pair), with one shared state.
// After "StartUpdateFW;" the serial side acts as the STM32 UART boot loader until a text byte comes.
// Usage: mono EmcAmplifier.exe [tcpPort=5100] [devicePtyPath]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EmcAmplifier
{
    static class Program
    {
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591); // one char per byte

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5100;
            var device = new Device(port);
            if (args.Length > 1)
                new Thread(() => SerialLoop(device, args[1])) { IsBackground = true }.Start();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("EmcAmplifier stand-in: TCP 127.0.0.1:" + port + (args.Length > 1 ? ", serial " + args[1] : ""));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => ServeTcp(device, client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Takes one whole command off the front of pending: "...;" or "#...*".</summary>
        static string NextCommand(StringBuilder pending)
        {
            string s = pending.ToString();
            int semi = s.IndexOf(';'), hash = s.IndexOf('#');
            int end = hash >= 0 && (semi < 0 || hash < semi) ? s.IndexOf('*', hash) : semi;
            if (end < 0) return null;
            pending.Remove(0, end + 1);
            return s.Substring(0, end + 1);
        }

        static void ServeTcp(Device device, TcpClient client)
        {
            using (client)
            {
                client.NoDelay = true;
                NetworkStream s = client.GetStream();
                var pending = new StringBuilder();
                var buf = new byte[4096];
                int n;
                try
                {
                    while ((n = s.Read(buf, 0, buf.Length)) > 0)
                    {
                        pending.Append(Latin1.GetString(buf, 0, n));
                        string cmd;
                        while ((cmd = NextCommand(pending)) != null)
                        {
                            string reply = device.Handle(cmd);
                            if (!string.IsNullOrEmpty(reply)) { byte[] b = Latin1.GetBytes(reply); s.Write(b, 0, b.Length); }
                        }
                    }
                }
                catch (IOException) { }
            }
        }

        static void SerialLoop(Device device, string path)
        {
            while (File.Exists(path))
            {
                try
                {
                    // Separate read and write streams: a FileStream that writes drops what it has read ahead.
                    using (var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                    using (var output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                        new SerialLink(input, output, device).Run();
                }
                catch (Exception e) { Console.Error.WriteLine("serial: " + e.Message); }
                Thread.Sleep(500);
            }
            Console.Error.WriteLine("serial: " + path + " is gone");
        }
    }

    /// <summary>The device's UART: text commands, or binary boot-loader frames after StartUpdateFW.</summary>
    class SerialLink
    {
        const byte Ack = 0x79;
        readonly Stream input, output;
        readonly Device device;
        bool boot;

        public SerialLink(Stream input, Stream output, Device device) { this.input = input; this.output = output; this.device = device; }

        int Next()
        {
            int b = input.ReadByte();
            if (b < 0) throw new EndOfStreamException("pty closed");
            return b;
        }

        void Skip(int count) { for (int i = 0; i < count; i++) Next(); }

        void Send(params byte[] b) { output.Write(b, 0, b.Length); output.Flush(); }

        public void Run()
        {
            var text = new StringBuilder();
            var idle = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                int b = Next();
                if (idle.ElapsedMilliseconds > 1000) text.Clear(); // a pause drops a broken-off command
                idle.Restart();
                if (boot && BootCommand(b)) continue;
                text.Append((char)b);
                bool end = b == ';' || (b == '*' && text.ToString().Contains("#"));
                if (!end) continue;
                string s = text.ToString(), cmd = b == '*' ? s.Substring(s.LastIndexOf('#')) : s;
                text.Clear();
                string reply = device.Handle(cmd);
                if (cmd.Trim().Equals("StartUpdateFW;", StringComparison.OrdinalIgnoreCase)) boot = true;
                if (!string.IsNullOrEmpty(reply)) Send(Program.Latin1.GetBytes(reply));
            }
        }

        /// <summary>STM32 UART boot loader (AN3155), enough for the upgrade windows. A byte that starts
        /// no boot-loader command ends boot mode (the firmware runs again) and is read as text.</summary>
        bool BootCommand(int b)
        {
            switch (b)
            {
                case 0x7F: Send(Ack); return true;                                         // sync
                case 0x02: Next(); Send(Ack, 0x01, 0x04, 0x14, Ack); return true;          // Get ID: F1 (0x414)
                case 0x73: Next(); Send(Ack); Send(Ack); return true;                      // write unprotect
                case 0x43:                                                                  // erase: FF 00, or N pages + XOR
                    Next(); Send(Ack);
                    int pages = Next();
                    Skip(pages == 0xFF ? 1 : pages + 2);
                    Send(Ack); return true;
                case 0x44:                                                                  // extended erase: FFFx XOR, or N pages (2 bytes each) + XOR
                    Next(); Send(Ack);
                    int n = Next() << 8 | Next();
                    Skip(n >= 0xFFF0 ? 1 : (n + 1) * 2 + 1);
                    Send(Ack); return true;
                case 0x31:                                                                  // write memory
                    Next(); Send(Ack);
                    Skip(5); Send(Ack);                                                     // 4 address bytes + XOR
                    Skip(Next() + 2); Send(Ack);                                            // [len-1][data][XOR]
                    return true;
                default: boot = false; return false;
            }
        }
    }
}
