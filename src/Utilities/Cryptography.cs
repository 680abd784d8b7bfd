/*
 * Encrypts and decrypts strings with Rijndael using a caller-supplied key and IV. Text becomes
 * UTF-16 bytes, and the ciphertext is stored as decimal byte values separated by single spaces.
 * Decrypt parses that format back into bytes, so both methods must use the same key and IV.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace SQLTree.Utilities
{
	public class Cryptography
	{
		public static string Encrypt(string value, byte[] key, byte[] iv) {
			// Null or empty input returns an empty string and skips encryption, so no key is
			// needed.
			if (value == null || value.Length == 0) {
				return "";
			}

			byte[] plainBytes = new UnicodeEncoding().GetBytes(value);

			ICryptoTransform ict = new RijndaelManaged().CreateEncryptor(key, iv);

			System.IO.MemoryStream memStream = new System.IO.MemoryStream();
			CryptoStream cryptStream = new CryptoStream(memStream, ict, CryptoStreamMode.Write);
			
			cryptStream.Write(plainBytes, 0, plainBytes.Length);
			// Writes the final block with its padding; without it the output would lose its last
			// block.
			cryptStream.FlushFinalBlock();

			plainBytes = memStream.ToArray();

			string result = "";
			// Each cipher byte becomes decimal text, e.g. bytes {12, 200, 7} give "12 200 7" after
			// Trim removes the leading space.
			for(int i = 0; i < plainBytes.Length; i++)
				result += " " + plainBytes[i].ToString();
			
			return result.Trim();
		}

		public static string Decrypt(string value, byte[] key, byte[] iv) {
			if(value == null || value.Length == 0) {
				return "";
			}

			string[] split = value.Split(' ');

			byte[] cypherBytes = new byte[split.Length];
			for(int i = 0; i < cypherBytes.Length; i++)
				cypherBytes[i] = byte.Parse(split[i]);

			ICryptoTransform ict = new RijndaelManaged().CreateDecryptor(key, iv);

			System.IO.MemoryStream memStream = new System.IO.MemoryStream(cypherBytes);
			CryptoStream cryptStream = new CryptoStream(memStream, ict, CryptoStreamMode.Read);

			// The buffer is as long as the ciphertext, which padding makes at least as long as the
			// plaintext, so any unused tail stays zero and TrimEnd('\0') removes it.
			byte[] plainBytes = new byte[cypherBytes.Length];
			cryptStream.Read(plainBytes, 0, plainBytes.Length);

			string result = new UnicodeEncoding().GetString(plainBytes);
			return result.TrimEnd('\0');
		}
	}
}
