using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;

namespace tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;

/// <summary>
/// Represents a processed print log entry.
/// </summary>
public sealed record PrintLogResult(
    PrintLogEnvelope Envelope,
    PrintLogDocument Document);
