namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Types of disabled rules
/// </summary>
public enum BlockedTypes
{
    /// <summary>
    /// User
    /// </summary>
    User,

    /// <summary>
    /// Software
    /// </summary>
    Software
}
