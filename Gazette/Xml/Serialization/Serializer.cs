/*
 * Reads and writes one object of type T as XML, using UTF-8 without a byte order mark.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Gazette.Xml.Serialization
{
    public static class Serializer<T> where T : class, new()
    {
        public static T Load(string fileName)
        {
            T result = default(T);
            // A missing file skips reading, and a null result from deserializing is also replaced,
            // so Load returns a new T rather than null in both cases. Malformed XML is not caught,
            // and its exception reaches the caller.
            if (File.Exists(fileName))
            {
                var encoding = new UTF8Encoding(false);
                var serializer = new XmlSerializer(typeof(T));

                using (var sr = new StreamReader(fileName, encoding))
                {
                    result = serializer.Deserialize(sr) as T;
                }
            }
            if (result == null)
            {
                result = new T();
            }
            return result;
        }

        public static void Save(T data, string fileName)
        {
            var serializer = new XmlSerializer(typeof(T));

            // Passing false overwrites any existing file instead of appending to it.
            using (var sw = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                serializer.Serialize(sw, data);
            }
        }
    }
}
