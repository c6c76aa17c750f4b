/*
 * Wraps SharpSerializer for reading and writing objects on a stream. On a null argument it shows a
 * message box and returns early, returning null when reading, instead of throwing.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

using Polenter.Serialization;

namespace Helpers
{
    public static class SerializeHelper
    {
        public static void Serialize(System.IO.Stream streamObject, object obj)
        {
            if (obj == null || streamObject == null)
            {
                MessageBox.Show("error serializing");
                return;
            }

            // True selects SharpSerializer's binary format; Deserialize uses the same setting, so
            // stored files stay readable.
            SharpSerializer mySerializer = new SharpSerializer(true);

            mySerializer.Serialize(obj, streamObject);

        }

        public static object Deserialize(System.IO.Stream streamObject)
        {
            if (streamObject == null)
            {
                MessageBox.Show("error deserializing");
                return null;
            }

            SharpSerializer mySerializer = new SharpSerializer(true);
            return mySerializer.Deserialize(streamObject);
        }
    }

   
}
