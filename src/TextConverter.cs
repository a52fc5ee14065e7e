/*
 * Converts text to and from Base64 of its UTF-8 bytes; decoding throws FormatException when the
 * input is not valid Base64.
 */
using System;
using System.Text;
using System.Security.Cryptography;
public class TextConverter
{
    public TextConverter() { }

    // 转换为UTF-8字符串
    public static string UTF8Convert(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    //转换为UTF-8编码的Base64字符串
    public static string ConvertToUTF8(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }
}
