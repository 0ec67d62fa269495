// Stand-in for the EMC RF benchtop amplifier's firmware (a device that can't be had here): keeps its
// state and answers the text protocol of shared/device-protocol.md. Replies are bare (no ';', no CR/LF).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EmcAmplifier
{
    class Device
    {
        const string Pn = "EMC1840-45", Sn = "SN00001234", Version = "V1.00", Mac = "00-1A-2B-3C-4D-5E";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly int port;
        decimal freq = 18.000m, att = 0.0m, pout = 45.0m, agcLevel = 30.0m;
        bool rf, alc, agc;
        TimeSpan clockOffset = TimeSpan.Zero;
        // Log files in listing order: name like 21043012.937 (first 6 characters yyMMdd) -> lines.
        readonly List<KeyValuePair<string, List<string>>> logs = new List<KeyValuePair<string, List<string>>>();

        public Device(int port)
        {
            this.port = port;
            for (int i = 2; i >= 0; i--)
            {
                DateTime day = DateTime.Today.AddDays(-i).AddHours(12);
                logs.Add(new KeyValuePair<string, List<string>>(day.ToString("yyMMddHH", Inv) + ".93" + i, new List<string> {
                    "A" + day.AddMinutes(1).ToString("yyyyMMddHHmmss", Inv) + ":Power on",
                    "A" + day.AddMinutes(2).ToString("yyyyMMddHHmmss", Inv) + ":RF output on",
                    "A" + day.AddMinutes(3).ToString("yyyyMMddHHmmss", Inv) + ":Temp:OK" }));
            }
        }

        DateTime Now => DateTime.Now + clockOffset;

        /// <summary>One whole command ("...;" or "#...*"); returns the reply, or null for none.</summary>
        public string Handle(string cmd)
        {
            lock (this)
            {
                cmd = cmd.Trim();
                if (cmd.StartsWith("#")) return Log(cmd.TrimStart('#').TrimEnd('*').Trim());
                if (!cmd.EndsWith(";")) return "E1";
                cmd = cmd.Substring(0, cmd.Length - 1);
                if (cmd.StartsWith("SetConfiguration(", StringComparison.OrdinalIgnoreCase)) return "Successful";
                int sp = cmd.IndexOf(' ');
                string name = (sp < 0 ? cmd : cmd.Substring(0, sp)).ToLowerInvariant();
                string arg = sp < 0 ? null : cmd.Substring(sp + 1).Trim();
                switch (name)
                {
                    case "get52device46information":
                        return $"REMC,0,{Pn},{Sn},GALRETRO,{Version},{Mac},127.0.0.1,255.255.255.0,127.0.0.1,{port},1";
                    case "*idn?": return $"{Pn},{Sn},GALRETRO,{Version}";
                    case "getmac?": return Mac;
                    case "getfunctionmodules?": return "63";
                    case "getdisplaypoutrange?": return "30,60";
                    case "getdisplaypinrange?": return "-20,5";
                    case "emc:getfreqrange?": return "18-40";
                    case "emc:getattrange?": return "0-31.5";
                    case "getworkstatus?": return rf ? "1" : "0";
                    case "setbaudrate": return arg == null ? "E3" : "Baud:" + arg;
                    case "reset": rf = false; return null;
                    case "emc:setlic": return "Failed";
                    case "startupdatefw": return "\u0079"; // one byte (0x79); the serial link then acts as the boot loader
                    case "emc:getoutputstatus?": return rf ? "1" : "0";
                    case "emc:setoutputstatus": return SetFlag(arg, ref rf, "SS:");
                    case "emc:getalcstatus?": return (alc ? "1," : "0,") + F1(pout);
                    case "emc:setalcstatus": return SetFlag(arg, ref alc, "SAS:");
                    case "emc:getfreq?": return freq.ToString("F3", Inv);
                    case "emc:setfreq": return SetNumber(arg, 18m, 40m, "E5", v => freq = v, "SF:", "F3");
                    case "emc:getatt?": return F1(att);
                    case "emc:setatt": return SetNumber(arg, 0m, 31.5m, "E5", v => att = v, "SA:", "F1");
                    case "emc:getoutpower?": return rf ? F1(pout) : "0.0";
                    case "emc:setoutpower": return SetNumber(arg, 30m, 60m, "E5", v => pout = v, "SOP:", "F1");
                    case "emc:getagc?": return (agc ? "1," : "0,") + F1(agcLevel) + ",42.5";
                    case "emc:setagc":
                        {
                            string[] p = (arg ?? "").Split(',');
                            decimal v;
                            if (p.Length != 2 || (p[0] != "0" && p[0] != "1") || !decimal.TryParse(p[1], NumberStyles.Float, Inv, out v) || v < 0 || v > 60)
                                return "E4";
                            agc = p[0] == "1"; agcLevel = v;
                            return "AGC:" + p[0] + "," + F1(v);
                        }
                    case "emc:getinpower?": return "-3.2";
                    case "emc:getoutvswr?": return "1.20";
                    case "emc:gettemp?": return rf ? "31.5" : "25.0";
                    case "emc:getalarm?": return "0,0,0,0,0,0";
                    default: return "E2";
                }
            }
        }

        static string F1(decimal v) => v.ToString("F1", Inv);

        static string SetFlag(string arg, ref bool flag, string prefix)
        {
            if (arg == null) return "E3";
            if (arg != "0" && arg != "1") return "E4";
            flag = arg == "1";
            return prefix + arg;
        }

        static string SetNumber(string arg, decimal min, decimal max, string outOfRange, Action<decimal> set, string prefix, string format)
        {
            decimal v;
            if (arg == null) return "E3";
            if (!decimal.TryParse(arg, NumberStyles.Float, Inv, out v)) return "E4";
            if (v < min || v > max) return outOfRange;
            set(v);
            return prefix + v.ToString(format, Inv);
        }

        // Device log commands, framed "#...*" (the frame already taken off).
        string Log(string c)
        {
            string[] w = c.Split(new[] { ' ' }, 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            var file = logs.FirstOrDefault(f => f.Key == arg);
            switch (w[0])
            {
                case "time":
                    DateTime t;
                    if (arg == "") return Now.ToString("yyyyMMddHHmmss", Inv);
                    if (!DateTime.TryParseExact(arg, "yyyyMMddHHmmss", Inv, DateTimeStyles.None, out t)) return "time error";
                    clockOffset = t - DateTime.Now;
                    return "time set " + arg;
                case "ls":
                    if (logs.Count == 0) return "no file";
                    return string.Join("\r\n", logs.Select(f => f.Key + "," + f.Value.Sum(l => l.Length + 2)));
                case "rd": return file.Key == null ? arg + " not found" : string.Join("\r\n", file.Value);
                case "del":
                    if (file.Key == null) return arg + " not found";
                    logs.Remove(file);
                    return arg + " deleted";
                case "clear": logs.Clear(); return "all files clear";
                default:
                    if (w[0].StartsWith("baud")) return w[0] + " " + arg.Split(' ').Last();
                    return "E2";
            }
        }
    }
}
