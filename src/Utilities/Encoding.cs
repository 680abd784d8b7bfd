/*
 * Converts between bytes and text: uppercase hex strings, SHA-1 digests of UTF-8 text, hex-encoded
 * doubles, and GUIDs parsed from 36-character hyphenated or 32-character bare hex. The two GUID
 * parsers read the string's UTF-16 bytes, turn each hex digit into its nibble value in place, and
 * pack pairs of nibbles into the static bOut buffer. They share that buffer and rewrite all 16
 * bytes of it on each call before building the Guid.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace SQLTree.Utilities
{
	public class Encoding
	{
		//**************************************************************************
		static byte[] bOut = new byte[16];


		//**************************************************************************
		public static string ComputeHash(string input)
		{
			// SHA-1 yields 20 bytes, so the result is always 40 uppercase hex characters.
			Byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
			SHA1 sha = new SHA1CryptoServiceProvider();
			Byte[] hash = sha.ComputeHash(inputBytes);
			return ByteArrayToHexString(hash);
		}


		//**************************************************************************
		public static string ByteArrayToHexString(byte[] data)
		{
			// Starting from null means an empty array returns null, not an empty string; each byte
			// adds two uppercase digits, e.g. 10 becomes "0A".
			string returnString = null;
			for ( int i=0 ; i<data.Length; i++ )
			{
				returnString += data[i].ToString("X02");
			}
			return returnString;
		}
		//**************************************************************************
		public static byte[] HexStringToByteArray(string data)
		{
			// bit of error checking
			if (data.Length % 2 != 0) throw new ArgumentException("String must have even length");

			// because I prefer to deal with bytes
			int arrayLength = data.Length / 2;

			// what we will build
			byte[] returnBytes = new byte[arrayLength];

			// translation
			for (int i = 0; i < arrayLength; i++)
			{
				// Each pair of characters becomes one byte in order, e.g. "0AFF" gives {10, 255};
				// byte.Parse throws on characters that are not hex.
				string val = data.Substring(i*2,2);
				returnBytes[i] = byte.Parse(val, NumberStyles.HexNumber);
			}
			return returnBytes;
		}
		//**************************************************************************
		public static string DoubleToHex(double value)
		{
			// Writes the double's bytes in BitConverter's machine byte order as 16 hex digits,
			// which HexToDouble reads back.
			return ByteArrayToHexString(BitConverter.GetBytes(value));
		}
		//**************************************************************************
		public static double HexToDouble(string value)
		{
			// Fewer than 16 digits give 0. Longer input of even length is accepted, and only its
			// first 8 bytes are used.
			if (value.Length < 16) return 0;
			return BitConverter.ToDouble(HexStringToByteArray(value),0);
		}

		//**************************************************************************
		public static Guid ParseGuidHyphen(string s)
		{
			// Unicode here means UTF-16 little-endian, so the low byte of character k sits at
			// bs[2k]. The input needs 36 characters, or the reads past the end throw.
			byte[] bs = System.Text.Encoding.Unicode.GetBytes(s);
			// convert from ascii-hex to a number
			bs[0] = (byte)(bs[0] < '9' + 1 ? bs[0] - 48 : bs[0] - 87);
			// Writing bs[j] from bs[2j] works in place because the source index is never below the
			// target, so no digit is overwritten before it is read. Values below '9' + 1 subtract
			// 48 and all others subtract 87, so only 0 to 9 and lowercase a to f map to 0 to 15,
			// e.g. 'c' (99) becomes 12. The hyphens at characters 8, 13, 18 and 23 are skipped,
			// which leaves those nibble slots unused.
			bs[1] = (byte)(bs[2] < '9' + 1 ? bs[2] - 48 : bs[2] - 87);
			bs[2] = (byte)(bs[4] < '9' + 1 ? bs[4] - 48 : bs[4] - 87);
			bs[3] = (byte)(bs[6] < '9' + 1 ? bs[6] - 48 : bs[6] - 87);
			bs[4] = (byte)(bs[8] < '9' + 1 ? bs[8] - 48 : bs[8] - 87);
			bs[5] = (byte)(bs[10] < '9' + 1 ? bs[10] - 48 : bs[10] - 87);
			bs[6] = (byte)(bs[12] < '9' + 1 ? bs[12] - 48 : bs[12] - 87);
			bs[7] = (byte)(bs[14] < '9' + 1 ? bs[14] - 48 : bs[14] - 87);
			bs[9] = (byte)(bs[18] < '9' + 1 ? bs[18] - 48 : bs[18] - 87);
			bs[10] = (byte)(bs[20] < '9' + 1 ? bs[20] - 48 : bs[20] - 87);
			bs[11] = (byte)(bs[22] < '9' + 1 ? bs[22] - 48 : bs[22] - 87);
			bs[12] = (byte)(bs[24] < '9' + 1 ? bs[24] - 48 : bs[24] - 87);
			bs[14] = (byte)(bs[28] < '9' + 1 ? bs[28] - 48 : bs[28] - 87);
			bs[15] = (byte)(bs[30] < '9' + 1 ? bs[30] - 48 : bs[30] - 87);
			bs[16] = (byte)(bs[32] < '9' + 1 ? bs[32] - 48 : bs[32] - 87);
			bs[17] = (byte)(bs[34] < '9' + 1 ? bs[34] - 48 : bs[34] - 87);
			bs[19] = (byte)(bs[38] < '9' + 1 ? bs[38] - 48 : bs[38] - 87);
			bs[20] = (byte)(bs[40] < '9' + 1 ? bs[40] - 48 : bs[40] - 87);
			bs[21] = (byte)(bs[42] < '9' + 1 ? bs[42] - 48 : bs[42] - 87);
			bs[22] = (byte)(bs[44] < '9' + 1 ? bs[44] - 48 : bs[44] - 87);
			bs[24] = (byte)(bs[48] < '9' + 1 ? bs[48] - 48 : bs[48] - 87);
			bs[25] = (byte)(bs[50] < '9' + 1 ? bs[50] - 48 : bs[50] - 87);
			bs[26] = (byte)(bs[52] < '9' + 1 ? bs[52] - 48 : bs[52] - 87);
			bs[27] = (byte)(bs[54] < '9' + 1 ? bs[54] - 48 : bs[54] - 87);
			bs[28] = (byte)(bs[56] < '9' + 1 ? bs[56] - 48 : bs[56] - 87);
			bs[29] = (byte)(bs[58] < '9' + 1 ? bs[58] - 48 : bs[58] - 87);
			bs[30] = (byte)(bs[60] < '9' + 1 ? bs[60] - 48 : bs[60] - 87);
			bs[31] = (byte)(bs[62] < '9' + 1 ? bs[62] - 48 : bs[62] - 87);
			bs[32] = (byte)(bs[64] < '9' + 1 ? bs[64] - 48 : bs[64] - 87);
			bs[33] = (byte)(bs[66] < '9' + 1 ? bs[66] - 48 : bs[66] - 87);
			bs[34] = (byte)(bs[68] < '9' + 1 ? bs[68] - 48 : bs[68] - 87);
			bs[35] = (byte)(bs[70] < '9' + 1 ? bs[70] - 48 : bs[70] - 87);

			// The first three groups are stored reversed (bytes 3 to 0, then 5,4 and 7,6) because
			// the Guid byte constructor reads its 4-, 2- and 2-byte fields little-endian. The last
			// 8 bytes go in text order, so the Guid prints back as the input, e.g. "00112233-..."
			// puts 0x33 in bOut[0].
			bOut[3] = (byte)((bs[0] << 4) + bs[1]);
			bOut[2] = (byte)((bs[2] << 4) + bs[3]);
			bOut[1] = (byte)((bs[4] << 4) + bs[5]);
			bOut[0] = (byte)((bs[6] << 4) + bs[7]);
			bOut[5] = (byte)((bs[9] << 4) + bs[10]);
			bOut[4] = (byte)((bs[11] << 4) + bs[12]);
			bOut[7] = (byte)((bs[14] << 4) + bs[15]);
			bOut[6] = (byte)((bs[16] << 4) + bs[17]);
			bOut[8] = (byte)((bs[19] << 4) + bs[20]);
			bOut[9] = (byte)((bs[21] << 4) + bs[22]);
			bOut[10] = (byte)((bs[24] << 4) + bs[25]);
			bOut[11] = (byte)((bs[26] << 4) + bs[27]);
			bOut[12] = (byte)((bs[28] << 4) + bs[29]);
			bOut[13] = (byte)((bs[30] << 4) + bs[31]);
			bOut[14] = (byte)((bs[32] << 4) + bs[33]);
			bOut[15] = (byte)((bs[34] << 4) + bs[35]);

			return new Guid(bOut);
		}
		//**************************************************************************
		public static Guid ParseGuidBare(string s)
		{
			// Same steps as ParseGuidHyphen but for 32 hex digits with no separators, so every
			// nibble slot from 0 to 31 is used and the input needs 32 characters.
			byte[] bs = System.Text.Encoding.Unicode.GetBytes(s);
			// convert from ascii-hex to a number
			bs[0] = (byte)(bs[0] < '9' + 1 ? bs[0] - 48 : bs[0] - 87);
			bs[1] = (byte)(bs[2] < '9' + 1 ? bs[2] - 48 : bs[2] - 87);
			bs[2] = (byte)(bs[4] < '9' + 1 ? bs[4] - 48 : bs[4] - 87);
			bs[3] = (byte)(bs[6] < '9' + 1 ? bs[6] - 48 : bs[6] - 87);
			bs[4] = (byte)(bs[8] < '9' + 1 ? bs[8] - 48 : bs[8] - 87);
			bs[5] = (byte)(bs[10] < '9' + 1 ? bs[10] - 48 : bs[10] - 87);
			bs[6] = (byte)(bs[12] < '9' + 1 ? bs[12] - 48 : bs[12] - 87);
			bs[7] = (byte)(bs[14] < '9' + 1 ? bs[14] - 48 : bs[14] - 87);
			bs[8] = (byte)(bs[16] < '9' + 1 ? bs[16] - 48 : bs[16] - 87);
			bs[9] = (byte)(bs[18] < '9' + 1 ? bs[18] - 48 : bs[18] - 87);
			bs[10] = (byte)(bs[20] < '9' + 1 ? bs[20] - 48 : bs[20] - 87);
			bs[11] = (byte)(bs[22] < '9' + 1 ? bs[22] - 48 : bs[22] - 87);
			bs[12] = (byte)(bs[24] < '9' + 1 ? bs[24] - 48 : bs[24] - 87);
			bs[13] = (byte)(bs[26] < '9' + 1 ? bs[26] - 48 : bs[26] - 87);
			bs[14] = (byte)(bs[28] < '9' + 1 ? bs[28] - 48 : bs[28] - 87);
			bs[15] = (byte)(bs[30] < '9' + 1 ? bs[30] - 48 : bs[30] - 87);
			bs[16] = (byte)(bs[32] < '9' + 1 ? bs[32] - 48 : bs[32] - 87);
			bs[17] = (byte)(bs[34] < '9' + 1 ? bs[34] - 48 : bs[34] - 87);
			bs[18] = (byte)(bs[36] < '9' + 1 ? bs[36] - 48 : bs[36] - 87);
			bs[19] = (byte)(bs[38] < '9' + 1 ? bs[38] - 48 : bs[38] - 87);
			bs[20] = (byte)(bs[40] < '9' + 1 ? bs[40] - 48 : bs[40] - 87);
			bs[21] = (byte)(bs[42] < '9' + 1 ? bs[42] - 48 : bs[42] - 87);
			bs[22] = (byte)(bs[44] < '9' + 1 ? bs[44] - 48 : bs[44] - 87);
			bs[23] = (byte)(bs[46] < '9' + 1 ? bs[46] - 48 : bs[46] - 87);
			bs[24] = (byte)(bs[48] < '9' + 1 ? bs[48] - 48 : bs[48] - 87);
			bs[25] = (byte)(bs[50] < '9' + 1 ? bs[50] - 48 : bs[50] - 87);
			bs[26] = (byte)(bs[52] < '9' + 1 ? bs[52] - 48 : bs[52] - 87);
			bs[27] = (byte)(bs[54] < '9' + 1 ? bs[54] - 48 : bs[54] - 87);
			bs[28] = (byte)(bs[56] < '9' + 1 ? bs[56] - 48 : bs[56] - 87);
			bs[29] = (byte)(bs[58] < '9' + 1 ? bs[58] - 48 : bs[58] - 87);
			bs[30] = (byte)(bs[60] < '9' + 1 ? bs[60] - 48 : bs[60] - 87);
			bs[31] = (byte)(bs[62] < '9' + 1 ? bs[62] - 48 : bs[62] - 87);

			// The byte order matches ParseGuidHyphen, with nibble pairs taken consecutively.
			bOut[3] = (byte)((bs[0] << 4) + bs[1]);
			bOut[2] = (byte)((bs[2] << 4) + bs[3]);
			bOut[1] = (byte)((bs[4] << 4) + bs[5]);
			bOut[0] = (byte)((bs[6] << 4) + bs[7]);
			bOut[5] = (byte)((bs[8] << 4) + bs[9]);
			bOut[4] = (byte)((bs[10] << 4) + bs[11]);
			bOut[7] = (byte)((bs[12] << 4) + bs[13]);
			bOut[6] = (byte)((bs[14] << 4) + bs[15]);
			bOut[8] = (byte)((bs[16] << 4) + bs[17]);
			bOut[9] = (byte)((bs[18] << 4) + bs[19]);
			bOut[10] = (byte)((bs[20] << 4) + bs[21]);
			bOut[11] = (byte)((bs[22] << 4) + bs[23]);
			bOut[12] = (byte)((bs[24] << 4) + bs[25]);
			bOut[13] = (byte)((bs[26] << 4) + bs[27]);
			bOut[14] = (byte)((bs[28] << 4) + bs[29]);
			bOut[15] = (byte)((bs[30] << 4) + bs[31]);

			return new Guid(bOut);
		}
	}
}
