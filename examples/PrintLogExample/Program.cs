/*
 * Builds the service container, saves a one-printer print log into a folder under a generated V9
 * file name, loads it back and reads its enterprise key separately, then prints all three results.
 * The log uses GZip compression and TripleDES cryptography. SaveAsync returns the path of the
 * saved file, and both LoadAsync and ReadEnterpriseKeyAsync read from that path, so the save must
 * finish before either read.
 */
using Microsoft.Extensions.DependencyInjection;
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Common.Factory;
using tormeTro.Host.Common.Infrastructure;
using tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;

// Saves a small print log into the folder given as argument, loads it back and reads its key.
var folder = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
// This creates a folder given on the command line that does not exist yet; CreateDirectory does
// nothing when the folder is already there.
Directory.CreateDirectory(folder);

// Components are resolved through a ServiceFactory taken from a scope, the same wiring the tests
// use.
using var provider = new ServiceCollection().AddServiceComponents().BuildServiceProvider();
using var scope = provider.CreateScope();
var factory = scope.ServiceProvider.GetRequiredService<ServiceFactory>();
var printLogs = factory.For<IPrintLogsManager>();

var fileInfo = new FileLogInfo
{
    FileName = factory.For<IFileManager>().GenerateV9FileName("127.0.0.1", DateTime.Now, CompressionMethod.CmpGZipStream, CryptographyMethod.CrtTripleDES),
    CompressionMethod = CompressionMethod.CmpGZipStream,
    CryptographyMethod = CryptographyMethod.CrtTripleDES
};
var document = new PrintLogDocument { EnterpriseKey = "EMPRESA-0001" };
document.Printers.Add(new Printer { Id = 1, PrinterType = PrinterTypes.Network, QueueName = "Financeiro" });

var path = await printLogs.SaveAsync(
    new PrintLogResult(new PrintLogEnvelope(fileInfo.FileName, folder, fileInfo, string.Empty), document),
    folder, fileInfo.FileName, CancellationToken.None);
var loaded = await printLogs.LoadAsync(fileInfo.FileName, path, false, CancellationToken.None);
var key = await printLogs.ReadEnterpriseKeyAsync(path, CancellationToken.None);

Console.WriteLine($"Arquivo: {path}");
Console.WriteLine($"EnterpriseKey: {key} (carregado: {loaded.EnterpriseKey})");
foreach (var printer in loaded.Printers)
{
    Console.WriteLine($"Impressora {printer.Id}: {printer.QueueName} ({printer.PrinterType})");
}
