using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save data with AES to Base64 text, the random IV ahead of the cipher text.
/// Decrypting text that is no such encryption throws.
/// </summary>
public static class Encryptor
{
	private const int _kIVLength = 16;

	private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes("SaveData.Encryptor"));

	public static string Encrypt(string plainText)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);

			byte[] data = new byte[_kIVLength + cipher.Length];
			aes.IV.CopyTo(data, 0);
			cipher.CopyTo(data, _kIVLength);
			return Convert.ToBase64String(data);
		}
	}

	public static string Decrypt(string encryptedText)
	{
		byte[] data = Convert.FromBase64String(encryptedText.Trim());

		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(_kIVLength), data.AsSpan(0, _kIVLength)));
		}
	}
}
