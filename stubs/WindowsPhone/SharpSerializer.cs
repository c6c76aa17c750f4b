// Stand-in for SharpSerializer (Polenter.Serialization), which NuGet does not serve here. It writes the
// object's type name and then its data as JSON (System.Text.Json), each length-prefixed, and reads
// back exactly that, ignoring any bytes after it.
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Polenter.Serialization
{
    public class SharpSerializer
    {
        /// <summary>
        /// The format written is binary whichever mode is asked for.
        /// </summary>
        public SharpSerializer(bool binarySerialization)
        {
        }

        public void Serialize(object data, Stream stream)
        {
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                byte[] json = JsonSerializer.SerializeToUtf8Bytes(data, data.GetType());
                writer.Write(data.GetType().AssemblyQualifiedName);
                writer.Write(json.Length);
                writer.Write(json);
            }
        }

        public object Deserialize(Stream stream)
        {
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                Type type = Type.GetType(reader.ReadString(), true);
                return JsonSerializer.Deserialize(reader.ReadBytes(reader.ReadInt32()), type);
            }
        }
    }
}
