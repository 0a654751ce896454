/*
 * Converts text to and from Base64 using AES in CBC mode with PKCS7 padding. The key and IV are
 * the UTF-8 bytes of the two fixed strings, so Encrypt and Decrypt invert each other only while
 * both use the same values.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptoHelper{
    private static readonly string key = "KEY_PLACEHOLDER!"; // 16字节
    private static readonly string iv = "IV_PLACEHOLDER00";       // 16字节

    public static string Encrypt(string plainText){
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);

        using (Aes aes = Aes.Create())
        {
            // AES accepts only 16-, 24- or 32-byte keys and a 16-byte IV, so any change to the
            // strings must keep their UTF-8 lengths valid.
            aes.Key = keyBytes;
            aes.IV = ivBytes;
        
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            byte[] encryptedBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
            return Convert.ToBase64String(encryptedBytes);
        }
    }

    public static string Decrypt(string encryptedText){
        try
        {

            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
            byte[] encryptedBytes = Convert.FromBase64String(encryptedText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.IV = ivBytes;

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                return Encoding.UTF8.GetString(decryptedBytes);
            }
        }
        catch
        {
            // Any failure returns the marker "@@@" instead of throwing, for example input that is
            // not valid Base64 or padding that does not match after decryption. Callers must test
            // for this marker.
            return "@@@";
        }
    }
}
