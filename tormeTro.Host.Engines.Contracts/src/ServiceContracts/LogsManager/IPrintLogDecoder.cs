/*
 * Decodes an uploaded log stream to XML text, which may be null.
 */
namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IPrintLogDecoder
{
    Task<string?> DecodeToXmlAsync(Stream stream, string originalFileName, CancellationToken ct);
}
