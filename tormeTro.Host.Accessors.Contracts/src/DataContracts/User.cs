/*
 * Describes a print user by account, logon, domain and contact details, with optional extra DataEx
 * fields.
 */
using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class User
{
    public int AccountID { get; set; }
    public bool HasLic { get; set; }
    /// <summary>
    /// Kept apart from AccountID and CostAccountID; none of these ids is derived from another here.
    /// </summary>
    public int UserID { get; set; }
    public string? LogonName { get; set; }
    public string? FullName { get; set; }
    public string? Email { get; set; }
    public string? DomainName { get; set; }
    public DomainTypes DomainType { get; set; }
    public int CostAccountID { get; set; }
    public List<DataExField>? DataEx { get; set; }
}
