/*
 * Static helpers for DES encryption and decryption of UTF-8 strings, and for MD5 hashing with hex
 * output. Ciphertext is carried as Base64 text. Both DES methods take the caller's key and the
 * same static IV, so DecryptDES recovers text only when it gets the key that EncryptDES used.
 * Every method except VerifyMd5Hash returns its input unchanged when anything throws.
 * VerifyMd5Hash hashes its input through MD5Hash and compares the result with the given hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CommFun
{
    public class Crypt
    {
        private static byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

        //使用密钥来加密字符串
        public static string EncryptDES(string encryptString, byte[] rgbKey)
        {
            try
            {
                // Encryption and decryption must use the same IV, so both methods read this one
                // shared array.
                byte[] rgbIV = Keys;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                //创建加密流  
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                //开始加密  
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                // Any exception lands here, for example a key length that DES rejects. The
                // original plaintext is then returned instead of Base64 ciphertext.
                return encryptString;
            }
        }
        public static string DecryptDES(string decryptString, byte[] rgbKey)
        {
            try
            {
                byte[] rgbIV = Keys;
                // The input must be Base64 text like EncryptDES produces. Invalid Base64 throws
                // and falls to the catch, and so does padding that fails its check after
                // decryption.
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }

        public static string MD5Hash(string decryptString)
        {
            try
            {
                byte[] srcBytes = new UTF8Encoding().GetBytes(decryptString);
                byte[] dstBytes = new MD5CryptoServiceProvider().ComputeHash(srcBytes);
                string str = "";
                for (var i = 0; i < dstBytes.Length; i++)
                {
                    // Each digest byte becomes two lowercase hex digits; for example, 10 gives
                    // "a", padded to "0a". The 16-byte digest therefore yields 32 characters.
                    str += Convert.ToString(dstBytes[i], 16).PadLeft(2, '0');
                }
                return str.PadLeft(32, '0');
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                // A null input makes GetBytes throw. The exception is logged and the null comes
                // back unchanged.
                return decryptString;
            }
        }

        // Verify a hash against a string.
        public static bool VerifyMd5Hash(string input, string hash)
        {
            // Hash the input.
            string hashOfInput = MD5Hash(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // The comparison is ordinal and ignores case, so an uppercase hex hash still matches
            // the lowercase output of MD5Hash.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
