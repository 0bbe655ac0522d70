/*
 * Reads at most the first 60 bytes of a file as ASCII and returns the text between the first two
 * double quotes. It returns null when the file is empty, has no quote, or has no closing quote
 * within those bytes.
 */
using tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace tormeTro.Host.Engines.Files.Actions
{
    public class NplClassNameExtractor : INplClassNameExtractor
    {
        public async Task<string> ExtractClassNameAsync(string filePath)
        {
            await using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 128, useAsync: true);
            var buffer = new byte[60];
            var bytesRead = await fs.ReadAsync(buffer.AsMemory(0, buffer.Length));

            if (bytesRead == 0) return null;

            var content = Encoding.ASCII.GetString(buffer, 0, bytesRead);
            // For content starting ["Foo", start is 1, end is 5 and the result is Foo. A closing
            // quote past byte 60 gives null.
            var start = content.IndexOf('"');
            if (start == -1) return null;

            var end = content.IndexOf('"', start + 1);
            return end == -1 ? null : content.Substring(start + 1, end - start - 1);
        }
    }
}
