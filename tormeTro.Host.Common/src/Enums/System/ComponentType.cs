/*
 * Component roles; Client is 0, so it is also the default.
 */
namespace tormeTro.Host.Common.Enums.System;

public enum ComponentType
{
    Client,
    Accessor,
    Processor,
    Manager
}
