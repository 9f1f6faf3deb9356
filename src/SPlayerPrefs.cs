/*
 * Secure PlayerPrefs over UnityEngine.PlayerPrefs. Every value is written as text, encrypted and
 * stored under a hashed key, so the saved prefs show neither the names nor the values.
 * Encryption: the UTF-8 bytes of the text are XORed with the bytes of the secret, repeated, and
 * written as Base64; Decrypt does the same steps backwards. A key is stored as the MD5 of the
 * secret followed by the key, in lowercase hex.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SPlayerPrefs
{
    private const string Secret = "SPlayerPrefs.Secret";

    public static string Encrypt(string value)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value)));
    }

    private static string Decrypt(string value)
    {
        return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value)));
    }

    private static byte[] Xor(byte[] bytes)
    {
        byte[] secret = Encoding.UTF8.GetBytes(Secret);
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] ^= secret[i % secret.Length];
        }
        return bytes;
    }

    private static string HashKey(string key)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Secret + key));
            StringBuilder builder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }

    private static void SetValue(string key, string value)
    {
        PlayerPrefs.SetString(HashKey(key), Encrypt(value));
    }

    private static string GetValue(string key, string defaultValue)
    {
        string hashedKey = HashKey(key);
        return PlayerPrefs.HasKey(hashedKey) ? Decrypt(PlayerPrefs.GetString(hashedKey)) : defaultValue;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(HashKey(key));
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(HashKey(key));
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void SetString(string key, string value)
    {
        SetValue(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return GetValue(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        SetValue(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string key, int defaultValue)
    {
        string value = GetValue(key, null);
        return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public static void SetFloat(string key, float value)
    {
        SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key, float defaultValue)
    {
        string value = GetValue(key, null);
        return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }
}
