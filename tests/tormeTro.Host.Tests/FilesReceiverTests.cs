/*
 * Starts the built files-receiver program as its own dotnet process, with a temporary registry
 * that holds two free ports. It then checks over HTTP that each upload kind is accepted only on
 * its own port and lands in its own folder under the work folder. The process tree is killed in a
 * finally block, whatever the assertions do.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using tormeTro.Host.Accessors.RegistryAccess;

namespace tormeTro.Host.Tests;

[Collection("Registry")]
public class FilesReceiverTests
{
    private const string BasePath = "/JalvaTec/tormeTro/Host/Cache/LogFile/";

    [Fact]
    public async Task UploadsAreSavedEachOnItsOwnPort()
    {
        var workFolder = Services.TempFolder();
        using var registry = new TempRegistry(workFolder);
        var (nsl, npl) = (FreePort(), FreePort());
        var accessor = new HostRegistryAccessor();
        accessor.InsertHostRegistryValue("NslPort", nsl.ToString());
        accessor.InsertHostRegistryValue("NplPort", npl.ToString());
        var program = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "tormeTro.Host.Tests"), "tormeTro.Host.FilesReceiver"), "tormeTro.Host.FilesReceiver.dll");
        // REGISTRY_ROOT points the child process at the same temporary store the ports were just
        // written to.
        var start = new ProcessStartInfo("dotnet", [program]) { Environment = { ["REGISTRY_ROOT"] = registry.Root, ["Logging__LogLevel__Default"] = "Warning" } };
        using var process = Process.Start(start)!;
        try
        {
            using var http = new HttpClient();
            // This first request also serves as the readiness probe and is retried until the
            // server accepts connections. It expects 404 because PrintLog is posted to the NSL
            // port.
            var wrongPort = await WhenListening(() => http.PostAsync($"http://127.0.0.1:{nsl}{BasePath}PrintLog", new StringContent("x")));
            var form = new MultipartFormDataContent { { new ByteArrayContent([1, 2, 3]), "file", "agente01" } };
            var printLog = await http.PostAsync($"http://127.0.0.1:{npl}{BasePath}PrintLog", form);
            var statusLog = await http.PostAsync($"http://127.0.0.1:{nsl}{BasePath}StatusLog", new StringContent("status"));

            var hostFolder = workFolder + @"\JalvaTec\tormeTro\Host";
            Assert.Equal((HttpStatusCode.NotFound, HttpStatusCode.OK, HttpStatusCode.OK), (wrongPort.StatusCode, printLog.StatusCode, statusLog.StatusCode));
            Assert.Equal([1, 2, 3], File.ReadAllBytes(Path.Combine(hostFolder, "TempNplPrintlogs", "agente01.NPL")));
            var statusFile = Assert.Single(Directory.GetFiles(Path.Combine(hostFolder, "TempNslStatuslogs")));
            // The StringContent carries no file name, so the status log is stored under a
            // 36-character GUID-style name ending in .NSL.
            Assert.Matches(@"^[0-9a-f-]{36}\.NSL$", Path.GetFileName(statusFile));
            Assert.Equal("status", File.ReadAllText(statusFile));
        }
        finally
        {
            Process.GetProcessById(process.Id).Kill(true);
        }
    }

    /// <summary>
    /// Binding port 0 lets the OS choose a free port, which is read back and then released.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static async Task<HttpResponseMessage> WhenListening(Func<Task<HttpResponseMessage>> request)
    {
        // Attempts 0 through 99 catch HttpRequestException and wait 300 ms, which gives the server
        // about 30 seconds to start. On attempt 100 the filter is false, so that failure
        // propagates.
        for (var attempt = 0; ; attempt++)
        {
            try { return await request(); }
            catch (HttpRequestException) when (attempt < 100) { await Task.Delay(300); }
        }
    }
}
