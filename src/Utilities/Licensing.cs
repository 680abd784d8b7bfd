/*
 * Reads the embedded license text, strips a fixed prefix and suffix, and parses the body as
 * Config. GetLicensedTo passes Name, Version and Key to VerifyKey and returns the name when the
 * RSA signature matches. A free-version marker returns early, and bad framing or a bad key throws.
 */
using System;
using System.Text;
using SQLTree.Main.Resources;
using System.Security.Cryptography;

namespace SQLTree.Utilities
{
	public class Licensing
	{
		// RSA public key CSP blob
		private static byte[]  RSA_PUBLIC_KEY = { /* PUBLIC_KEY_BLOB */ };


		static public string GetLicensedTo()
		{
			string fudge1 = "4ccd-8b0b-03c83d4e800c>";
			string p1     = "<f588a13d-4a86";

			string fudge2 = "4ccd-8b0b-03c83d4e800c>";
			string p2     = "</f588a13d-4a86";

			string prefix = p1 + "-" + fudge1;
			string postfix = p2 + "-" + fudge2;

			string license = ResoucreManager.GetResourceString("Misc.License.txt");

			if (license.StartsWith(prefix) && license.EndsWith(postfix))
			{
				license = license.Substring(prefix.Length, license.Length - (prefix.Length + postfix.Length));

				// A "#filler#" marker at index 1 to 3 means the free version. At index 4 or later,
				// the body is cut at that point. At index 0, or when absent, the whole body is
				// parsed.
				int fillerPos = license.IndexOf("#filler#");
				if (fillerPos < 4 && fillerPos > 0)
					return "Unlicensed/Free Version";

				if (fillerPos > 0)
					license = license.Substring(0, fillerPos);

				Config licenseInfo = new Config(license);
				string name = licenseInfo["Name"].Value;
				string version = licenseInfo["Version"].Value;
				string key = licenseInfo["Key"].Value;

				if (VerifyKey(name, version, key))
					return name;
				else
					throw new Exception("Invalid license key detetced");
			}
			else
				throw new Exception("Currupt License data");
		}

		static private bool VerifyKey(string name, string version, string key)
		{
			byte[] keyData = Encoding.HexStringToByteArray(key);
			RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
			rsaProvider.ImportCspBlob(RSA_PUBLIC_KEY);

			// The key must be a SHA-1 RSA signature over the UTF-8 bytes of "name|version".
			string signedText = name + "|" + version;
			byte[] signedTextData = System.Text.Encoding.UTF8.GetBytes(signedText);
			return rsaProvider.VerifyData(signedTextData, new SHA1Managed(), keyData);
		}
	}
}
