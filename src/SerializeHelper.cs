/*
 * Saves and loads objects as XML, as BinaryFormatter bytes or Base64 text, and as Unity
 * JsonUtility JSON, to files or strings. Most methods catch their own exceptions, log them through
 * Debug and return false, an empty string or default(T). SerializerObject and DeSerializerObject
 * let exceptions reach the caller. Every binary load installs a RestrictedBinder keyed to T, so a
 * stream naming a type outside the allowed set makes Deserialize throw and the load return
 * default(T).
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Runtime.Serialization;

public class SerializeHelper
{
    #region xmlAbout

    public static bool XmlSerialize<T>(string path, T obj)
    {
        try
        {
            // FileMode.Create replaces any existing file at path.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    // Uses the runtime type of obj, so a derived object is written with its own
                    // members, whereas SerializeToXmlString uses typeof(T).
                    System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                    ser.Serialize(streamWriter, obj);
                }
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("此类无法转换成xml " + obj.GetType() + "," + e);
        }

        return false;
    }

    public static string SerializeToXmlString<T>(T obj)
    {
        try
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream();
            xmlSerializer.Serialize(memoryStream, obj);
            // The XML text comes from decoding the whole stream buffer; on failure the method
            // returns an empty string rather than null.
            string str = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
            memoryStream.Close();
            return str;
        }
        catch (Exception e)
        {
            Debug.LogError("此类无法转换成xml " + obj.GetType() + "," + e);
            return "";
        }
    }

    // 反序列化
    public static T XmlDeserialize<T>(string path)
    {
        T value = default(T);
        // A missing file only logs a warning and yields default(T), which is null for reference
        // types.
        if (!File.Exists(path))
        {
            Debug.LogWarning("Xml文件不存在:" + path);
            return value;
        }

        try
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                value = (T) xmlSerializer.Deserialize(XmlReader.Create(fileStream));
            }
        }
        catch (Exception e)
        {
            // The file is read again as text so that the log shows the content that failed to
            // parse.
            string content = File.ReadAllText(path);
            Debug.LogError("此xml无法转成对象: " + path + ", " + e + "\n content:" + content);
        }

        return value;
    }

    public static T XmlDeserializeFromXmlString<T>(string xmlString)
    {
        try
        {
            var serializer = new XmlSerializer(typeof(T));
            // The string is turned into UTF-8 bytes so that XmlReader can read it as a stream; any
            // parse failure is logged and gives default(T).
            using (System.IO.Stream s = new MemoryStream((System.Text.Encoding.GetEncoding("utf-8")).GetBytes(xmlString)))
            {
                using (var reader = XmlReader.Create(s))
                {
                    return (T) serializer.Deserialize(reader);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("此xmlString无法转成对象:" + e);
            return default(T);
        }
    }

    #endregion

    #region 二进制

    public static bool BinarySerilize(string path, object obj)
    {
        try
        {
            // BinaryFormatter needs obj's type and the types of its fields to be marked
            // serializable; the file at path is replaced.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                IFormatter bf = new BinaryFormatter();
                bf.Serialize(fileStream, obj);
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("此类无法转换成二进制 " + obj.GetType() + "," + e);
        }

        return false;
    }

    public static T BinaryDeSerilalize<T>(string path)
    {
        try
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IFormatter bf = new BinaryFormatter();
                // The binder limits which types the stream may name; a refused type throws
                // SerializationException, which is caught below, so the call returns default(T).
                bf.Binder = new RestrictedBinder(typeof(T));
                return (T) bf.Deserialize(fileStream);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("无法反序列化:" + path + "," + e);
            return default(T);
        }
    }

    /// <summary>
    /// 反序列化字节数组
    /// </summary>
    /// <param name="bytes"></param> 
    /// <returns></returns>
    public static T BinaryDeSerilalize<T>(byte[] bytes)
    {
        try
        {
            IFormatter bf = new BinaryFormatter();
            bf.Binder = new RestrictedBinder(typeof(T));
            Stream memoryStream = new MemoryStream(bytes);
            return (T) bf.Deserialize(memoryStream);
        }
        catch (Exception e)
        {
            Debug.LogError("无法反序列化" + e);
            return default(T);
        }
    }

    public static string BinarySerilizeToString<T>(T obj)
    {
        try
        {
            IFormatter formatter = new BinaryFormatter();
            string ret = string.Empty;
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                // The bytes are stored as Base64 so they survive as text;
                // BinaryDeSerilalizeByString reverses this.
                ret = Convert.ToBase64String(stream.ToArray());
                stream.Flush();
            }

            return ret;
        }
        catch (Exception e)
        {
            Debug.LogError("无法序列化成二级制字符串：" + e);
            return "";
        }
    }

    /// <summary>
    /// 反序列化二进制字符串
    /// </summary>
    /// <param name="str"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T BinaryDeSerilalizeByString<T>(string str)
    {
        try
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new RestrictedBinder(typeof(T));
            // Text that is not valid Base64 throws FormatException here, which is caught and
            // logged like a deserialization error.
            byte[] bytes = Convert.FromBase64String(str);
            T ret;
            using (Stream stream = new MemoryStream(bytes, 0, bytes.Length))
            {
                ret = (T) formatter.Deserialize(stream);
            }

            return ret;
        }
        catch (Exception e)
        {
            Debug.LogError("无法反序列化二级制字符串：" + e);
        }

        return default(T);
    }

    /// <summary>
    /// 只允许反序列化程序自身及基础集合中的类型
    /// </summary>
    private sealed class RestrictedBinder : SerializationBinder
    {
        /// <summary>
        /// Holds the assembly of the T requested by the caller; types from it are accepted, along
        /// with types from SerializeHelper's own assembly.
        /// </summary>
        private readonly Assembly expectedAssembly;

        public RestrictedBinder(Type expectedType)
        {
            this.expectedAssembly = expectedType.Assembly;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Builds an assembly-qualified name from the parts named in the stream. The false
            // argument makes an unresolvable name return null, which is then refused like a
            // disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !this.IsAllowed(type))
            {
                throw new SerializationException("不允许反序列化此类型: " + typeName);
            }

            return type;
        }

        private bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so MyType[][] reduces to MyType.
            if (type.IsArray)
            {
                return this.IsAllowed(type.GetElementType());
            }

            // Every generic argument must pass, and then the generic type itself goes through the
            // checks below; for example, List<MyType> needs MyType to be allowed and List itself
            // to pass the assembly and namespace test.
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!this.IsAllowed(argument))
                    {
                        return false;
                    }
                }
            }

            // Delegate types, and any type whose name contains "Delegate", are refused even when
            // they come from an allowed assembly, because this check runs before the assembly
            // test.
            if (typeof(Delegate).IsAssignableFrom(type) || type.Name.Contains("Delegate"))
            {
                return false;
            }

            if (type.Assembly == this.expectedAssembly || type.Assembly == typeof(SerializeHelper).Assembly)
            {
                return true;
            }

            // Any other type must live in the same assembly as object and sit directly in System,
            // System.Collections or System.Collections.Generic; nested namespaces such as
            // System.IO are refused.
            return type.Assembly == typeof(object).Assembly &&
                   (type.Namespace == "System" || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic");
        }
    }

    #endregion

    #region Json

    public static bool JsonSerilize<T>(string path, T obj)
    {
        try
        {
            // The JsonUtility.ToJson output overwrites the file; failures are logged only as a
            // warning, unlike the XML and binary writers, which log errors.
            File.WriteAllText(path, JsonUtility.ToJson(obj));
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("此类无法转换成json " + obj.GetType() + "," + e);
        }

        return false;
    }

    public static T JsonDeSerilize<T>(string path)
    {
        try
        {
            // Reads the whole file, then parses it with JsonUtility; a missing file or bad JSON is
            // logged as a warning and gives default(T).
            var streamReader = new StreamReader(path);
            var content = streamReader.ReadToEnd();
            streamReader.Dispose();
            return JsonUtility.FromJson<T>(content);
        }
        catch (Exception e)
        {
            Debug.LogWarning("json解析失败，" + e);
        }

        return default(T);
    }

    #endregion


    public static void SerializerObject<T>(string filePath, T mapData)
    {
        // Unlike XmlSerialize, nothing here catches exceptions, so a write or serialization
        // failure reaches the caller.
        using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
        {
            StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
            XmlSerializer xmlConvert = new XmlSerializer(mapData.GetType());
            xmlConvert.Serialize(streamWriter, mapData);
            streamWriter.Close();
            fileStream.Close();
        }
    }

    public static T DeSerializerObject<T>(string filePath)
    {
        // This is also uncaught: a missing file or invalid XML throws to the caller instead of
        // returning default(T).
        using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
            XmlSerializer xmlConvert = new XmlSerializer(typeof(T));
            T data = (T) xmlConvert.Deserialize(XmlReader.Create(fileStream));
            fileStream.Close();
            return data;
        }
    }
}
