/*
 * Thin wrapper that forwards text reads, text writes and existence checks to System.IO.File, so
 * callers depend on the IHostFileAccessor contract rather than the static file API.
 */
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace tormeTro.Host.Accessors.FileAccess
{
    public sealed class HostFileAccessor : IHostFileAccessor
    {
        public Task<string> ReadAllTextAsync(string path, Encoding encoding, CancellationToken ct)
            => File.ReadAllTextAsync(path, encoding, ct);

        public Task WriteAllTextAsync(string path, string content, Encoding encoding, CancellationToken ct)
            => File.WriteAllTextAsync(path, content, encoding, ct);

        public bool Exists(string path) => File.Exists(path);
    }
}
