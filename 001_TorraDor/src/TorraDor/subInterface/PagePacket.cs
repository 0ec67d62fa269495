/*
 * Reads a hex text file into a list of fixed-size packets. praseFile takes each line's byte count,
 * record type and data by fixed character offsets, joins the data of type 00 records, and takes a
 * base address from the first type 04 record. It hands both to subPacketing, which slices the
 * bytes into 256-byte packets with checksums and consecutive addresses. Packets holds the result
 * and is cleared on each parse.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TorraDor.subInterface
{
    public class PagePacket
    {
        private List<Packet> packets = new List<Packet>();

        public List<Packet> Packets
        {
            get
            {
                return packets;
            }
            set
            {
                packets = value;
            }
        }
        /// <summary>
        /// Returns true only when the whole file was read and packed. Any exception, such as a
        /// missing file, a line too short for its offsets or bad hex digits, is swallowed and
        /// yields false.
        /// </summary>
        public bool praseFile(string filePath)
        {
            bool flag = false;
            Packets.Clear();
            try
            {
                bool isExtendedData = false;
                string message = "";
                string address = "";
                try
                {
                    string[] lines = File.ReadAllLines(filePath);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Offsets follow the Intel HEX record layout: characters 1–2 hold the byte
                        // count, 7–8 the record type, and data starts at 9. The 16-bit load offset
                        // in 3–6 is not read, so data records are joined in file order regardless
                        // of their offsets.
                        int length = Convert.ToInt32(lines[i].Substring(1, 2), 16);
                        string lineType = lines[i].Substring(7, 2);
                        string data = lines[i].Substring(9, length * 2);
                        if (lineType == "00")
                        {
                            message += data;
                        }
                        if (lineType == "04")
                        {
                            // Only the first type 04 record sets the base, and later ones are
                            // ignored. Its two data bytes become the upper half of the address, so
                            // "0800" plus "0000" gives "08000000".
                            if (!isExtendedData)
                            {
                                isExtendedData = true;
                                address = data;
                                address += "0000";
                            }
                        }
                    }
                    // Builds the base big-endian from the hex pairs: "08000000" yields bytes 08,
                    // 00, 00, 00 shifted by 24, 16, 8 and 0, giving 0x08000000. With no type 04
                    // record the string is empty and the base stays 0.
                    int addres = 0;
                    int addLength = address.Length / 2;
                    for (int i = 0; i < addLength; i++)
                    {
                        byte b = Convert.ToByte(address.Substring(i * 2, 2), 16);
                        addres |= (b) << (8 * (addLength - 1 - i));
                    }
                    subPacketing(message, addres);
                    flag = true;
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {
            }
            return flag;
        }
        private void subPacketing(string data, int addres)
        {
            Packets.Clear();
            List<byte> listData = new List<byte>();
            for (int i = 0; i < data.Length; i += 2)
            {
                listData.Add(Convert.ToByte(data.Substring(i, 2), 16));
            }
            Func<int, byte[]> getAddress = (addr) =>
            {
                return new byte[4] {
                    (byte)(addr>>24),
                    (byte)(addr>>16),
                    (byte)(addr>>8),
                    (byte)(addr)
                };
            };
            // Each pass fills one packet and moves the address on by 256. For example, 300 bytes
            // give two packets at base and base+256, the second holding 44 data bytes followed by
            // 212 bytes of 0xFF. Empty data gives no packets.
            for (int i = 0; i < listData.Count;)
            {
                int j = 0;
                Packet packet = new Packet
                {
                    DataLength = 0xFF
                };
                for (; i < listData.Count && j < 256; i++, j++)
                {
                    packet.Data[j] = listData[i];
                }
                for (; j < 256; j++)
                {
                    packet.Data[j] = 0xFF;
                }
                // The checksum XORs all 256 bytes, padding included, together with DataLength
                // 0xFF. The address checksum XORs its four big-endian bytes.
                packet.CheckSum = (byte)(XOROperation(packet.Data, 256) ^ packet.DataLength);
                packet.Address = getAddress(addres);
                packet.AddressCheckSum = (byte)XOROperation(packet.Address, 4);
                Packets.Add(packet);
                addres += 256;
            }
        }
        private int XOROperation(in byte[] data, int length)
        {
            int xor = 0;
            for (int i = 0; i < length; i++)
            {
                xor ^= (data[i]);
            }
            return xor;
        }
    }
}
