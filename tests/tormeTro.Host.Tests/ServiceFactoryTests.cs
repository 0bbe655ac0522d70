/*
 * Tests three things: how ServiceFactory resolves a type registered more than once and a keyed
 * registration, the component type derived from a type name's suffix, and edge cases in the string
 * and collection extensions.
 */
using Microsoft.Extensions.DependencyInjection;
using tormeTro.Host.Accessors.RegistryAccess;
using tormeTro.Host.Common.Enums.System;
using tormeTro.Host.Common.Extensions;
using tormeTro.Host.Common.Factory;
using tormeTro.Host.Common.Infrastructure;
using tormeTro.Host.Engines.Consolidator.FileLogInfoEngine;
using tormeTro.Host.Engines.Consolidator.LogsManager.Serializers;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using tormeTro.Host.Managers.Registry;

namespace tormeTro.Host.Tests;

public class ServiceFactoryTests
{
    [Fact]
    public void FactoryResolvesManyAndKeyedRegistrations()
    {
        var services = new ServiceCollection().AddServiceComponents();
        services.AddTransient<IPrintLogSerializer, PrintLogSerializerV9>();
        services.AddKeyedSingleton<IPrintLogSerializer, PrintLogSerializerV9>("v9");
        var factory = services.BuildServiceProvider().CreateScope().ServiceProvider.GetRequiredService<ServiceFactory>();

        Assert.Equal(2, factory.ForMany<IPrintLogSerializer>().Length);
        Assert.IsType<PrintLogSerializerV9>(factory.ForKeyed<IPrintLogSerializer>("v9"));
        // Keyed lookup with an unregistered key, "v8", throws InvalidOperationException rather
        // than returning null.
        Assert.Throws<InvalidOperationException>(() => factory.ForKeyed<IPrintLogSerializer>("v8"));
    }

    [Fact]
    public void ComponentTypeComesFromTheNameSuffix()
    {
        Assert.Equal(ComponentType.Manager, typeof(HostRegistryManager).GetComponentType());
        // FileLogInfoEngine and HostRegistryAccessor both map to Client, so this mapping does not
        // tell engines from accessors.
        Assert.Equal(ComponentType.Client, typeof(FileLogInfoEngine).GetComponentType());
        Assert.Equal(ComponentType.Client, typeof(HostRegistryAccessor).GetComponentType());
    }

    [Fact]
    public void CommonExtensionsHandleNullAndEmptyInput()
    {
        Assert.Equal("Ação", "Ação".Encode().Decode());
        // Encoding an empty string gives null, not an empty string.
        Assert.Null(string.Empty.Encode());
        Assert.True("PrintLogManager".SuffixExists(["Accessor", "Manager"]));
        // An empty prefix list matches nothing.
        Assert.False("tormeTro.Host.Managers".PrefixExists([]));
        // TruncateEnd(3) keeps the first three characters.
        Assert.Equal("abc", "abcdef".TruncateEnd(3));
        // An empty array throws just as a null one would be expected to.
        Assert.Throws<InvalidOperationException>(() => Array.Empty<object>().ThrowIfNullOrEmpty("vazio"));
    }
}
