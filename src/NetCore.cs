/*
 * Wraps the EncryptProvider from NETCore.Encrypt behind static Encrypt and Decrypt classes that
 * all read the same static AES, DES and RSA key fields. InitKey fills only the fields that are
 * still null, so it must run before any keyed call, and repeated calls keep the existing keys.
 * Each Decrypt method undoes the Encrypt method of the same name only while both see the same key
 * values, since nothing here stores or reloads them. MD5 and RSA signing have no Decrypt
 * counterpart.
 */
using NETCore.Encrypt;
using NETCore.Encrypt.Internal;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class NetCore
{
    #region 密钥

    /// <summary>
    /// Holds the AES key and IV; ECB calls use only the key, while CBC calls use both.
    /// </summary>
    public static AESKey m_AESKey;
    /// <summary>
    /// The DES key and IV strings are shared by the string and byte overloads in both classes.
    /// </summary>
    public static string m_DESKey;
    public static string m_DESIv;
    /// <summary>
    /// RSA pair: Encrypt.RSA uses the public key and Decrypt.RSA uses the private key.
    /// </summary>
    public static RSAKey m_RSAKey;
    /// <summary>
    /// Assigning a field before this call makes InitKey keep that value, which lets a fixed key
    /// replace a generated one.
    /// </summary>
    public static void InitKey()
    {
        Debug.Log("请开启宏UNITY");
        if (m_AESKey == null)
        {
            m_AESKey = EncryptProvider.CreateAesKey();
        }
        if (m_DESKey == null)
        {
            m_DESKey = EncryptProvider.CreateDesKey();
        }
        if (m_DESIv == null)
        {
           m_DESIv = EncryptProvider.CreateDesIv();
        }
        if (m_RSAKey == null)
        {
            m_RSAKey = EncryptProvider.CreateRsaKey(RsaSize.R2048);
        }
    }
    #endregion

    #region 加密

    public static class Encrypt
    {
        #region 加密算法

        /// <summary>
        /// AES加密（ECB模式）
        /// </summary>
        public static string AES_ECBMode(string content)
        {
            // With m_AESKey still null this line throws NullReferenceException, as does every AES
            // and RSA method called before InitKey.
            return EncryptProvider.AESEncrypt(content, m_AESKey.Key);
        }
        /// <summary>
        /// AES加密（CBC模式）
        /// </summary>
        public static string AES_CBCMode(string content)
        {
            return EncryptProvider.AESEncrypt(content, m_AESKey.Key, m_AESKey.IV);
        }
        public static byte[] AES_CBCMode(byte[] bytes)
        {
            return EncryptProvider.AESEncrypt(bytes, m_AESKey.Key, m_AESKey.IV);
        }
        /// <summary>
        /// DES加密
        /// </summary>
        public static string DES_ECBMode(string content)
        {
            return EncryptProvider.DESEncrypt(content, m_DESKey);
        }

        public static byte[] DES_ECBMode(byte[] bytes)
        {
            return EncryptProvider.DESEncrypt(bytes, m_DESKey);
        }

        public static byte[] DES_CBCMode(byte[] bytes)
        {
           return EncryptProvider.DESEncrypt(bytes, m_DESKey, m_DESIv);
        }
        /// <summary>
        /// RSA签名并验签
        /// </summary>
        public static bool RSA_SignAndVerify(string content)
        {
            // Signs with the private key and immediately verifies with the public key of the same
            // pair, so the result tests the key pair rather than any received signature.
            return EncryptProvider.RSAVerify(content, EncryptProvider.RSASign(content, m_RSAKey.PrivateKey), m_RSAKey.PublicKey);
        }

        /// <summary>
        /// RSA加密
        /// </summary>
        public static string RSA(string content)
        {
            // The PKCS#1 padding here matches the padding that Decrypt.RSA uses.
            return EncryptProvider.RSAEncrypt(m_RSAKey.PublicKey, content, RSAEncryptionPadding.Pkcs1);
        }

        /// <summary>
        /// MD5_32加密
        /// </summary>
        public static string MD5_32(string content)
        {
            // MD5 is a one-way hash, so neither length has a Decrypt method.
            return EncryptProvider.Md5(content, MD5Length.L32);
        }

        /// <summary>
        /// MD5_16加密
        /// </summary>
        public static string MD5_16(string content)
        {
            return EncryptProvider.Md5(content, MD5Length.L16);
        }

        /// <summary>
        /// Base64加密（UTF8编码）
        /// </summary>
        public static string Base64_UTF8(string content)
        {
            // Base64 is a keyless reversible encoding; the UTF-8 and ASCII variants must be
            // decoded with the matching Decrypt variant.
            return EncryptProvider.Base64Encrypt(content);
        }

        /// <summary>
        /// Base64加密（ASCII编码）
        /// </summary>
        public static string Base64_ASCII(string content)
        {
            return EncryptProvider.Base64Encrypt(content, Encoding.ASCII);
        }
        #endregion
    }

    #endregion

    #region 解密

    public static class Decrypt
    {
        #region 解密算法

        /// <summary>
        /// AES解密（ECB模式）
        /// </summary>
        public static string AES_ECBMode(string content)
        {
            return EncryptProvider.AESDecrypt(content, m_AESKey.Key);
        }

        /// <summary>
        /// AES解密（CBC模式）
        /// </summary>
        public static string AES_CBCMode(string content)
        {
            return EncryptProvider.AESDecrypt(content, m_AESKey.Key, m_AESKey.IV);
        }

        public static byte[] AES_CBCMode(byte[] bytes)
        {
            return EncryptProvider.AESDecrypt(bytes, m_AESKey.Key, m_AESKey.IV);
        }

        /// <summary>
        /// DES解密
        /// </summary>
        public static string DES_ECBMode(string content)
        {
            return EncryptProvider.DESDecrypt(content, m_DESKey);
        }

        public static byte[] DES_ECBMode(byte[] bytes)
        {
            return EncryptProvider.DESDecrypt(bytes, m_DESKey);
        }

        public static byte[] DES_CBCMode(byte[] bytes)
        {
            return EncryptProvider.DESDecrypt(bytes, m_DESKey, m_DESIv);
        }
        /// <summary>
        /// RSA解密
        /// </summary>
        public static string RSA(string content)
        {
            // Only the private key of the pair held in m_RSAKey can reverse Encrypt.RSA.
            return EncryptProvider.RSADecrypt(m_RSAKey.PrivateKey, content, RSAEncryptionPadding.Pkcs1);
        }

        /// <summary>
        /// Base64解密（UTF8编码）
        /// </summary>
        public static string Base64_UTF8(string content)
        {
            return EncryptProvider.Base64Decrypt(content);
        }

        /// <summary>
        /// Base64解密（ASCII编码）
        /// </summary>
        public static string Base64_ASCII(string content)
        {
            return EncryptProvider.Base64Decrypt(content, Encoding.ASCII);
        }
        #endregion
    }

    #endregion
}
