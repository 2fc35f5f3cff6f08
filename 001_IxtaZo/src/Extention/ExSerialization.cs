/*
 * Extension methods that convert objects to and from binary, JSON and XML text. Binary uses
 * BinaryFormatter over a memory stream, so every object in the graph must be serializable. Clone
 * chains ToBytes and ToObject to produce a deep copy. JSON goes through DataContractJsonSerializer
 * as UTF-8, and XML goes through XmlSerializer.
 */
using System;
using System.Management.Instrumentation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;

namespace IxtaZo.Extention
{
    public static class ExSerialization
    {
        /// <summary>
        /// 通过序列化深度克隆对象
        /// T:对象类型
        /// s:需要克隆的对象
        /// 返回：克隆体
        /// </summary>
        public static T Clone<T>(this object obj)
        {
            // The round trip copies every object reachable from obj rather than sharing it. The
            // cast fails if the copy is not a T.
            return obj.ToBytes().ToObject<T>();
        }

        /// <summary>
        /// 将对象序列化为byte[]
        /// T:对象类型
        /// s:需要序列化的对象
        /// 返回：byte[]
        /// </summary>
        public static byte[] ToBytes(this object obj)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream serializationStream = new MemoryStream())
            {
                formatter.Serialize(serializationStream, obj);
                // ToArray returns only the bytes written, regardless of the stream position or
                // buffer size.
                return serializationStream.ToArray();
            }
        }

        /// <summary>
        /// 将对象转化为Json字符串
        /// T:对象类型
        /// s:需要序列化对象
        /// 返回：字符串
        /// </summary>
        public static string ToJson(this object obj)
        {
            // The runtime type is used, not the static type, so members of a derived type are
            // written too.
            DataContractJsonSerializer json = new DataContractJsonSerializer(obj.GetType());
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                json.WriteObject(stream, obj);
                // The serializer writes UTF-8 by default, so the bytes are decoded the same way.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// 将二进制数据转化为对象
        /// T:对象类型
        /// data:二进制数据
        /// 返回：对象
        /// </summary>
        public static T ToObject<T>(this byte[] data)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream serializationStream = new MemoryStream(data))
            {
                // This drops only the local reference; the caller's array and the stream still
                // hold the bytes.
                data = null;
                return (T)formatter.Deserialize(serializationStream);
            }
        }

        /// <summary>
        /// 将字符串转化为对象
        /// T:对象类型
        /// jsonText:字符串
        /// 返回：对象
        /// </summary>
        public static T ToObjectFromJson<T>(this string jsonText)
        {
            // The instance only supplies the type for the serializer, so T needs a public
            // parameterless constructor. ReadObject returns a separate object.
            T obj = Activator.CreateInstance<T>();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonText)))
            {
                var serializer = new DataContractJsonSerializer(obj.GetType());
                return (T)serializer.ReadObject(ms);
            }
        }

        /// <summary>
        /// 将XML字符串转化为对象
        /// T:对象类型
        /// xml:XML字符串
        /// 返回：对象
        /// </summary>
        public static T ToObjectFromXml<T>(this string xml)
        {
            // The serializer is built for T itself, unlike ToXml, which uses the object's runtime
            // type.
            var Serializer = new XmlSerializer(typeof(T));
            using (TextReader reader = new StringReader(xml))
            {
                return (T)Serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// 将对象序列化为XML字符串
        /// T:对象类型
        /// s:待序列化对象
        /// 返回：字符串
        /// </summary>
        public static string ToXml(this object obj)
        {
            var Serializer = new XmlSerializer(obj.GetType());
            using (TextWriter textWriter = new StringWriter())
            {
                // Supplying this set replaces the default xsi and xsd declarations with the single
                // Simple prefix.
                XmlSerializerNamespaces Names = new XmlSerializerNamespaces();
                Names.Add("Simple", "http://www.namespace.example/");
                Serializer.Serialize(textWriter, obj, Names);
                // StringWriter makes the declaration say utf-16. This rewrites it, the first
                // occurrence only, to utf-8.
                return new Regex("utf-16").Replace(textWriter.ToString(), "utf-8", 1);
            }
        }
    }
}
