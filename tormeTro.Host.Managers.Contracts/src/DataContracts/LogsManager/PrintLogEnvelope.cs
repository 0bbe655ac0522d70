using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;

/// <summary>
/// Carries a raw log XML payload with minimal source metadata.
/// </summary>
public sealed record PrintLogEnvelope(
    string SourceName,
    string SourceFolder,
    FileLogInfo FileLogInfo,
    string RawXml);
