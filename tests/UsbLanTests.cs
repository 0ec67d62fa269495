/*
 * Runs the usbLan library's TCP functions against a local Peer, which replays a fixed reply for
 * each command and lists what it got. Setters are checked for their exact command text and the
 * reply they return, and getters for how they parse replies. Error replies are checked against the
 * library's static error flag and code, which each later call updates. Connections come from
 * Peer.Connect, except where commonModule opens or closes one itself.
 */
using System;
using System.Threading;
using usbLan;
using Xunit;

namespace Tests
{
    /// <summary>The library's calls over TCP, against a peer on 127.0.0.1.</summary>
    public class UsbLanTests
    {
        [Fact]
        public void SettersSendTheirCommandAndReturnTheReply()
        {
            // One reply per setter, in the order they are called below.
            using (var peer = new Peer("SS:1", "SF:18.500", "SA:10.5", "SOP:45.0", "SAS:0", "AGC:1,30.0", "Baud:9600"))
            {
                var s = peer.Connect();
                Assert.Equal("SS:1", emcBenchtopAmplifier.setOutputStatusTCP(s, true));
                Assert.Equal("SF:18.500", emcBenchtopAmplifier.setFrequencyTCP(s, 18.5m));
                Assert.Equal("SA:10.5", emcBenchtopAmplifier.setAttenuationTCP(s, 10.5m));
                Assert.Equal("SOP:45.0", emcBenchtopAmplifier.setOutputPowerTCP(s, 45m));
                Assert.Equal("SAS:0", emcBenchtopAmplifier.setAlcStatusTCP(s, false));
                Assert.Equal("AGC:1,30.0", emcBenchtopAmplifier.SetAGCTCP(s, true, 30m));
                // Frequency is sent with three decimals, attenuation and power with one. Booleans
                // go as 1 or 0, and AGC sends the status before the level.
                Assert.Equal(new[] { "EMC:SetOutputStatus 1;", "EMC:SetFreq 18.500;", "EMC:SetATT 10.5;",
                    "EMC:SetOutPower 45.0;", "EMC:SetAlcStatus 0;", "EMC:SetAGC 1,30.0;" }, peer.Received);
            }
        }

        [Fact]
        public void GettersParseTheReply()
        {
            // One reply each for output status, frequency, attenuation, output power, temperature,
            // work status, input power, VSWR and alarm flags.
            using (var peer = new Peer("1", "18.500", "10.5", "45.0", "25.0", "3", "-3.2", "1.20", "0,0,1,0,0,0"))
            {
                var s = peer.Connect();
                Assert.True(emcBenchtopAmplifier.getOutputStatusTCP(s));
                Assert.Equal(18.5m, emcBenchtopAmplifier.getFrequencyTCP(s));
                Assert.Equal(10.5m, emcBenchtopAmplifier.getAttenuationTCP(s));
                Assert.Equal(45m, emcBenchtopAmplifier.getOutputPowerTCP(s));
                Assert.Equal(25m, emcBenchtopAmplifier.getTemperatureTCP(s));
                // Work status parses to an int, while input power, VSWR and alarms come back as
                // the raw reply text.
                Assert.Equal(3, emcBenchtopAmplifier.getWorkstatusTCP(s));
                Assert.Equal("-3.2", emcBenchtopAmplifier.getInputPowerTCP(s));
                Assert.Equal("1.20", emcBenchtopAmplifier.getOutputVswrTCP(s));
                Assert.Equal("0,0,1,0,0,0", emcBenchtopAmplifier.getAlarmTCP(s));
                Assert.False(emcBenchtopAmplifier.getErrorOccur());
            }
        }

        [Fact]
        public void ErrorRepliesGiveZeroButE5IsNoError()
        {
            // E1 to E4 answer the first four gets, which fall back to false or 0; the code kept
            // afterwards is the last one, E4.
            using (var peer = new Peer("E1", "E2", "E3", "E4", "E5"))
            {
                var s = peer.Connect();
                Assert.False(emcBenchtopAmplifier.getOutputStatusTCP(s));
                Assert.Equal(0m, emcBenchtopAmplifier.getFrequencyTCP(s));
                Assert.Equal(0m, emcBenchtopAmplifier.getAttenuationTCP(s));
                Assert.False(emcBenchtopAmplifier.getAlcStatusTCP(s, out decimal alc));
                Assert.True(emcBenchtopAmplifier.getErrorOccur());
                Assert.Equal("E4", emcBenchtopAmplifier.getErrorCode());
                // E5 is not taken as an error code: the temperature getter parses it as a number
                // and throws, and the error flag then reads false.
                Assert.Throws<FormatException>(() => emcBenchtopAmplifier.getTemperatureTCP(s));
                Assert.False(emcBenchtopAmplifier.getErrorOccur());
            }
        }

        [Fact]
        public void AlcAgcAndRangesSplitTheirFields()
        {
            using (var peer = new Peer("1,45.0", "0,30.0,42.5", "18-40", "0-31.5"))
            {
                var s = peer.Connect();
                // 1,45.0 gives status true and level 45. The AGC reply 0,30.0,42.5 splits into
                // status false, level 30 and gain 42.5. The range replies split on the dash.
                Assert.True(emcBenchtopAmplifier.getAlcStatusTCP(s, out decimal alc));
                Assert.Equal(45m, alc);
                Assert.False(emcBenchtopAmplifier.GetAGCTCP(s, out decimal agc, out decimal gain));
                Assert.Equal(new[] { 30m, 42.5m }, new[] { agc, gain });
                Assert.Equal(new[] { 18m, 40m }, emcBenchtopAmplifier.getFrequencyRangeTCP(s));
                Assert.Equal(new[] { 0m, 31.5m }, emcBenchtopAmplifier.getAttenuationRangeTCP(s));
            }
        }

        [Fact]
        public void OpeningARefusedConnectionThrows()
        {
            // ThrowsAny accepts a SocketException or any type derived from it.
            Assert.ThrowsAny<System.Net.Sockets.SocketException>(() => commonModule.openConnectTCP("127.0.0.1", "127.0.0.1", Peer.ClosedPort()));
        }

        [Fact]
        public void QueryErrorDescriptionNamesEachCode()
        {
            Assert.Equal("Missing semicolon", commonModule.queryErrorDescription("E1"));
            Assert.Equal("Out of range parameters", commonModule.queryErrorDescription("E5"));
        }

        [Fact]
        public void IdentityMacAndResetOverTcp()
        {
            using (var peer = new Peer("PN-1,SN-2", "00:11:22:33:44:55"))
            {
                var s = peer.Connect();
                Assert.Equal("PN-1,SN-2", commonModule.getProductInformationTCP(s));
                Assert.Equal("00:11:22:33:44:55", commonModule.getMAC_TCP(s));
                commonModule.resetDeviceTCP(s);
                // Reset has no reply, so the pause gives the peer time to record it before
                // Received is read.
                Thread.Sleep(100);
                Assert.Equal(new[] { "*IDN?;", "GetMAC?;", "Reset;" }, peer.Received);
                commonModule.closeConnectTCP(s);
            }
        }
    }
}
