/*
 * Encrypts and decrypts protocol strings with AES, packing the random IV ahead of the cipher text
 * so that Decrypt can take it back from the first 16 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The encoding of the login and settings protocol: AES-CBC with the skin's shared key, a
    /// random IV in front of the cipher text, the whole as Base64.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// SHA-256 always yields 32 bytes, which sets AES to a 256-bit key; it is computed once per
        /// process and shared by every instance.
        /// </summary>
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("OBDAVEL|ClientToken|Key"));

        public string Encrypt(string PlainText)
        {
            using (Aes objAes = Aes.Create())
            {
                objAes.Key = Key;
                objAes.GenerateIV();
                using (MemoryStream objStream = new MemoryStream())
                {
                    // The IV goes out before the CryptoStream opens, so it leads the output
                    // unencrypted; disposing the CryptoStream writes the final padded block, and
                    // ToArray still works on the closed MemoryStream.
                    objStream.Write(objAes.IV, 0, objAes.IV.Length);
                    using (CryptoStream objCrypto = new CryptoStream(objStream, objAes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] Data = Encoding.UTF8.GetBytes(PlainText ?? "");
                        objCrypto.Write(Data, 0, Data.Length);
                    }
                    return Convert.ToBase64String(objStream.ToArray());
                }
            }
        }

        public string Decrypt(string CipherText)
        {
            byte[] Data = Convert.FromBase64String(CipherText);
            using (Aes objAes = Aes.Create())
            {
                objAes.Key = Key;
                byte[] IV = new byte[16];
                // Input shorter than 16 bytes makes Array.Copy throw, and a wrong key or altered
                // data usually ends in a padding exception from TransformFinalBlock; neither is
                // caught here.
                Array.Copy(Data, IV, 16);
                objAes.IV = IV;
                using (ICryptoTransform objDecryptor = objAes.CreateDecryptor())
                {
                    byte[] Plain = objDecryptor.TransformFinalBlock(Data, 16, Data.Length - 16);
                    return Encoding.UTF8.GetString(Plain);
                }
            }
        }
    }
}
