/*
 * Saves and loads strings through PlayerPrefs as Base64 text of a Rijndael CBC cipher whose key
 * and IV come from the fixed class constants, so the same input always gives the same stored text.
 * Every save and load method routes its value through the Encrypt and Decrypt pair. The XP and
 * score methods also wrap the value in a marker prefix and return "0" when a decrypted value lacks
 * that marker.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class Datasheet : MonoBehaviour
{
    private static readonly string PasswordHash = "biggeReggib";
    private static readonly string SaltKey = "ZForestGame";
    private static readonly string VIKey = "Some000090908888";

    public string Encrypt(string plainText)
    {
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
        // Derives a 32-byte key (256 / 8) from the password and salt constants; Decrypt repeats
        // the same derivation, so both must change together or stored values stop decrypting.
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        // Zero padding fills the last 16-byte block with zero bytes, e.g. "hello" (5 bytes)
        // becomes one 16-byte block and 24 Base64 characters.
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

        byte[] cipherTextBytes;

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();
                cipherTextBytes = memoryStream.ToArray();
                cryptoStream.Close();
            }
            memoryStream.Close();
        }
        return System.Convert.ToBase64String(cipherTextBytes);
    }

    public string Decrypt(string encryptedText)
    {
        var cipherTextBytes = System.Convert.FromBase64String(encryptedText);
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        // Padding None leaves the trailing zero bytes in the output, and the TrimEnd below strips
        // them.
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // With no padding removed, the plaintext is as long as the cipher text, so a buffer of
        // that size holds the whole result.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        // Trimming trailing NUL characters undoes the zero padding; a value that itself ended in
        // NULs loses them too.
        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
    }

    public void SaveMyPrefs(string dataname, string data)
    {
        PlayerPrefs.SetString(dataname, Encrypt(data));
    }

    public string LoadMyPrefs(string dataname)
    {
        return Decrypt(PlayerPrefs.GetString(dataname));
    }

    public void SaveMyXP(string data)
    {
        PlayerPrefs.SetString("XP", Encrypt("XPprotect" + data));
    }

    public string LoadMyXP()
    {
        // Decrypts the stored value twice, once to test for the marker and once to strip it;
        // Replace removes every occurrence of the marker, not only the prefix.
        if (Decrypt(PlayerPrefs.GetString("XP")).Contains("XPprotect"))
        {
            return Decrypt(PlayerPrefs.GetString("XP")).Replace("XPprotect", string.Empty);
        }
        else
            return "0";
    }

    public void SaveScore(string type, string data)
    {
        // Example: type "A" and data "37" store Encrypt("B1A37") under key "ScoreA";
        // LoadScore("A") removes "B1A" and returns "37".
        PlayerPrefs.SetString("Score" + type, Encrypt("B1" + type + data));
    }

    public string LoadScore(string type)
    {
        if (Decrypt(PlayerPrefs.GetString("Score" + type)).Contains("B1" + type))
        {
            return Decrypt(PlayerPrefs.GetString("Score" + type)).Replace("B1" + type, string.Empty);
        }
        else
            return "0";
    }
}
