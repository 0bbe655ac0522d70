namespace tormeTro.Host.Tests;

/// <summary>
/// Points the registry stand-in (REGISTRY_ROOT, process-wide) at an empty temporary store, with an
/// optional WorkFolder; tests that use it run in the non-parallel "Registry" collection.
/// </summary>
internal sealed class TempRegistry : IDisposable
{
    public TempRegistry(string? workFolder = null)
    {
        Root = Services.TempFolder();
        Environment.SetEnvironmentVariable("REGISTRY_ROOT", Root);
        if (workFolder is null) return;
        var key = Directory.CreateDirectory(Path.Combine(Root, "HKEY_LOCAL_MACHINE", "SOFTWARE", "JalvaTec")).FullName;
        File.WriteAllText(Path.Combine(key, "WorkFolder"), workFolder);
    }

    public string Root { get; }

    public void Dispose() => Environment.SetEnvironmentVariable("REGISTRY_ROOT", null);
}

[CollectionDefinition("Registry", DisableParallelization = true)]
public class RegistryCollection
{
}
