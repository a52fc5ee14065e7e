/*
 * Encrypts strings to Base64 ciphertext with DES and decrypts them back. A lazily created shared
 * instance holds the key string, and its two public methods pass that key to private static
 * helpers along with a fixed IV. Each helper uses the key's first eight characters, encoded as
 * UTF-8, runs the data through a CryptoStream into memory, and returns an empty string when the
 * work inside its try block fails.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace MySecurity
{
	public class KeyPwd
	{
		private static KeyPwd _instance = null;

		private string _key;

		/// <summary>
		/// The same IV serves both directions, so text decrypts correctly only with the key and IV
		/// it was encrypted with.
		/// </summary>
		private static byte[] IV = new byte[] {0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF};
		
		public KeyPwd ()
		{
			_key = "<DES_KEY_PLACEHOLDER>";
		}

		public static KeyPwd Instance 
		{
			get {
				// The instance is built on the first read and reused afterwards.
				if (_instance == null) {
					_instance = new KeyPwd();
				}

				return _instance;
			}
		}

		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="Source">字符串</param>
		public string Encrypto (string Source)
		{
			return Encrypt(_key, Source);
		}

		/// <summary>  
        /// 解密  
        /// </summary>  
        /// <param name="Source">字符串</param>  
		public string Decrypto (string Source)
		{
			return Decrypt(_key, Source);
		}

		#region 私有部分
		/// <summary>  
        /// DES加密  
        /// </summary>  
        /// <param name="Key">密钥(取前8个字符)</param>  
        /// <param name="str">需要被加密的字符串</param>  
        /// <returns>密文(base64格式)</returns>  
        private static string Encrypt(string Key, string str)  
        {  
            // This line sits outside the try block, so a key shorter than eight characters makes
            // Substring throw out of Encrypt instead of returning an empty string.
            byte[] KeyArray = Encoding.UTF8.GetBytes(Key.Substring(0, 8));  
            byte[] IVArray = IV;  
            byte[] Buffer = Encoding.UTF8.GetBytes(str);  
            try  
            {  
                DESCryptoServiceProvider Des = new DESCryptoServiceProvider();  
                MemoryStream MStream = new MemoryStream();  
                CryptoStream CStream = new CryptoStream(MStream, Des.CreateEncryptor(KeyArray, IVArray), CryptoStreamMode.Write);//CryptoStreamMode.Write 变量必须为写入状态  
                CStream.Write(Buffer, 0, Buffer.Length);  
                // The final block is padded and written here, and MStream lacks the tail without
                // it. For example, 5 input bytes become one 8-byte block, which is 12 Base64
                // characters.
                CStream.FlushFinalBlock();  
                return Convert.ToBase64String(MStream.ToArray());  
            }  
            catch  
            {  
                return string.Empty;  
            }  
        } 

        /// <summary>
		/// DES 解密方法
		/// </summary>
		/// <param name="Key">密钥</param>
		/// <param name="DecryptStr">被解密的字符串</param>
		private static string Decrypt (string Key, string DecryptStr)
		{
			// Invalid Base64 or bad padding lands in the catch, and the empty string it returns
			// looks the same as an empty plaintext.
			try {
				//把密钥转换成字节数组
				byte[] KeyArray = Encoding.UTF8.GetBytes (Key.Substring(0,8)); 
				byte[] IVArray = IV;
				//把需要解密的字符串转换成字节数组
				byte[] Buffer = Convert.FromBase64String(DecryptStr);
				//声明1个新的DES对象
				DESCryptoServiceProvider Des = new DESCryptoServiceProvider();
				MemoryStream MStream = new MemoryStream();
				CryptoStream CStream = new CryptoStream(MStream, Des.CreateDecryptor(KeyArray, IVArray), CryptoStreamMode.Write);
				CStream.Write(Buffer, 0, Buffer.Length);
				CStream.FlushFinalBlock();
				return Encoding.UTF8.GetString(MStream.ToArray());
			} catch {
				return string.Empty;
			}
	
		}
		#endregion
	}
}
