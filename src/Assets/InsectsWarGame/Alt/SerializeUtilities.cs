/*
 * Turns an object into a Base64 string through BinaryFormatter and back again, so that
 * Desrialize(default(T), Serialize(x)) rebuilds x. In both directions any failure is wrapped in a
 * new Exception whose message keeps the original message after a fixed prefix.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.InsectsWarGame.Alt
{
    public class SerializeUtilities
    {
        /// <summary>
        /// 序列化转换对象
        /// </summary>
        /// <typeparam name="T">转换的对象泛型</typeparam>
        /// <param name="obj">泛型对象</param>
        /// <returns>序列化后的结果</returns>
        public static string Serialize<T>(T obj)
        {
            try
            {
                IFormatter fmt = new BinaryFormatter();
                MemoryStream SerializeMemoryStream = new MemoryStream();
                fmt.Serialize(SerializeMemoryStream, obj);
                // The stream is rewound so the whole written payload is read into the buffer.
                SerializeMemoryStream.Position = 0;
                byte[] buffer = new byte[SerializeMemoryStream.Length];
                SerializeMemoryStream.Read(buffer, 0, buffer.Length);
                SerializeMemoryStream.Flush();
                SerializeMemoryStream.Close();
                return Convert.ToBase64String(buffer);
            }
            catch (Exception ex)
            {
                throw new Exception("序列化失败,原因:" + ex.Message);
            }
        }

        /// <summary>
        /// 反序列化转换对象
        /// </summary>
        /// <typeparam name="T">转换的对象泛型</typeparam>
        /// <param name="obj">泛型对象</param>
        /// <param name="str">序列化后的结果</param>
        /// <returns></returns>
        public static T Desrialize<T>(T obj, string str)
        {
            try
            {
                // The incoming obj only fixes T; its value is always replaced by the deserialized
                // object.
                obj = default(T);
                IFormatter fmt = new BinaryFormatter();
                byte[] buffer = Convert.FromBase64String(str);
                MemoryStream ms = new MemoryStream(buffer);
                // The cast throws when the stored object is not a T, and that ends in the catch as
                // a wrapped failure.
                obj = (T)fmt.Deserialize(ms);
                ms.Flush();
                ms.Close();
            }
            catch (Exception ex)
            {
                throw
                new Exception("反序列化失败,原因:" + ex.Message);
            }
            return obj;
        }
    }

}
