/*
 * Gzip-compresses a stream into a byte array, and decompresses a gzip byte array back into a UTF-8
 * string; both directions move the data through CopyTo. Compress disposes the stream it is given.
 */
using System.IO;
using System.Text;


namespace Brinetra.ThreeG.Utilities
{
    public class CompressionHelper
    {
        public static byte[] Compress(Stream inputStream)
        {
            using (inputStream)
            {
                using (var outputMemory = new MemoryStream())
                {
                    // leaveOpen true keeps outputMemory usable after the GZipStream is disposed.
                    // That disposal must come before ToArray, because it writes the remaining
                    // compressed data and the gzip footer.
                    using (var gZipStream = new System.IO.Compression.GZipStream(outputMemory,
                        System.IO.Compression.CompressionMode.Compress, true))
                    {
                        CopyTo(inputStream, gZipStream);
                    }
                    outputMemory.Position = 0L;
                    return outputMemory.ToArray();
                }
            }
        }

        public static string Decompress(byte[] compressed)
        {
            using (var compressedStream = new MemoryStream(compressed))
            {
                using (var ms = new MemoryStream())
                {
                    byte[] output;
                    using (var zip = new System.IO.Compression.GZipStream(compressedStream,
                        System.IO.Compression.CompressionMode.Decompress, true))
                    {
                        CopyTo(zip, ms);
                    }
                    output = ms.ToArray();
                    // The decompressed bytes are read as UTF-8 text, so Decompress suits only data
                    // that was UTF-8 before compression.
                    return Encoding.UTF8.GetString(output, 0, output.Length);
                }
            }
        }

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0, which marks the end of the source.
        /// </summary>
        public static void CopyTo(Stream source, Stream destination)
        {
            byte[] buffer = new byte[4096];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }
    }
}
