// Stand-in, not the real thing: a file-backed replacement for the Windows registry, used off
// Windows. It holds only what HostRegistryAccessor calls. The store is the folder named by
// REGISTRY_ROOT (default: ~/.registry); each hive is a subfolder (HKEY_LOCAL_MACHINE), each key a
// folder and each value a file holding the value's text. Both registry views share one store.
namespace Microsoft.Win32;

public enum RegistryHive
{
    LocalMachine
}

public enum RegistryView
{
    Registry64,
    Registry32
}

public enum RegistryValueKind
{
    String
}

public sealed class RegistryKey : IDisposable
{
    private readonly string _path;

    private RegistryKey(string path)
    {
        _path = path;
    }

    public static RegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
    {
        var root = Environment.GetEnvironmentVariable("REGISTRY_ROOT");
        if (string.IsNullOrEmpty(root))
        {
            root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".registry");
        }

        return new RegistryKey(Path.Combine(root, "HKEY_LOCAL_MACHINE"));
    }

    public RegistryKey? OpenSubKey(string name)
    {
        var path = SubKeyPath(name);
        return Directory.Exists(path) ? new RegistryKey(path) : null;
    }

    public RegistryKey CreateSubKey(string subkey)
    {
        var path = SubKeyPath(subkey);
        Directory.CreateDirectory(path);
        return new RegistryKey(path);
    }

    public object? GetValue(string? name)
    {
        var file = Path.Combine(_path, name ?? string.Empty);
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }

    public void SetValue(string? name, object value, RegistryValueKind valueKind)
    {
        File.WriteAllText(Path.Combine(_path, name ?? string.Empty), value.ToString());
    }

    public void Dispose()
    {
    }

    private string SubKeyPath(string name)
        => Path.Combine([_path, .. name.Split('\\', StringSplitOptions.RemoveEmptyEntries)]);
}
