// Stand-in for the obfuscator's literal decryption. It decodes nothing: the value of a hidden
// literal is taken from the environment variable LITERAL_<first 16 hex digits of the SHA-256 of
// its bytes>, and is empty when that is unset. This is how a run points the scripts at a server.
using System;
using System.Security.Cryptography;

namespace Encryption
{
	public static class Decrypt
	{
		public static string DecryptLiteral(byte[] literal, bool cached)
		{
			string fingerprint = Convert.ToHexString(SHA256.HashData(literal)).Substring(0, 16);
			return Environment.GetEnvironmentVariable("LITERAL_" + fingerprint) ?? string.Empty;
		}
	}
}
