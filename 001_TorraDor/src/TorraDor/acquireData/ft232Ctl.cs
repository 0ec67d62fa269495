/*
 * Drives FTDI FT232R USB chips through the D2XX library: it counts and opens devices, sets the
 * CBUS pins to I/O mode in EEPROM, and toggles those pins in CBUS bit-bang mode to restart an
 * attached MCU normally or into its bootloader. All methods share one static FTDI handle,
 * cuFtdiDevice. Callers open a device with ftOpenDev before the reset and pin methods and release
 * it with closeDev, while setCBUSxOut and Get_FT232EEPROM open and close devices themselves. Each
 * method returns success as a bool, folding each FT_STATUS into it and turning any exception into
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using FTD2XX_NET;

namespace TorraDor.acquireData
{
    public class ft232Ctl
    {
        //FT232 USB
        public static List<int> ftIndex = new List<int>();
        /// <summary>
        /// Index of the device that setCBUSxOut opens; nothing in this class changes it, so callers
        /// set it before that call.
        /// </summary>
        public static int cuFTindex = 0;
        /// <summary>
        /// Holds the status of the latest D2XX call only, since every method overwrites it.
        /// </summary>
        static FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
        /// <summary>
        /// The single handle shared by every method, so the methods work on one open device at a
        /// time.
        /// </summary>
        public static FTDI cuFtdiDevice = new FTDI();
        /// <summary>
        /// Filled by the EEPROM read in setCbusAsIOmode and written back once its CBUS fields are
        /// changed.
        /// </summary>
        public static FTDI.FT232R_EEPROM_STRUCTURE cuftInfo = new FTDI.FT232R_EEPROM_STRUCTURE();
        static byte cuModeStatus = 0;
        /// <summary>
        /// In CBUS bit-bang mode the upper nibble sets CBUS0 to CBUS3 as outputs and the lower
        /// nibble gives their levels, so each value here drives all four pins as outputs.
        /// </summary>
        static byte[] CbusOutValue = { 0xF0, 0xF8, 0xF4, 0xFC };  //mcu normal,  mcu BootLoader, Hold mcu, FPGAconfig(hold tAud, tUsb)
        /// <summary>
        /// On an exception it returns false and leaves the count at 0.
        /// </summary>
        public static bool getFT232DevCount(out uint ftDevCount)
        {
            bool retB = false; ftDevCount = 0;
            try
            {
                ftStatus = cuFtdiDevice.GetNumberOfDevices(ref ftDevCount);
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);

            }
            catch { retB = false; }
            return retB;
        }
        /// <summary>
        /// The int index is converted to uint, so a negative index throws and the method returns
        /// false.
        /// </summary>
        public static bool ftOpenDev(int devIndex)
        {
            bool retB = false; 

            try { 
                ftStatus = cuFtdiDevice.OpenByIndex(Convert.ToUInt32(devIndex));
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
            }
            catch { retB = false; }
            return retB;
        }
        /// <summary>
        /// Closes whichever device the shared handle has open.
        /// </summary>
        public static bool closeDev()
        {
            bool retB = false;

            try
            {
                ftStatus = cuFtdiDevice.Close();
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
            }
            catch { retB = false; }

            return retB;
        }
        public static bool restartDevice()
        {
            bool retB = false;
            try
            {
                ftStatus = cuFtdiDevice.ResetDevice();
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);

            }
            catch { retB = false; }
            return retB;
        }

        /// <summary>
        /// Needs an open device, and SetBitMode can drive the CBUS pins only once this EEPROM
        /// setting is in place. The other EEPROM fields are written back as they were read, and
        /// after the reset the method waits one second before returning.
        /// </summary>
        public static bool setCbusAsIOmode()
        {
            bool retB = false;
            try
            {
                // A failed read writes nothing, so the EEPROM is never overwritten with whatever
                // cuftInfo holds.
                ftStatus = cuFtdiDevice.ReadFT232REEPROM(cuftInfo);
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
                if (!retB) return false;
                //Configure the eeprom structure with all the new values
                cuftInfo.Cbus0 = 0xA;   //CBUS BIT_MODE_CBUS_IOMODE
                cuftInfo.Cbus1 = 0xA;
                cuftInfo.Cbus2 = 0xA;
                cuftInfo.Cbus3 = 0xA;
                ftStatus = cuFtdiDevice.WriteFT232REEPROM(cuftInfo);
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                ftStatus = cuFtdiDevice.ResetDevice();
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                Thread.Sleep(1000);

            }
            catch { retB = false; }
            return retB;
        }

        public static bool setCbusToRestartMCU(bool BootLoader)
        {
            bool retB = false;
            byte oValue = (BootLoader) ? CbusOutValue[1] : CbusOutValue[0];
            try
            {
                //1. RST_MCU 拉低 100msec
                ftStatus = cuFtdiDevice.SetBitMode(oValue, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
                Thread.Sleep(100);
                // The OR adds 0x04 (CBUS2), which gives the hold value. With BootLoader false the
                // pins go 0xF0 then 0xF4, and with it true they go 0xF8 then 0xFC, each held for
                // 100 ms.
                ftStatus = cuFtdiDevice.SetBitMode(oValue |= CbusOutValue[2], FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                Thread.Sleep(100);
                // Clearing bit 2 returns the pins to the starting value, 0xF0 or 0xF8, so the hold
                // is released and the mode bit from the first step stays as it was.
                ftStatus = cuFtdiDevice.SetBitMode(oValue &= 0xFB, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
            }
            catch { retB = false; }
            return retB;
        }
        /// <summary>
        /// Steps through the table values: bootloader (0xF8), then hold (0xFC) for 500 ms,
        /// bootloader again for 500 ms, and finally normal (0xF0). The pins therefore end in the
        /// normal state.
        /// </summary>
        public static bool setCbusToRestartMCUH7(bool BootLoader)
        {
            bool retB = false;
            try
            {
                    ftStatus = cuFtdiDevice.SetBitMode(0xF8, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                    retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
                    Thread.Sleep(100);

                    ftStatus = cuFtdiDevice.SetBitMode(0xFC, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                    retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                    Thread.Sleep(500);
                    ftStatus = cuFtdiDevice.SetBitMode(0xF8, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                    retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                    Thread.Sleep(500);
                    ftStatus = cuFtdiDevice.SetBitMode(0xF0, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                    retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
               }
            catch { retB = false; }
            return retB;
        }



        /// <summary>
        /// Reads the COM port name of the device open in the shared handle and leaves comName empty
        /// when the call throws.
        /// </summary>
        public static bool getCuFT232COM(out string comName)
        {
            bool retB = false;
            comName = "";

            try
            {
                ftStatus = cuFtdiDevice.GetCOMPort(out comName);
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);


            }
            catch { retB = false; }

            return retB;
        }


        /// <summary>
        /// Opens the device at cuFTindex itself and closes it after the try block, even when a step
        /// failed. CbusNumber and level are paired by position, so level must be at least as long
        /// as CbusNumber, or the call throws and returns false.
        /// </summary>
        public static bool setCBUSxOut(int[] CbusNumber, bool[] level)
        {
            bool retB = false;

            try
            {
                ftStatus = cuFtdiDevice.OpenByIndex(Convert.ToUInt32(cuFTindex));
                retB = (ftStatus == FTDI.FT_STATUS.FT_OK);
                // The method starts from the current pin levels, so any pin not listed keeps its
                // level.
                ftStatus = cuFtdiDevice.GetPinStates(ref cuModeStatus);
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                // The states read back are levels only, so the upper nibble is set to keep all
                // four pins outputs.
                cuModeStatus |= 0xF0;
                byte tempOut = 0;

                // Each pass sets (OR) or clears (AND) its pin in the pin states read beforehand,
                // so every entry in CbusNumber is applied and the other pins keep their levels.
                for (int i = 0; i < CbusNumber.Length; i++)
                {
                    switch (CbusNumber[i])
                    {
                        case 0:
                            // Example: pins read as 0x03 become 0xF3. Setting pin 2 high ORs in
                            // 0xF4 to give 0xF7, and then setting pin 0 low ANDs with 0xFE to give
                            // 0xF6.
                            tempOut = Convert.ToByte((level[i]) ? 0xF1 : 0xFE);
                            break;
                        case 1:
                            tempOut = Convert.ToByte((level[i]) ? 0xF2 : 0xFD);
                            break;
                        case 2:
                            tempOut = Convert.ToByte((level[i]) ? 0xF4 : 0xFB);
                            break;
                        case 3:
                            tempOut = Convert.ToByte((level[i]) ? 0xF8 : 0xF7);
                            break;
                        case 4:
                            // Pin 4 uses 0x10 or 0xEF, a bit of the upper nibble, unlike pins 0
                            // to 3.
                            tempOut = Convert.ToByte((level[i]) ? 0x10 : 0xEF);
                            break;
                    }
                    // A true level ORs in the single bit for its pin, and a false level ANDs with
                    // a mask that clears only that bit. A pin number outside 0 to 4 reuses the
                    // previous mask, which starts at 0.
                    cuModeStatus = (level[i]) ? (byte)(cuModeStatus | tempOut) : (byte)(cuModeStatus & tempOut);
                }

                ftStatus = cuFtdiDevice.SetBitMode(cuModeStatus, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                retB &= (ftStatus == FTDI.FT_STATUS.FT_OK);


            }
            catch { retB = false; }

            cuFtdiDevice.Close();
            return retB;
        }

        /// <summary>
        /// Scans every FTDI device and returns three COM names matched by description: slot 0 for
        /// "DBEMC", slot 1 for "DBLUPA" and slot 2 for "SG". A slot with no matching device stays
        /// null, and a later device with the same name overwrites an earlier one.
        /// </summary>
        public static string[] Get_FT232EEPROM()
        {
            string[] FTCOM = new string[3];
            uint devCount = 0;
            FTDI.FT_STATUS retVal = cuFtdiDevice.GetNumberOfDevices(ref devCount);
            string[] COMlist = SerialPort.GetPortNames();

            for (uint index = 0; index < devCount; index++)
            {
                retVal = cuFtdiDevice.OpenByIndex(index);
                FTDI.FT232R_EEPROM_STRUCTURE eeprom = new FTDI.FT232R_EEPROM_STRUCTURE();
                retVal = cuFtdiDevice.ReadFT232REEPROM(eeprom);

                if (retVal == FTDI.FT_STATUS.FT_OK)
                {
                    // The checks run in this order, so a description that contains more than one
                    // name fills only the first matching slot.
                    if (eeprom.Description.Contains("DBEMC"))
                    {
                        cuFtdiDevice.GetCOMPort(out FTCOM[0]);
                        ft232Ctl.closeDev();
                    }

                    else if (eeprom.Description.Contains("DBLUPA"))
                    {
                        cuFtdiDevice.GetCOMPort(out FTCOM[1]);
                        ft232Ctl.closeDev();
                    }

                    else if (eeprom.Description.Contains("SG"))
                    {
                        cuFtdiDevice.GetCOMPort(out FTCOM[2]);
                        ft232Ctl.closeDev();
                    }
                }
                // A device that matched no name, or whose EEPROM could not be read, is closed too.
                ft232Ctl.closeDev();
            }

            return FTCOM;
        }
    }
}
