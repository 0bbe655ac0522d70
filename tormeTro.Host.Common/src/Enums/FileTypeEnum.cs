/*
 * File type codes numbered from 1; the default value 0 names neither.
 */
namespace tormeTro.Host.Common.Enums;

public enum FileTypeEnum
{
    NPL = 1,
    NSL = 2,
}
