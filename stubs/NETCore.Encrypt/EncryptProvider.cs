// Replacement for the NuGet package NETCore.Encrypt (not served by the registry here): the
// EncryptProvider members the game's NetCore.cs calls, done with System.Security.Cryptography.
// Keys are strings used as UTF-8 bytes (AES 32 chars + IV 16, DES (Triple DES) 24 chars + IV 8);
// ciphertexts given as strings are Base64; RSA keys are PEM (public: SubjectPublicKeyInfo,
// private: PKCS#8).
using System;
using System.Security.Cryptography;
using System.Text;
using NETCore.Encrypt.Internal;

namespace NETCore.Encrypt.Internal
{
    public class AESKey
    {
        public string Key { get; set; }
        public string IV { get; set; }
    }

    public class RSAKey
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
    }

    public enum RsaSize
    {
        R2048 = 2048,
        R3072 = 3072,
        R4096 = 4096
    }

    public enum MD5Length
    {
        L16 = 16,
        L32 = 32
    }
}

namespace NETCore.Encrypt
{
    public static class EncryptProvider
    {
        private const string KeyChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private static string RandomKey(int length)
        {
            return RandomNumberGenerator.GetString(KeyChars, length);
        }

        private static byte[] KeyBytes(string key, int length, string what)
        {
            byte[] bytes = key == null ? null : Encoding.UTF8.GetBytes(key);
            if (bytes == null || bytes.Length != length)
            {
                throw new ArgumentException(what + " must be " + length + " bytes long", what);
            }
            return bytes;
        }

        // ---- AES (256-bit key, PKCS#7 padding) ----

        public static AESKey CreateAesKey()
        {
            return new AESKey { Key = RandomKey(32), IV = RandomKey(16) };
        }

        /// <summary>ECB when vector is null, else CBC; the key and vector must have the cipher's lengths.</summary>
        private static byte[] SymmetricRun(SymmetricAlgorithm cipher, int keyLength, int vectorLength, byte[] data, string key, string vector, bool encrypt)
        {
            using (cipher)
            {
                cipher.Key = KeyBytes(key, keyLength, "key");
                if (vector == null)
                {
                    return encrypt ? cipher.EncryptEcb(data, PaddingMode.PKCS7) : cipher.DecryptEcb(data, PaddingMode.PKCS7);
                }
                byte[] iv = KeyBytes(vector, vectorLength, "vector");
                return encrypt ? cipher.EncryptCbc(data, iv, PaddingMode.PKCS7) : cipher.DecryptCbc(data, iv, PaddingMode.PKCS7);
            }
        }

        private static byte[] AesRun(byte[] data, string key, string vector, bool encrypt)
        {
            return SymmetricRun(Aes.Create(), 32, 16, data, key, vector, encrypt);
        }

        /// <summary>AES ECB mode.</summary>
        public static string AESEncrypt(string data, string key)
        {
            return Convert.ToBase64String(AesRun(Encoding.UTF8.GetBytes(data), key, null, true));
        }

        /// <summary>AES CBC mode.</summary>
        public static string AESEncrypt(string data, string key, string vector)
        {
            return Convert.ToBase64String(AesRun(Encoding.UTF8.GetBytes(data), key, vector, true));
        }

        public static byte[] AESEncrypt(byte[] data, string key, string vector)
        {
            return AesRun(data, key, vector, true);
        }

        public static string AESDecrypt(string data, string key)
        {
            return Encoding.UTF8.GetString(AesRun(Convert.FromBase64String(data), key, null, false));
        }

        public static string AESDecrypt(string data, string key, string vector)
        {
            return Encoding.UTF8.GetString(AesRun(Convert.FromBase64String(data), key, vector, false));
        }

        public static byte[] AESDecrypt(byte[] data, string key, string vector)
        {
            return AesRun(data, key, vector, false);
        }

        // ---- DES (Triple DES, 24-byte key, PKCS#7 padding) ----

        public static string CreateDesKey()
        {
            return RandomKey(24);
        }

        public static string CreateDesIv()
        {
            return RandomKey(8);
        }

        private static byte[] DesRun(byte[] data, string key, string vector, bool encrypt)
        {
            return SymmetricRun(TripleDES.Create(), 24, 8, data, key, vector, encrypt);
        }

        /// <summary>DES ECB mode.</summary>
        public static string DESEncrypt(string data, string key)
        {
            return Convert.ToBase64String(DesRun(Encoding.UTF8.GetBytes(data), key, null, true));
        }

        public static byte[] DESEncrypt(byte[] data, string key)
        {
            return DesRun(data, key, null, true);
        }

        /// <summary>DES CBC mode.</summary>
        public static byte[] DESEncrypt(byte[] data, string key, string vector)
        {
            return DesRun(data, key, vector, true);
        }

        public static string DESDecrypt(string data, string key)
        {
            return Encoding.UTF8.GetString(DesRun(Convert.FromBase64String(data), key, null, false));
        }

        public static byte[] DESDecrypt(byte[] data, string key)
        {
            return DesRun(data, key, null, false);
        }

        public static byte[] DESDecrypt(byte[] data, string key, string vector)
        {
            return DesRun(data, key, vector, false);
        }

        // ---- RSA (PEM keys) ----

        public static RSAKey CreateRsaKey(RsaSize rsaSize = RsaSize.R2048)
        {
            using (RSA rsa = RSA.Create((int)rsaSize))
            {
                return new RSAKey
                {
                    PublicKey = rsa.ExportSubjectPublicKeyInfoPem(),
                    PrivateKey = rsa.ExportPkcs8PrivateKeyPem()
                };
            }
        }

        private static RSA LoadRsa(string pem)
        {
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(pem);
            return rsa;
        }

        /// <summary>Encrypts the UTF-8 bytes of srcString; the result is Base64.</summary>
        public static string RSAEncrypt(string publicKey, string srcString, RSAEncryptionPadding padding = null)
        {
            using (RSA rsa = LoadRsa(publicKey))
            {
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(srcString), padding ?? RSAEncryptionPadding.Pkcs1));
            }
        }

        public static string RSADecrypt(string privateKey, string srcString, RSAEncryptionPadding padding = null)
        {
            using (RSA rsa = LoadRsa(privateKey))
            {
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(srcString), padding ?? RSAEncryptionPadding.Pkcs1));
            }
        }

        /// <summary>SHA-256 with PKCS#1 v1.5 signature of the UTF-8 content, as Base64.</summary>
        public static string RSASign(string content, string privateKey)
        {
            using (RSA rsa = LoadRsa(privateKey))
            {
                return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }

        public static bool RSAVerify(string content, string signStr, string publicKey)
        {
            using (RSA rsa = LoadRsa(publicKey))
            {
                return rsa.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(signStr), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        // ---- MD5 and Base64 ----

        /// <summary>Upper-case hex MD5 of the UTF-8 string: 32 chars, or for L16 the middle 16 of those.</summary>
        public static string Md5(string srcString, MD5Length length = MD5Length.L32)
        {
            string hex = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(srcString)));
            return length == MD5Length.L16 ? hex.Substring(8, 16) : hex;
        }

        public static string Base64Encrypt(string input)
        {
            return Base64Encrypt(input, Encoding.UTF8);
        }

        public static string Base64Encrypt(string input, Encoding encoding)
        {
            return Convert.ToBase64String(encoding.GetBytes(input));
        }

        public static string Base64Decrypt(string input)
        {
            return Base64Decrypt(input, Encoding.UTF8);
        }

        public static string Base64Decrypt(string input, Encoding encoding)
        {
            return encoding.GetString(Convert.FromBase64String(input));
        }
    }
}
