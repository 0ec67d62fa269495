/*
 * Calls the usbLan library's serial functions on the tty named by EMC_TTY at 115200 baud. Each
 * test opens its own port through commonModule.openConnectUSB, and the using block disposes it.
 * Setters return the device's reply, which the tests trim of trailing NUL characters before
 * comparing; getters return parsed values. A value set in one call is expected back from the next
 * get, so the device keeps its state between commands.
 */
using System;
using System.IO.Ports;
using usbLan;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The library's USB (serial) calls, through the device stand-in's serial link (EMC_TTY,
    /// default /dev/ttyUSB0; test.sh starts the stand-in and preloads the pty shim).
    /// </summary>
    public class UsbLanSerialTests
    {
        static readonly string Tty = Environment.GetEnvironmentVariable("EMC_TTY") ?? "/dev/ttyUSB0";

        static SerialPort Open()
        {
            return commonModule.openConnectUSB(Tty, 115200);
        }

        [Fact]
        public void SetsAreSeenByTheNextGet()
        {
            using (var p = Open())
            {
                // Setting 18.5 sends it with three decimals and gets SF:18.500 back.
                Assert.Equal("SF:18.500", emcBenchtopAmplifier.setFrequencyUSB(p, 18.5m).TrimEnd('\0'));
                Assert.Equal(18.5m, emcBenchtopAmplifier.getFrequencyUSB(p));
                Assert.Equal("SA:10.5", emcBenchtopAmplifier.setAttenuationUSB(p, 10.5m).TrimEnd('\0'));
                Assert.Equal(10.5m, emcBenchtopAmplifier.getAttenuationUSB(p));
                Assert.Equal("SS:1", emcBenchtopAmplifier.setOutputStatusUSB(p, true).TrimEnd('\0'));
                Assert.True(emcBenchtopAmplifier.getOutputStatusUSB(p));
                // Output power is read while the output is on, and the device reports 45.
                Assert.Equal(45m, emcBenchtopAmplifier.getOutputPowerUSB(p));
                Assert.Equal("SS:0", emcBenchtopAmplifier.setOutputStatusUSB(p, false).TrimEnd('\0'));
                Assert.False(emcBenchtopAmplifier.getOutputStatusUSB(p));
                commonModule.closeConnectUSB(p);
            }
        }

        [Fact]
        public void AlcAndAgcFields()
        {
            using (var p = Open())
            {
                Assert.Equal("SOP:45.0", emcBenchtopAmplifier.setOutputPowerUSB(p, 45m).TrimEnd('\0'));
                Assert.Equal("SAS:1", emcBenchtopAmplifier.setAlcStatusUSB(p, true).TrimEnd('\0'));
                Assert.True(emcBenchtopAmplifier.getAlcStatusUSB(p, out decimal alcPower));
                Assert.Equal(45m, alcPower);
                // AGC set to off at level 30 replies 0,30.0. The get then returns false for the
                // status and gives level 30 and a positive gain through its out parameters.
                Assert.Equal("AGC:0,30.0", emcBenchtopAmplifier.SetAGCUSB(p, false, 30m).TrimEnd('\0'));
                Assert.False(emcBenchtopAmplifier.GetAGCUSB(p, out decimal agc, out decimal gain));
                Assert.Equal(30m, agc);
                Assert.True(gain > 0);
            }
        }

        [Fact]
        public void MonitoringQueries()
        {
            using (var p = Open())
            {
                Assert.Equal(new[] { 18m, 40m }, emcBenchtopAmplifier.getFrequencyRangeUSB(p));
                Assert.Equal(new[] { 0m, 31.5m }, emcBenchtopAmplifier.getAttenuationRangeUSB(p));
                Assert.True(emcBenchtopAmplifier.getTemperatureUSB(p) > 0);
                Assert.Equal("0,0,0,0,0,0", emcBenchtopAmplifier.getAlarmUSB(p));
                Assert.Matches(@"^-?\d+\.\d+$", emcBenchtopAmplifier.getInputPowerUSB(p).TrimEnd('\0'));
                Assert.Matches(@"^\d+\.\d+$", emcBenchtopAmplifier.getOutputVswrUSB(p).TrimEnd('\0'));
                // None of these replies was an error code, so the library's error flag stays
                // clear.
                Assert.False(emcBenchtopAmplifier.getErrorOccur());
            }
        }

        [Fact]
        public void IdentityMacBaudAndReset()
        {
            // The tty must be among the port names the library lists.
            Assert.Contains(Tty, commonModule.getCOMnames());
            using (var p = Open())
            {
                Assert.Contains("GALRETRO", commonModule.getProductInformationUSB(p));
                // The MAC is six uppercase hex pairs joined by dashes or colons.
                Assert.Matches("^[0-9A-F]{2}([-:][0-9A-F]{2}){5}$", commonModule.getMAC_USB(p).TrimEnd('\0'));
                Assert.StartsWith("Baud:", commonModule.setBaudrateUSB(p, 115200));
                commonModule.resetDeviceUSB(p);
                // Reset; has no reply, so the next command gets its own answer.
                Assert.Equal(new[] { 18m, 40m }, emcBenchtopAmplifier.getFrequencyRangeUSB(p));
            }
        }

        [Fact]
        public void OutOfRangeSetIsRefusedWithE5()
        {
            using (var p = Open())
            {
                // A known in-range value is set first, so the check after the refusal does not
                // depend on earlier tests.
                emcBenchtopAmplifier.setFrequencyUSB(p, 20m);
                Assert.Equal("E5", emcBenchtopAmplifier.setFrequencyUSB(p, 50m).TrimEnd('\0'));
                Assert.Equal("Out of range parameters", commonModule.queryErrorDescription("E5"));
                // The refused 50 leaves the earlier 20 in place.
                Assert.Equal(20m, emcBenchtopAmplifier.getFrequencyUSB(p));
            }
        }
    }
}
