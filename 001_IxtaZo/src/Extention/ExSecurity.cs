/*
 * String extensions for symmetric encryption and hashing. ToAES/FromAES and ToDES/FromDES encrypt
 * to and decrypt from Base64 text, and ToMD5 returns a lowercase hex digest. Keys come from the
 * passed string: it is cut with Left, padded with spaces to 32 or 8 characters, and then encoded
 * as UTF-8. The IVs come from the static arrays AESKeys (16 bytes) and DESKeys (8 bytes), which
 * every call shares. A decryption only recovers the text when it uses the same key string as the
 * encryption.
 */
using IxtaZo.Base;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IxtaZo.Extention
{
    public static class ExSecurity
    {
        private static byte[] AESKeys = new byte[16];
        private static byte[] DESKeys = new byte[8];



        /// <summary>
        /// 对 AES 字符串加密
        /// </summary>
        /// <param name="encryptString"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static string ToAES(this string encryptString, string encryptKey)
        {
            // After Left, the key text is space-padded to 32 characters, so a shorter key gets
            // trailing spaces.
            encryptKey = encryptKey.Left(32);
            encryptKey = encryptKey.PadRight(32, ' ');

            // A 32-character ASCII key gives exactly 32 UTF-8 bytes. Non-ASCII characters make the
            // encoding longer, and Take(32) trims it, so the key is always 256 bits.
            ICryptoTransform cTransform = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 32)).Take(32).ToArray(),
                IV = AESKeys
            }.CreateEncryptor();

            byte[] toEncryptArray = Encoding.UTF8.GetBytes(encryptString);
            // Encrypts the whole input in one call with the default CBC mode and PKCS7 padding.
            // The output is the next multiple of 16 above the input length: 5 bytes become 16, and
            // 16 bytes become 32.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray);
        }

        /// <summary>
        /// 对 DES 字符串加密
        /// </summary>
        /// <param name="encryptString"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static string ToDES(this string encryptString, string encryptKey)
        {
            // Unlike ToAES, a null key is accepted: it is replaced with empty text before cutting
            // and padding to 8 characters.
            encryptKey = (encryptKey ?? string.Empty).Left(8, false);
            encryptKey = encryptKey.PadRight(8, ' ');
            // DES needs exactly 8 key bytes. Take(8) trims UTF-8 output that grows past 8 bytes
            // when the key has non-ASCII characters.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8)).Take(8).ToArray();
            byte[] rgbIV = DESKeys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            using (MemoryStream mStream = new MemoryStream())
            {
                using (CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                {
                    cStream.Write(inputByteArray, 0, inputByteArray.Length);
                    // Writes the padded last block. ToArray is called only after the inner using
                    // has ended, so the whole ciphertext is present.
                    cStream.FlushFinalBlock();
                }
                return Convert.ToBase64String(mStream.ToArray());
            }
        }

        #region 解密


        /// <summary>
        /// 对 AES 字符串解密
        /// </summary>
        /// <param name="decryptString"></param>
        /// <param name="decryptKey"></param>
        /// <returns></returns>
        public static string FromAES(this string decryptString, string decryptKey)
        {
            // Any failure, such as bad Base64, a wrong key, damaged padding or a null input
            // string, is caught and returns "". Callers therefore cannot tell an error from an
            // encrypted empty string.
            try
            {
                decryptKey = decryptKey.Left(32);
                decryptKey = decryptKey.PadRight(32, ' ');

                RijndaelManaged aes = new RijndaelManaged();
                // No Substring is taken here as in ToAES. The UTF-8 bytes of the first 32
                // characters are a prefix of the full encoding, so Take(32) gives the same key.
                aes.Key = Encoding.UTF8.GetBytes(decryptKey).Take(32).ToArray();

                aes.IV = AESKeys;
                ICryptoTransform cTransform = aes.CreateDecryptor();
                byte[] toEncryptArray = Convert.FromBase64String(decryptString);
                byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                return Encoding.UTF8.GetString(resultArray);
            }
            catch { return ""; }
        }

        /// <summary>
        /// 对 DES 字符串解密
        /// </summary>
        /// <param name="decryptString"></param>
        /// <param name="decryptKey"></param>
        /// <returns></returns>
        public static string FromDES(this string decryptString, string decryptKey)
        {
            // Unlike FromAES there is no try/catch, so bad Base64 or a wrong key reaches the
            // caller as an exception.
            decryptKey = (decryptKey ?? string.Empty).Left(8);
            decryptKey = decryptKey.PadRight(8, ' ');
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey).Take(8).ToArray();
            byte[] rgbIV = DESKeys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
            using (MemoryStream mStream = new MemoryStream())
            {
                using (CryptoStream cStream = new CryptoStream(mStream, dcsp.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                {
                    cStream.Write(inputByteArray, 0, inputByteArray.Length);
                    cStream.FlushFinalBlock();
                }
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
        }
        #endregion


        /// <summary>  
        /// 计算MD5值  
        /// </summary> 
        public static string ToMD5(this string text)
        {
            return ToMD5(text, "utf-8");
        }

        /// <summary>  
        /// 计算MD5值  
        /// </summary>  
        public static string ToMD5(this string text, string charset)
        {
            // Encoding.GetEncoding throws for an unknown charset name. Different charsets give
            // different digests for non-ASCII text.
            byte[] hashByte = new MD5CryptoServiceProvider().ComputeHash(System.Text.Encoding.GetEncoding(charset).GetBytes(text));
            StringBuilder hashString = new StringBuilder(32);
            for (int i = 0; i < hashByte.Length; i++)
            {
                // ToString("x") gives one or two lowercase digits, and PadLeft keeps every byte at
                // two, so 0x0A becomes "0a". The 16-byte hash yields 32 characters.
                hashString.Append(hashByte[i].ToString("x").PadLeft(2, '0'));
            }
            return hashString.ToString();
        }
    }
}
