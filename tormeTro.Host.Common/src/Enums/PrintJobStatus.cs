/*
 * Print job check results; pjNotVerified is 0 and so the default.
 */
namespace tormeTro.Host.Common.Enums;

public enum PrintJobStatus
{
    pjNotVerified,
    pjError,
    pjOK,
    pjNoLic,
    pjUntrusted,
    pjDisabled
}
