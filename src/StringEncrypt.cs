/*
 * Converts strings to Base64 text and back with one shared TripleDES provider configured once in
 * the static constructor. Encrypt takes the UTF-16 bytes of the string, runs them through a new
 * encryptor and Base64-encodes the result. Decrypt reverses each step, so only text produced by
 * Encrypt with the same key round-trips.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class StringEncrypt
{
    private const string KEY = "REPLACE_WITH_KEY";
    private static TripleDESCryptoServiceProvider s_Provider;
    static StringEncrypt()
    {
        // The ASCII bytes of the constant become the key; if TripleDES does not accept their
        // length, setting Key throws.
        byte[] key = Encoding.ASCII.GetBytes(KEY);

        s_Provider = new TripleDESCryptoServiceProvider();
        s_Provider.Key = key;
        s_Provider.Mode = CipherMode.CBC;
        s_Provider.IV = new byte[8];
        s_Provider.Padding = PaddingMode.PKCS7;
    }

    /// <summary>
    /// Encryption the specified origin.
    /// </summary>
    /// <param name="origin">Origin.</param>
    public static string Encrypt(string origin)
    {
        if (origin == null)
        {
            return null;
        }

        //开始加密
        var strUnicodeBytes = Encoding.Unicode.GetBytes(origin);
        // A new encryptor per call keeps calls independent. "ab" is 4 UTF-16 bytes; PKCS7 pads it
        // to one 8-byte block, which Base64 turns into 12 characters.
        var cryptoTransform = s_Provider.CreateEncryptor();
        var transformedBuffer = cryptoTransform.TransformFinalBlock(strUnicodeBytes, 0, strUnicodeBytes.Length);
        return Convert.ToBase64String(transformedBuffer);
    }


    /// <summary>
    /// Decrypt the specified origin.
    /// </summary>
    /// <param name="origin">Origin.</param>
    public static string Decrypt(string origin)
    {
        if (origin == null)
        {
            return null;
        }

        //开始解密
        var strUnicodeBytes = Convert.FromBase64String(origin);

        var cryptoTransform = s_Provider.CreateDecryptor();
        var transformedBuffer = cryptoTransform.TransformFinalBlock(strUnicodeBytes, 0, strUnicodeBytes.Length);

        return Encoding.Unicode.GetString(transformedBuffer);
    }
}
