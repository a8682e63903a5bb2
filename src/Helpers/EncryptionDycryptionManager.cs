using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace BelraTro.Helpers
{
    /// <summary>
    /// Encrypts and decrypts strings with AES. Both methods use the same key and IV, so only
    /// Decrypt with the same key and IV can read what Encrypt produced. Changing either one makes
    /// stored text unreadable.
    /// </summary>
    public static class EncryptionDycryptionManager
    {
        /// <summary>
        /// The UTF-8 bytes of this string become the AES key, so it must encode to 16, 24 or 32
        /// bytes. Any other length throws when the key is assigned, and both methods then return
        /// null.
        /// </summary>
        private static readonly string key = "PLACEHOLDER_ENCRYPTION_KEY_32CHR";

        public static string Encrypt(string text)
        {
            try
            {
                // All-zero IV
                byte[] iv = new byte[16];

                // Create a new instance of the Aes class
                using (Aes aesAlg = Aes.Create())
                {
                    // Set the key and IV
                    aesAlg.Key = Encoding.UTF8.GetBytes(key);
                    aesAlg.IV = iv;

                    // Create an encryptor to perform the stream transform
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for encryption
                    byte[] encrypted;
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                // Write the plaintext string to the stream
                                swEncrypt.Write(text);
                            }
                            // This read comes after the writer is disposed. Disposing it closes
                            // the CryptoStream, which writes the final padded block, and ToArray
                            // still works on the closed MemoryStream. For example, 5 ASCII
                            // characters pad to one 16-byte block, which is 24 base64 characters.
                            encrypted = msEncrypt.ToArray();
                        }
                    }

                    // Return the encrypted bytes as a base64 string
                    return Convert.ToBase64String(encrypted);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                // Every failure is logged and turned into null, so this method never throws to
                // callers.
                return null;
            }
        }

        public static string Decrypt(string text)
        {
            try
            {
                // Blank input returns an empty string. Bad base64 or a wrong key ends in the catch
                // and returns null, so callers can get either empty result.
                if (text == null || string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
                {
                    return "";
                }
                // All-zero IV
                byte[] iv = new byte[16];

                // Decrypts the cipher string into encrypted bytes
                byte[] encrypted = Convert.FromBase64String(text);

                // Create a new instance of the Aes class
                using (Aes aesAlg = Aes.Create())
                {
                    // Set the key and IV
                    aesAlg.Key = Encoding.UTF8.GetBytes(key);
                    aesAlg.IV = iv;

                    // Create a decryptor to perform the stream transform
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for decryption
                    using (MemoryStream msDecrypt = new MemoryStream(encrypted))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream and place them in a string
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }


    }
}
