// Stand-in for the FTDI D2XX driver wrapper (FTD2XX_NET.dll), which is a device driver and can't be
// had here. Only the members the programs call. Each serial port that SerialPort.GetPortNames()
// lists counts as one FT232R device, in that order; the CBUS, EEPROM and reset calls change nothing.
using System.IO.Ports;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_DEVICE_NOT_OPENED }

        public class FT_BIT_MODES
        {
            public const byte FT_BIT_MODE_CBUS_BITBANG = 0x20;
        }

        public class FT232R_EEPROM_STRUCTURE
        {
            public byte Cbus0, Cbus1, Cbus2, Cbus3;
            public string Description = "";
        }

        string openPort;
        byte pins;

        FT_STATUS Opened => openPort != null ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS GetNumberOfDevices(ref uint devCount)
        {
            devCount = (uint)SerialPort.GetPortNames().Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByIndex(uint index)
        {
            string[] ports = SerialPort.GetPortNames();
            openPort = index < ports.Length ? ports[index] : null;
            return Opened;
        }

        public FT_STATUS Close()
        {
            FT_STATUS status = Opened;
            openPort = null;
            return status;
        }

        public FT_STATUS ResetDevice() => Opened;

        public FT_STATUS ReadFT232REEPROM(FT232R_EEPROM_STRUCTURE eeprom)
        {
            if (openPort != null)
                eeprom.Description = "DBEMC USB serial bridge";
            return Opened;
        }

        public FT_STATUS WriteFT232REEPROM(FT232R_EEPROM_STRUCTURE eeprom) => Opened;

        public FT_STATUS SetBitMode(byte mask, byte bitMode)
        {
            pins = (byte)(mask & 0x0F);
            return Opened;
        }

        public FT_STATUS GetPinStates(ref byte bitModes)
        {
            bitModes = pins;
            return Opened;
        }

        public FT_STATUS GetCOMPort(out string comPortName)
        {
            comPortName = openPort;
            return Opened;
        }
    }
}
