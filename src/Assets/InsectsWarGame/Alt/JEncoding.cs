using System;

namespace Assets.InsectsWarGame.Alt
{
    /// <summary>
    /// Helpers for putting arbitrary text into a URL query value and reading it back.
    /// </summary>
    public class JEncoding
    {
        /// <summary>
        /// 将一个字符串进行编码处理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Encode(string str)
        {
            // Percent-encodes all but unreserved characters, so "a b&c" becomes "a%20b%26c" for
            // use in a query value.
            return System.Uri.EscapeDataString(str);
        }

        /// <summary>
        /// 将一个字符串进行解码处理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UnEncode(string str)
        {
            return System.Uri.UnescapeDataString(str);
        }
    }
}
