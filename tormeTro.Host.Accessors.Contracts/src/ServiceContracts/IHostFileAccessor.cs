/*
 * Abstracts text file reads, writes and existence checks, with the caller choosing the encoding
 * and cancellation token.
 */
using System.Text;

namespace tormeTro.Host.Accessors.Contracts.ServiceContracts;

public interface IHostFileAccessor
{
    Task<string> ReadAllTextAsync(string path, Encoding encoding, CancellationToken ct);
    Task         WriteAllTextAsync(string path, string content, Encoding encoding, CancellationToken ct);
    bool         Exists(string path);
}
