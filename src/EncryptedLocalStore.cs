/*
 * Turns int, float, bool and string values into Base64 strings by AES-encrypting them with one key
 * and IV, and turns such strings back into values. The key and IV are read from two files under
 * the persistent data path, and an optional suffix in the file names lets separate stores keep
 * separate keys. If reading fails, a fresh key and IV are generated and written. Each value gets a
 * one-letter type tag before encryption, and each Decrypt method checks that tag, parses the rest
 * and throws FormatException when the tag does not match.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

public class EncryptedLocalStore
{
    private byte[] key;
    private byte[] iv;

    /// <summary>
    /// Uses the key and IV files that have no suffix. A store built with a suffix keeps its own
    /// separate pair.
    /// </summary>
    public EncryptedLocalStore()
    {
        LoadKeys(string.Empty);
    }

    public EncryptedLocalStore(string suffix)
    {
        LoadKeys(suffix);
    }

    private void LoadKeys(string suffix)
    {
        try
        {
            FileStream keyStream = new FileStream(Application.persistentDataPath + "/local0" + suffix + ".data", FileMode.Open);
            key = new byte[keyStream.Length];
            keyStream.Read(key, 0, key.Length);
            // Closed before the IV file is opened, so the catch can rewrite the key file.
            keyStream.Close();

            FileStream ivStream = new FileStream(Application.persistentDataPath + "/local1" + suffix + ".data", FileMode.Open);
            iv = new byte[ivStream.Length];
            ivStream.Read(iv, 0, iv.Length);
            ivStream.Close();
        }
        catch
        {
            // Any failure reading either file, including a missing file, ends here. Both files are
            // then replaced with a new random key and IV, so values encrypted under the previous
            // key no longer decrypt with this store.
            using (AesManaged aes = new AesManaged())
            {
                key = aes.Key;
                iv = aes.IV;
                FileStream keyStream = new FileStream(Application.persistentDataPath + "/local0" + suffix + ".data", FileMode.Create);
                keyStream.Write(key, 0, key.Length);
                FileStream ivStream = new FileStream(Application.persistentDataPath + "/local1" + suffix + ".data", FileMode.Create);
                ivStream.Write(iv, 0, iv.Length);
                keyStream.Close();
                ivStream.Close();
            }
        }
    }

    public string Encrypt(int value)
    {
        // The tag letter is what the matching Decrypt method checks. For example, Encrypt(5)
        // encrypts "i5", which is two UTF-8 bytes padded to one 16-byte AES block, giving a
        // 24-character Base64 string.
        byte[] encrypted = EncryptStringToBytes("i" + value.ToString(), key, iv);
        return Convert.ToBase64String(encrypted);
    }
    public string Encrypt(float value)
    {
        byte[] encrypted = EncryptStringToBytes("f" + value.ToString(), key, iv);
        return Convert.ToBase64String(encrypted);
    }
    public string Encrypt(bool value)
    {
        byte[] encrypted = EncryptStringToBytes("b" + (value ? "1" : "0"), key, iv);
        return Convert.ToBase64String(encrypted);
    }
    public string Encrypt(string value)
    {
        // A tag is always added, so even an empty string encrypts as "s" and decrypts back to an
        // empty string.
        byte[] encrypted = EncryptStringToBytes("s" + value, key, iv);
        return Convert.ToBase64String(encrypted);
    }
    private string Decrypt(string data)
    {
        // Text that is not valid Base64 throws FormatException here, before any decryption.
        byte[] encrypted = Convert.FromBase64String(data);
        return DecryptStringFromBytes(encrypted, key, iv);
    }


    public int DecryptInt(string data)
    {
        var decrypted = Decrypt(data);
        int result = 0;
        // The text after the tag is parsed with TryParse. A wrong tag and an unparsable rest both
        // throw rather than return 0.
        if (decrypted[0] == 'i' && int.TryParse(decrypted.Substring(1), out result))
        {
            return result;
        }
        else
        {
            throw new FormatException("Decryption: Wrong data format!");
        }
    }

    public float DecryptFloat(string data)
    {
        var decrypted = Decrypt(data);
        float result = 0.0f;
        if (decrypted[0] == 'f' && float.TryParse(decrypted.Substring(1), out result))
        {
            return result;
        }
        else
        {
            throw new FormatException("Decryption: Wrong data format!");
        }
    }

    public bool DecryptBool(string data)
    {
        var decrypted = Decrypt(data);
        // Only a second character of exactly '1' or '0' maps to true or false. Any other tag or
        // character falls through to the throw.
        if (decrypted[0] == 'b')
        {
            if (decrypted[1] == '1')
            {
                return true;
            }
            else if (decrypted[1] == '0')
            {
                return false;
            }
        }
        throw new FormatException("Decryption: Wrong data format!");
    }

    public string DecryptString(string data)
    {
        var decrypted = Decrypt(data);

        if (decrypted[0] == 's')
        {
            return decrypted.Substring(1);
        }
        else
        {
            throw new FormatException("Decryption: Wrong data format!");
        }
    }

    private static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
    {
        byte[] encrypted;

        // The Encrypt methods here never pass an empty string, since each one prepends a tag.
        if (plainText == null || plainText.Length <= 0)
        {
            throw new ArgumentNullException("plainText");
        }
        if (key == null || key.Length <= 0)
        {
            throw new ArgumentNullException("Key");
        }
        if (iv == null || iv.Length <= 0)
        {
            throw new ArgumentNullException("IV");
        }

        using (AesManaged aes = new AesManaged())
        {
            aes.Key = key;
            aes.IV = iv;

            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {

                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // This is read only after the StreamWriter is disposed. Disposing flushes the
                    // writer and closes the CryptoStream, so the final padded block reaches the
                    // MemoryStream, and ToArray still works on the closed MemoryStream.
                    encrypted = msEncrypt.ToArray();
                }
            }
        }

        return encrypted;
    }

    private static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
    {
        if (cipherText == null || cipherText.Length <= 0)
        {
            throw new ArgumentNullException("cipherText");
        }
        if (key == null || key.Length <= 0)
        {
            throw new ArgumentNullException("Key");
        }
        if (iv == null || iv.Length <= 0)
        {
            throw new ArgumentNullException("IV");
        }
        string plainText = null;

        using (AesManaged aes = new AesManaged())
        {
            aes.Key = key;
            aes.IV = iv;
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            using (var msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        plainText = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plainText;
    }
}
