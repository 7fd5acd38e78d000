/*
 * Converts objects to and from gzip-compressed XML bytes with a caller-supplied serializer;
 * SyncServiceProxy uses it for its request and response payloads.
 */
using System.Xml.Serialization;

using System.IO;
using System.IO.Compression;

namespace PelmeDor.Synchronisation {
    class SerialisationHelper {
        public static byte[] SerialiseAsXmlAndCompress(object o, XmlSerializer xs)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen keeps ms usable after the gzip stream closes. The stream must be
                // disposed before ToArray so that its final compressed block is written into ms.
                using (GZipStream zipStream = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    xs.Serialize(zipStream, o);
                }

                return ms.ToArray();
            }
        }

        public static object DecompressAndDeserialiseFromXml(byte[] data, XmlSerializer xs)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                using (GZipStream zipStream = new GZipStream(ms, CompressionMode.Decompress, true))
                {
                    return xs.Deserialize(zipStream);
                }
            }
        }
    }
}
