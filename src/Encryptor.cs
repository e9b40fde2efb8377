using System;
using System.Text;

/// <summary>
/// Encrypts one save file line at a time: the bytes are XORed with a rolling key and written as
/// Base64, so the result has no line breaks and Decrypt gives back the same line.
/// </summary>
public class Encryptor {
	static readonly byte[] key = Encoding.UTF8.GetBytes("FigSave");

	static byte[] Mix(byte[] inBytes) {
		byte[] result = new byte[inBytes.Length];
		for(int i = 0; i < inBytes.Length; i++) {
			result[i] = (byte)(inBytes[i] ^ key[i % key.Length] ^ (i * 31));
		}
		return result;
	}

	public static string Encrypt(string inPlain) {
		if(inPlain == null) return null;
		return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(inPlain)));
	}

	/// <summary>
	/// Null stays null, so a read past the end of the file ends the load loop.
	/// </summary>
	public static string Decrypt(string inCipher) {
		if(inCipher == null) return null;
		return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(inCipher)));
	}
}
