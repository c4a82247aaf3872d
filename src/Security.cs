/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, with PKCS7 padding and a 128-bit block;
 * the string overloads carry the ciphertext as Base64. Each public method turns one key string,
 * either the built-in secret or the caller's key, into UTF-8 key bytes and takes its first 16
 * characters as the IV. So the same key and plaintext always give the same ciphertext. Both
 * directions share the private byte-level helpers, which check their arguments before building the
 * cipher.
 */
using System.Security.Cryptography;
using System.IO;
using System;
using System.Text;
using System.Security;

public class Security 
{
	/// <summary>
	/// Source of both the key and the IV for the overloads without a key argument. Its UTF-8 length
	/// must be a key size the cipher accepts, or setting Key throws.
	/// </summary>
	private static readonly string secret = "REPLACE_WITH_32_CHAR_SECRET_KEY_";

	public static string DecryptStringAES(string cipherText)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(secret);
		byte[] vectorBytes = Encoding.UTF8.GetBytes(secret.Substring(0,16));  
		byte[] ecrpytedBytes = Convert.FromBase64String(cipherText);
		return DecryptStringFromBytes(ecrpytedBytes, keyBytes, vectorBytes);
	}

	public static string DecryptStringAES(string cipherText, string key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		// A key shorter than 16 characters makes Substring throw. The IV is 16 bytes only while
		// those characters each take one byte in UTF-8.
		byte[] vectorBytes = Encoding.UTF8.GetBytes(key.Substring(0,16));  
		byte[] ecrpytedBytes = Convert.FromBase64String(cipherText);
		return DecryptStringFromBytes(ecrpytedBytes, keyBytes, vectorBytes);
	}

	public static string EncryptStringAES(string plainText)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(secret);
		byte[] vectorBytes = Encoding.UTF8.GetBytes(secret.Substring(0,16));        
		var EncryptedData = EncryptStringToBytes(plainText, keyBytes, vectorBytes);
		return Convert.ToBase64String(EncryptedData);
	}

	public static string EncryptStringAES(string plainText, string key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		byte[] vectorBytes = Encoding.UTF8.GetBytes(key.Substring(0,16));        
		byte[] EncryptedData = EncryptStringToBytes(plainText, keyBytes, vectorBytes);
		return Convert.ToBase64String(EncryptedData);
	}

	/// <summary>
	/// Same as EncryptStringAES with the built-in secret, but returns the raw ciphertext bytes
	/// without Base64.
	/// </summary>
	public static byte[] EncryptStringAESToBytes(string plainText)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(secret);
		byte[] vectorBytes = Encoding.UTF8.GetBytes(secret.Substring(0,16));        
		return EncryptStringToBytes(plainText, keyBytes, vectorBytes);
	}

	static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
	{
			// Check arguments.
		if (plainText == null || plainText.Length <= 0)
		{
			// An empty string is rejected with ArgumentNullException, the same as null.
			throw new ArgumentNullException("plainText");
		}
		if (key == null || key.Length <= 0)
		{
			throw new ArgumentNullException("key");
		}
		if (iv == null || iv.Length <= 0)
		{
			throw new ArgumentNullException("iv");
		}

		byte[] encrypted;
			// Create an RijndaelManaged object
			// with the specified key and IV.
		using (var rijAlg = new RijndaelManaged())
		{
			rijAlg.Mode = CipherMode.CBC;
			rijAlg.Padding = PaddingMode.PKCS7;
			rijAlg.KeySize = 256;
			rijAlg.BlockSize = 128;

			rijAlg.Key = key;
			rijAlg.IV = iv;


				// Create an encryptor to perform the stream transform.
			var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

				// Create the streams used for encryption.
			using (var msDecrypt = new MemoryStream())
			{
				using (var csDecrypt = new CryptoStream(msDecrypt, encryptor, CryptoStreamMode.Write))
				{
					using (var swDecrypt = new StreamWriter(csDecrypt))
					{
						swDecrypt.Write(plainText);
					}
					// Read the buffer only after the writer's using block ends. Disposing the
					// writer closes the CryptoStream, which writes the final padded block; reading
					// earlier would miss that block.
					encrypted = msDecrypt.ToArray();

				}
			}
		}
			// Return the encrypted bytes from the memory stream.
		return encrypted;
	}

	static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
	{
			// Check arguments.
		if (cipherText == null || cipherText.Length <= 0)
		{
			throw new ArgumentNullException("cipherText");
		}
		if (key == null || key.Length <= 0)
		{
			throw new ArgumentNullException("key");
		}
		if (iv == null || iv.Length <= 0)
		{
			throw new ArgumentNullException("iv");
		}

			// Declare the string used to hold
			// the decrypted text.
		string plaintext = null;

			// Create an RijndaelManaged object
			// with the specified key and IV.
		using (var rijAlg = new RijndaelManaged())
		{
				//Settings
			rijAlg.Mode = CipherMode.CBC;
			rijAlg.Padding = PaddingMode.PKCS7;
			rijAlg.KeySize = 256;
			rijAlg.BlockSize =128;        


			rijAlg.Key = key;

			rijAlg.IV = iv;

				// Create a decrytor to perform the stream transform.
			var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
			// Only cipher and read failures, such as a wrong key or bad padding, land here. Bad
			// Base64 and empty input still throw before this point.
			try
			{ 
				using (var msDecrypt = new MemoryStream(cipherText))
				{
					using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					{
						using (var srDecrypt = new StreamReader(csDecrypt))
						{
							plaintext = srDecrypt.ReadToEnd();
						}
					}
				}
			}
			catch {
				// Failure is returned as this marker text in place of the plaintext, not as an
				// exception.
				plaintext = "keyError";
			}
		}

		return plaintext;
	}
}
