/*
 * Decodes a Base64 region of a file, given as a start offset and length, into a new binary file.
 * It reads the region in chunks of at most 4096 characters and decodes each chunk on its own. The
 * decoded bytes are appended to the output, and the first chunk that fails to decode throws
 * FormatException.
 */
using tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;
using System;
using System.Buffers;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace tormeTro.Host.Engines.Files.Converter
{
    public class FilesConverter : IFilesConverter
    {
        public async Task ConverterBase64ToBinary(string filePath, (long startPos, long length, bool isCorruptedFile) region, string outputFilePath)
        {
            // Pooled buffers may be larger than requested. Every use slices them to the counts
            // actually read, and the finally block returns them even when decoding throws.
            var charBuffer = ArrayPool<char>.Shared.Rent(4096);
            var byteBuffer = ArrayPool<byte>.Shared.Rent(4096);
            try
            {
                await using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, useAsync: true);
                // Seeking before the reader is built makes its first read start at the region's
                // offset.
                fs.Seek(region.startPos, SeekOrigin.Begin);
                using var reader = new StreamReader(fs, Encoding.ASCII, detectEncodingFromByteOrderMarks: true, bufferSize: 4096, leaveOpen: true);

                await using var output = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, useAsync: true);

                long bytesToRead = region.length;
                while (bytesToRead > 0)
                {
                    // 4096 is a multiple of 4, so full chunks end on Base64 group boundaries. A
                    // 10000-char region is read as 4096, 4096 and 1808.
                    int maxToRead = (int)Math.Min(4096, bytesToRead);
                    int charsRead = await reader.ReadAsync(charBuffer.AsMemory(0, maxToRead));
                    if (charsRead == 0) break;

                    var span = charBuffer.AsSpan(0, charsRead);
                    if (Convert.TryFromBase64Chars(span, byteBuffer, out int bytesDecoded))
                    {
                        await output.WriteAsync(byteBuffer.AsMemory(0, bytesDecoded));
                    }
                    else
                    {
                        throw new FormatException("Dados Base64 inválidos durante a conversão.");
                    }

                    // ASCII characters are one byte each, so subtracting the chars read counts
                    // down the byte length.
                    bytesToRead -= charsRead;
                }
            }
            finally
            {
                ArrayPool<char>.Shared.Return(charBuffer);
                ArrayPool<byte>.Shared.Return(byteBuffer);
            }
        }
    }
}
