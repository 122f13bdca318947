using System;
using System.Text;

/// <summary>
/// The save text's encoding: UTF-8 bytes scrambled with a position-based XOR, written as Base64.
/// Decrypt(Encrypt(s)) == s. Text that is not Base64 decrypts to an empty string.
/// </summary>
public static class Cryptography
{
	public static string Encrypt(string plain)
	{
		return Convert.ToBase64String(Scramble(Encoding.UTF8.GetBytes(plain)));
	}

	public static string Decrypt(string cipher)
	{
		try
		{
			return Encoding.UTF8.GetString(Scramble(Convert.FromBase64String(cipher)));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}

	private static byte[] Scramble(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= (byte)(0x5A + i * 13);
		}
		return data;
	}
}
