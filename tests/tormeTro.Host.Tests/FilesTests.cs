/*
 * Exercises file intake in three ways. JSON-wrapped base64 uploads are turned into binary logs,
 * with big ones and corrupted ones routed elsewhere. NPL and NSL uploads are stored under the
 * registry work folder, which TempRegistry points at a fresh temporary folder.
 */
using tormeTro.Host.Managers.Contracts.ServiceContracts;

namespace tormeTro.Host.Tests;

[Collection("Registry")]
public class FilesTests
{
    private const string LogName = "09-32-20240305140709042-127000000001-123.npl";

    [Fact]
    public async Task UploadsBecomeLogFilesAndCorruptedOnesGoToErrors()
    {
        var (temp, logs, bigFiles) = (Services.TempFolder(), Services.TempFolder(), Services.TempFolder());
        Directory.CreateDirectory(Path.Combine(logs, "Errors"));
        // The 600 bytes cycle through every byte value, because the cast wraps at 256, so decoding
        // is checked on non-ASCII bytes too.
        var payload = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
        // This 1,100 KB payload is expected to end up in the big-files folder rather than in logs.
        var bigPayload = new byte[1100 * 1024];
        File.WriteAllText(Path.Combine(temp, "upload.NPL"), $"[\"{LogName}\",\"{Convert.ToBase64String(payload)}\"]");
        File.WriteAllText(Path.Combine(temp, "big.NPL"), $"[\"big-{LogName}\",\"{Convert.ToBase64String(bigPayload)}\"]");
        // broken.NPL lacks the closing bracket. It is expected in Errors with its payload replaced
        // by the text "Arquivo corrompido".
        File.WriteAllText(Path.Combine(temp, "broken.NPL"), $"[\"broken-{LogName}\",\"{Convert.ToBase64String(payload)}\"");

        await Services.Factory().For<IFileTransformManager>().TransformFileAsync(temp, temp, logs, 1, false, bigFiles, 10);

        Assert.Equal(payload, File.ReadAllBytes(Path.Combine(logs, LogName)));
        Assert.Equal(bigPayload, File.ReadAllBytes(Path.Combine(bigFiles, $"big-{LogName}")));
        Assert.Equal($"[\"broken-{LogName}\",\"Arquivo corrompido\"]", File.ReadAllText(Path.Combine(logs, "Errors", $"broken-{LogName}")));
        // Every upload, good or broken, is gone from the temp folder after the run.
        Assert.Empty(Directory.GetFiles(temp));
    }

    [Fact]
    public async Task NplUploadsAreStoredWithinSizeAndFolder()
    {
        using var registry = new TempRegistry(Services.TempFolder());
        var factory = Services.Factory();
        var npl = factory.For<INplManager>();
        var folder = Path.Combine(factory.For<IHostRegistryManager>().GetHostWorkFolder(), "TempNplPrintlogs");

        var stored = await npl.HandleAsync(new MemoryStream(new byte[2048]), "agente.NPL");
        var small = await npl.HandleAsync(new MemoryStream(new byte[1024]), "pequeno.NPL");
        var outside = await npl.HandleAsync(new MemoryStream(new byte[2048]), "../x");

        // A 2048-byte upload is stored and a 1024-byte one is refused. A name with a parent-folder
        // segment is refused, and nothing is written above the folder.
        Assert.Equal((true, false, false), (stored.IsSuccess, small.IsSuccess, outside.IsSuccess));
        Assert.Equal(2048, new FileInfo(Path.Combine(folder, "agente.NPL")).Length);
        Assert.Equal(["agente.NPL"], Directory.GetFiles(folder).Select(Path.GetFileName));
        Assert.False(File.Exists(Path.Combine(folder, "..", "x")));
    }

    [Fact]
    public async Task NslUploadIsStored()
    {
        using var registry = new TempRegistry(Services.TempFolder());
        var factory = Services.Factory();

        var result = await factory.For<INslManager>().HandleAsync(new MemoryStream("status"u8.ToArray()), "agente.NSL");

        Assert.True(result.IsSuccess, result.Text);
        Assert.Equal("status", File.ReadAllText(Path.Combine(factory.For<IHostRegistryManager>().GetHostWorkFolder(), "TempNslStatuslogs", "agente.NSL")));
    }
}
