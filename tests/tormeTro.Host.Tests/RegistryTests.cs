/*
 * Checks registry-backed settings against a temporary store. The work folder comes from
 * WorkFolder, a missing WorkFolder raises an error, and a transform setting is defaulted, read and
 * written back.
 */
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using tormeTro.Host.FilesManager.LogTransformManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;

namespace tormeTro.Host.Tests;

[Collection("Registry")]
public class RegistryTests
{
    [Fact]
    public void HostWorkFolderComesFromTheRegistry()
    {
        using (new TempRegistry("/srv/tormeTro"))
            Assert.Equal(@"/srv/tormeTro\JalvaTec\tormeTro\Host", Services.Factory().For<IHostRegistryManager>().GetHostWorkFolder());

        using (new TempRegistry())
        {
            var missing = Assert.Throws<InvalidOperationException>(() => Services.Factory().For<IHostRegistryManager>().GetHostWorkFolder());
            Assert.Equal("WorkFolder não encontrado no registry.", missing.Message);
        }
    }

    [Fact]
    public void TransformSettingsAreReadAndWritten()
    {
        using var registry = new TempRegistry();
        var factory = Services.Factory();
        var accessor = factory.For<IHostRegistryAccessor>();
        var manager = (FileTransformManager)factory.For<IFileTransformManager>();

        // Reading ConsolidatorDeleteErrorFiles from an empty store yields 10 and also writes "10"
        // into the registry.
        Assert.Equal(10, manager.GetConsolidatorDeleteErrorFiles());
        Assert.Equal("10", accessor.GetValueFromRegistryByKey("ConsolidatorDeleteErrorFiles"));
        accessor.InsertHostRegistryValue("ConsolidatorDeleteErrorFiles", "3");
        Assert.Equal(3, manager.GetConsolidatorDeleteErrorFiles());

        Assert.True(manager.RegisterEnableLogTransform(true));
        // Enabling transforms stores the lower-case text "true" under ProxyReverseApiEnabled.
        Assert.Equal("true", accessor.GetValueFromRegistryByKey("ProxyReverseApiEnabled"));
    }
}
