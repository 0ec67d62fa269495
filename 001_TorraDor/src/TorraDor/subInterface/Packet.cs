/*
 * Carries one block for the device download: up to 256 data bytes with a length byte and a
 * checksum, plus a 4-byte address with its own checksum, all filled by PagePacket.
 */
namespace TorraDor.subInterface
{
    public class Packet
    {
        private byte dataLength = 0xFF;
        /// <summary>
        /// PagePacket writes Data indexes 0–255 and Address indexes 0–3, so arrays assigned through
        /// these setters must keep those lengths.
        /// </summary>
        private byte[] data = new byte[256];
        private byte checkSum;
        private byte[] address = new byte[4];
        private byte addressCheckSum;

        public byte DataLength
        {
            get { return dataLength; }
            set { dataLength = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public byte CheckSum
        {
            get { return checkSum; }
            set { checkSum = value; }
        }

        public byte[] Address
        {
            get { return address; }
            set { address = value; }
        }

        public byte AddressCheckSum
        {
            get { return addressCheckSum; }
            set { addressCheckSum = value; }
        }
    }
}
