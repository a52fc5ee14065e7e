/*
 * Encrypts and decrypts byte arrays, files and text with a password, using DES, RC2, Rijndael or
 * TripleDES from System.Security.Cryptography. Each static path derives an eight-byte key and IV
 * from the password, builds a transform in CICryptoTransform, and pushes the data through a
 * CryptoStream in Encrypt or Decrypt. The file and text helpers only turn their input into bytes
 * and back around those two calls. CryptFromBigFile works in fixed-size chunks, and Get16bitBlen
 * supplies the matching encrypted chunk length for decryption. An instance holds one plain-text
 * stream and one cipher-text stream: fill one side through the constructor or Write, call Crypt,
 * then Read the other side.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Alt.Security
{
    public class SymmetricAlgorithmHandle : IDisposable
    {
        public SymmetricAlgorithmHandle() { }

        /// <summary>
        /// Places the buffer on the input side for the chosen direction: the plain-text stream when
        /// encrypting, the cipher-text stream when decrypting. The password is kept for the later
        /// Crypt call.
        /// </summary>
        public SymmetricAlgorithmHandle(byte[] buffer, string password,
            EDStyle style)
        {
            _aesstyle = style;
            _password = password;
            switch (style)
            {
                case EDStyle.Encrypt:
                    _noaesmstream = new MemoryStream(buffer);
                    break;
                case EDStyle.Decrypt:
                    _aesmstream = new MemoryStream(buffer);
                    break;
            }
        }

        static SymmetricAlgorithmHandle _instance = null;

        /// <summary>
        /// Lazily creates one shared instance with the parameterless constructor, so it has no
        /// password, no direction and no streams until Write is called.
        /// </summary>
        public static SymmetricAlgorithmHandle Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SymmetricAlgorithmHandle();
                return _instance;
            }
        }

        /// <summary>
        /// Gives the encrypted size of one full 10240-byte chunk from CryptFromBigFile. With the
        /// default PKCS7 padding, a length that is already a multiple of the block size gains one
        /// whole block. That is 10240 + 8 = 10248 for the 8-byte-block ciphers and 10240 + 16 =
        /// 10256 for Rijndael. Any other style gives 0.
        /// </summary>
        private static int Get16bitBlen(SAStyle saStyle)
        {
            int len = 0;
            switch (saStyle)
            {
                case SAStyle.DES:
                    len = 10248;
                    break;
                case SAStyle.RC2:
                    len = 10248;
                    break;
                case SAStyle.Rijndael:
                    len = 10256;
                    break;
                case SAStyle.TripleDES:
                    len = 10248;
                    break;
            }
            return len;
        }

        /// <summary>
        /// Encrypts the whole array in one pass and returns the cipher text, which includes the
        /// padding added by FlushFinalBlock. Any failure, including a null password or null data,
        /// is rethrown as a plain Exception with a fixed message, so the original exception is not
        /// kept.
        /// </summary>
        public static byte[] Encrypt(byte[] data, string password, SAStyle saStyle)
        {
            byte[] buffer;
            try
            {
                // PadLeft guarantees at least eight characters, and every character encodes to at
                // least one UTF-8 byte, so the copy of eight bytes cannot run short. For example,
                // "abc" becomes five spaces followed by "abc", and a longer password contributes
                // only its first eight bytes. The IV is built the same way, so key and IV are
                // equal.
                byte[] rgbKey = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(
                    password.PadLeft(rgbKey.Length)), 0, rgbKey, 0, 8);
                byte[] rgbIV = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(
                    password.PadLeft(rgbIV.Length)), 0, rgbIV, 0, 8);
                ICryptoTransform transform = CICryptoTransform(rgbKey, rgbIV,
                    saStyle, EDStyle.Encrypt);
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream cstream =
                        new CryptoStream(stream, transform,
                        CryptoStreamMode.Write))
                    {
                        cstream.Write(data, 0, data.Length);
                        // FlushFinalBlock writes the last padded block, and it has to run before
                        // ToArray; otherwise the final block would be missing from the result.
                        cstream.FlushFinalBlock();
                        buffer = stream.ToArray();
                    }
                }
            }
            catch
            {
                throw new Exception("加密失败！");
            }
            return buffer;
        }

        /// <summary>
        /// Mirror of Encrypt. It must use the same password and algorithm that produced the data,
        /// or the padding check will fail and the error is rethrown as a plain Exception.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string password, SAStyle saStyle)
        {
            byte[] buffer;
            try
            {
                byte[] rgbKey = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(password.PadLeft(rgbKey.Length)),
                    0, rgbKey, 0, 8);
                byte[] rgbIV = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(password.PadLeft(rgbIV.Length)),
                    0, rgbIV, 0, 8);
                ICryptoTransform transform = CICryptoTransform(rgbKey,
                    rgbIV, saStyle, EDStyle.Decrypt);
                using (MemoryStream stream = new MemoryStream(data))
                {
                    using (CryptoStream cstream =
                        new CryptoStream(stream, transform,
                        CryptoStreamMode.Read))
                    {
                        using (MemoryStream mstream = new MemoryStream())
                        {
                            // Drains the CryptoStream in 2048-byte reads until Read returns 0, so
                            // cipher text of any length is fully decrypted.
                            byte[] qbuffer = new byte[2048];
                            int len = 0;
                            while ((len = cstream.Read(qbuffer, 0,
                                qbuffer.Length)) > 0)
                            {
                                mstream.Write(qbuffer, 0, len);
                            }
                            buffer = mstream.ToArray();
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("解密失败！");
            }
            return buffer;
        }

        /// <summary>
        /// Decrypts using a single Read of at most count bytes instead of looping. CryptFromBigFile
        /// passes the cipher-chunk length, and that is enough room because the padded cipher text
        /// is always longer than its plain text. Only as many bytes as that one Read returns end up
        /// in the result.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string password, int count, SAStyle saStyle)
        {
            byte[] buffer;
            try
            {
                byte[] rgbKey = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(password.PadLeft(rgbKey.Length)),
                    0, rgbKey, 0, 8);
                byte[] rgbIV = new byte[8];
                Array.Copy(Encoding.UTF8.GetBytes(password.PadLeft(rgbIV.Length)),
                    0, rgbIV, 0, 8);
                ICryptoTransform transform = CICryptoTransform(rgbKey, rgbIV,
                    saStyle, EDStyle.Decrypt);
                using (MemoryStream stream = new MemoryStream(data))
                {
                    using (CryptoStream cstream =
                        new CryptoStream(stream, transform,
                        CryptoStreamMode.Read))
                    {
                        using (MemoryStream mstream = new MemoryStream())
                        {
                            byte[] qbuffer = new byte[count];
                            count = cstream.Read(qbuffer, 0,
                                    count);
                            mstream.Write(qbuffer, 0, count);
                            buffer = mstream.ToArray();
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("解密失败！");
            }
            return buffer;
        }

        /// <summary>
        /// Reads the whole file into memory with one Read call sized to the file length.
        /// </summary>
        private static byte[] __GetData(string sourceFileName)
        {
            using (FileStream stream = new FileStream(sourceFileName,
                FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        /// <summary>
        /// Loads the entire source file, encrypts or decrypts it as a single block, and overwrites
        /// or creates the target file with the result. An unrecognised direction leaves buffer
        /// null, so the write throws.
        /// </summary>
        public static void CryptFromFile(string sourceFileName,
            string saveFileName, string password, EDStyle edStyle, SAStyle saStyle)
        {
            byte[] buffer = null;
            byte[] sourceBuffer = __GetData(sourceFileName);
            switch (edStyle)
            {
                case EDStyle.Encrypt:
                    buffer = Encrypt(sourceBuffer, password, saStyle);
                    break;
                case EDStyle.Decrypt:
                    buffer = Decrypt(sourceBuffer, password, saStyle);
                    break;
            }
            using (FileStream stream = new FileStream(saveFileName, FileMode.Create,
                FileAccess.Write))
            {
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Same as CryptFromFile, but it returns the bytes instead of saving them, and returns null
        /// for an unrecognised direction.
        /// </summary>
        public static byte[] CryptFromFileToBytes(string sourceFileName,
           string password, EDStyle edStyle, SAStyle saStyle)
        {
            byte[] buffer = null;
            byte[] sourceBuffer = __GetData(sourceFileName);
            switch (edStyle)
            {
                case EDStyle.Encrypt:
                    buffer = Encrypt(sourceBuffer, password, saStyle);
                    break;
                case EDStyle.Decrypt:
                    buffer = Decrypt(sourceBuffer, password, saStyle);
                    break;
            }
            return buffer;
        }

        /// <summary>
        /// Encrypts or decrypts a file chunk by chunk, so each chunk carries its own padding and
        /// the output is a run of independently encrypted pieces. For example, a 25000-byte file
        /// encrypted with DES becomes chunks of 10248, 10248 and 4528 bytes (4520 rounded up to the
        /// block size). Decryption reads the same boundaries back.
        /// </summary>
        public static void CryptFromBigFile(string sourceFileName,
            string saveFileName, string password, EDStyle edStyle, SAStyle saStyle)
        {
            int len = 0;
            byte[] buffer = null;
            FileStream stream = new FileStream(sourceFileName, FileMode.Open,
                FileAccess.Read);
            FileStream sstream = new FileStream(saveFileName, FileMode.Create,
                FileAccess.Write);
            switch (edStyle)
            {
                case EDStyle.Encrypt:
                    byte[] sbuffer = new byte[10240];
                    while ((len = stream.Read(sbuffer, 0, sbuffer.Length)) > 0)
                    {
                        // A full read reuses the 10240-byte buffer directly. A shorter final read
                        // is copied into an exactly sized array, so stale bytes from the previous
                        // chunk are not encrypted.
                        if (len == 10240)
                            buffer = Encrypt(sbuffer, password, saStyle);
                        else
                        {
                            byte[] tbuffer = new byte[len];
                            Array.Copy(sbuffer, tbuffer, len);
                            buffer = Encrypt(tbuffer, password, saStyle);
                        }
                        sstream.Write(buffer, 0, buffer.Length);
                    }
                    break;
                case EDStyle.Decrypt:
                    // The decrypt buffer has to equal the encrypted size of one full chunk so that
                    // each read lines up with one independently padded piece. If Get16bitBlen
                    // returns 0, the loop never runs and the output file stays empty.
                    int blen = Get16bitBlen(saStyle);
                    byte[] dbuffer = new byte[blen];
                    while ((len = stream.Read(dbuffer, 0, dbuffer.Length)) > 0)
                    {
                        if (len == blen)
                            buffer = Decrypt(dbuffer, password, blen, saStyle);
                        else
                        {
                            byte[] tbuffer = new byte[len];
                            Array.Copy(dbuffer, tbuffer, len);
                            buffer = Decrypt(tbuffer, password, len, saStyle);
                        }
                        sstream.Write(buffer, 0, buffer.Length);
                    }
                    break;
            }
            // Closes the output file before the input. Both streams are opened at the start of the
            // method and are only released here, after the loop.
            sstream.Close();
            sstream.Dispose();
            stream.Close();
            stream.Dispose();
        }

        /// <summary>
        /// Builds the encryptor or decryptor for the chosen algorithm from the eight-byte key and
        /// IV. An unknown algorithm or direction returns null.
        /// </summary>
        private static ICryptoTransform CICryptoTransform(byte[] rgbKeyBuffer,
            byte[] rgbIVBuffer, SAStyle saStyle, EDStyle edStyle)
        {
            ICryptoTransform transform = null;
            switch (saStyle)
            {
                case SAStyle.DES:
                    DES des = DES.Create();
                    switch (edStyle)
                    {
                        case EDStyle.Encrypt:
                            transform = des.CreateEncryptor(rgbKeyBuffer, rgbIVBuffer);
                            break;
                        case EDStyle.Decrypt:
                            transform = des.CreateDecryptor(rgbKeyBuffer, rgbIVBuffer);
                            break;
                    }
                    break;
                case SAStyle.RC2:
                    RC2 rc2 = RC2.Create();
                    switch (edStyle)
                    {
                        case EDStyle.Encrypt:
                            transform = rc2.CreateEncryptor(rgbKeyBuffer, rgbIVBuffer);
                            break;
                        case EDStyle.Decrypt:
                            transform = rc2.CreateDecryptor(rgbKeyBuffer, rgbIVBuffer);
                            break;
                    }
                    break;
                case SAStyle.Rijndael:
                    // Rijndael needs 16-byte values, so both key and IV are formed from a fixed
                    // eight-byte prefix followed by the eight password-derived bytes.
                    Rijndael aes = Rijndael.Create();
                    byte[] aesbuffer = new byte[16];
                    byte[] aesbb = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    Array.Copy(aesbb, 0, aesbuffer, 0, 8);
                    Array.Copy(rgbIVBuffer, 0, aesbuffer, 8, 8);
                    byte[] aeskey = new byte[16];
                    Array.Copy(aesbb, 0, aeskey, 0, 8);
                    Array.Copy(rgbKeyBuffer, 0, aeskey, 8, 8);
                    switch (edStyle)
                    {
                        case EDStyle.Encrypt:
                            transform = aes.CreateEncryptor(aeskey, aesbuffer);
                            break;
                        case EDStyle.Decrypt:
                            transform = aes.CreateDecryptor(aeskey, aesbuffer);
                            break;
                    }
                    break;
                case SAStyle.TripleDES:
                    // TripleDES gets a 16-byte key made of the same fixed prefix plus the password
                    // bytes, while the eight-byte IV is used as it is, matching its 8-byte block.
                    TripleDES tdes = TripleDES.Create();
                    byte[] aesbuffer2 = new byte[16];
                    byte[] aesbb2 = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    Array.Copy(aesbb2, 0, aesbuffer2, 0, 8);
                    Array.Copy(rgbKeyBuffer, 0, aesbuffer2, 8, 8);
                    switch (edStyle)
                    {
                        case EDStyle.Encrypt:
                            transform = tdes.CreateEncryptor(aesbuffer2, rgbIVBuffer);
                            break;
                        case EDStyle.Decrypt:
                            transform = tdes.CreateDecryptor(aesbuffer2, rgbIVBuffer);
                            break;
                    }
                    break;
            }
            return transform;
        }

        /// <summary>
        /// Encryption turns each cipher byte into one char with a code from 0 to 255. Decryption
        /// reverses that mapping before decoding the plain text as UTF-8. A round trip therefore
        /// works only if the encrypted string reaches the decrypt call with every character still
        /// below 256.
        /// </summary>
        public static string CryptText(string text, string password, EDStyle edStyle,
            SAStyle saStyle)
        {
            string edtext = string.Empty;
            byte[] buffer = null;
            switch (edStyle)
            {
                case EDStyle.Encrypt:
                    byte[] tbuffer = Encoding.UTF8.GetBytes(text);
                    buffer = Encrypt(tbuffer, password, saStyle);
                    foreach (byte b in buffer)
                    {
                        edtext += (char)b;
                    }
                    break;
                case EDStyle.Decrypt:
                    byte[] textbuffer = __GetEncryptTextBytes(text);
                    buffer = Decrypt(textbuffer, password,
                    saStyle);
                    edtext = Encoding.UTF8.GetString(buffer);
                    break;
            }
            return edtext;
        }

        /// <summary>
        /// Rebuilds the cipher bytes from the string one char per byte. Casting to byte keeps only
        /// the low eight bits, so any character above 255 would be altered.
        /// </summary>
        private static byte[] __GetEncryptTextBytes(string text)
        {
            byte[] buffer = new byte[text.Length];
            for (int i = 0; i < buffer.Length; i++)
            {
                char c = Convert.ToChar(text.Substring(i, 1));
                buffer[i] = (byte)Convert.ToInt32(c);
            }
            return buffer;
        }

        /// <summary>
        /// Password used by Crypt for the instance-based path.
        /// </summary>
        private string _password;

        /// <summary>
        /// Direction chosen at construction. A new instance without a buffer starts at the enum's
        /// default value.
        /// </summary>
        private EDStyle _aesstyle;

        /// <summary>
        /// Cipher-text side: the input when decrypting, and Crypt's output when encrypting.
        /// </summary>
        private MemoryStream _aesmstream;

        /// <summary>
        /// Appends plain text to the plain-text stream, creating it on first use. This is the input
        /// side for encryption.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (_noaesmstream == null)
                _noaesmstream = new MemoryStream();
            _noaesmstream.Write(buffer, offset, count);
        }

        public void Read(byte[] buffer, int offset, int count)
        {
            // Crypt's result: the cipher text after an encryption, the plain text after a decryption.
            MemoryStream result = _aesstyle == EDStyle.Decrypt ? _noaesmstream : _aesmstream;
            if (result != null)
            {
                result.Read(buffer, offset, count);
            }
        }
        /// <summary>
        /// Plain-text side: the input when encrypting, and Crypt's output when decrypting.
        /// </summary>
        private MemoryStream _noaesmstream;

        /// <summary>
        /// Runs DES over the whole input stream and replaces the output stream with a new one
        /// positioned at 0, so a following Read starts at the beginning. If the input side was
        /// never filled, nothing happens.
        /// </summary>
        public void Crypt()
        {
            switch (_aesstyle)
            {
                case EDStyle.Encrypt:
                    if (_noaesmstream != null)
                    {
                        _aesmstream = new MemoryStream(
                            Encrypt(_noaesmstream.ToArray(), _password,
                            SAStyle.DES));
                    }
                    break;
                case EDStyle.Decrypt:
                    if (_aesmstream != null)
                    {
                        _noaesmstream = new MemoryStream(
                            Decrypt(_aesmstream.ToArray(), _password,
                            SAStyle.DES));
                    }
                    break;
            }
        }

        /// <summary>
        /// Disposes whichever of the two streams exist. Since both are MemoryStreams, nothing
        /// outside the process is released.
        /// </summary>
        public void Dispose()
        {
            if (_aesmstream != null)
            {
                _aesmstream.Dispose();
            }
            if (_noaesmstream != null)
            {
                _noaesmstream.Dispose();
            }
        }
    }
}
