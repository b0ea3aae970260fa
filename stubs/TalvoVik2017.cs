// Stand-in for TalvoVik2017, the member site's string library: decrypts a value of the "profile" cookie
// (Base64 of AES-256-CBC, PKCS7, key = SHA-256 of the key's UTF-8 bytes, IV all zero).
using System;
using System.Security.Cryptography;
using System.Text;

namespace TalvoVik2017
{
    public class StringHelper
    {
        public static Tuple<bool, string> decrypt(string text, string key)
        {
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
                    aes.IV = new byte[16];
                    byte[] data = Convert.FromBase64String(text);
                    return Tuple.Create(true, Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length)));
                }
            }
            catch (Exception)
            {
                return Tuple.Create(false, "");
            }
        }
    }
}
