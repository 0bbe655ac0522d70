/*
 * Covers the print-log file round trip: V9 file names are generated and parsed back, a document is
 * saved and loaded, payloads are encoded under every compression and cryptography pair, a base64
 * GZip upload is decoded, and versions are validated. Each test builds its own factory, and one of
 * them swaps in its own TripleDES key through LogPayloadCodecOptions.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Engines.Consolidator.LogsManager.Decoders;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;
using tormeTro.Host.Managers.FileLogInfoManager;

namespace tormeTro.Host.Tests;

public class PrintLogTests
{
    private static readonly Encoding Latin1 = Encoding.Latin1;

    [Fact]
    public void V9FileNameIsGeneratedAndParsedBack()
    {
        var fileManager = Services.Factory().For<IFileManager>();
        // The 42 milliseconds make the name's 17-digit yyyyMMddHHmmssfff timestamp read
        // 20240305140709042.
        var date = new DateTime(2024, 3, 5, 14, 7, 9, 42);

        var name = fileManager.GenerateV9FileName("127.0.0.1", date, CompressionMethod.CmpGZipStream, CryptographyMethod.CrtTripleDES);
        var info = ((FileLogInfoManager)fileManager).GetInfoFromFileName(Path.Combine("pasta", name));

        Assert.Matches(@"^09-32-20240305140709042-127000000001-\d{3}\.npl$", name);
        Assert.Equal(("09", "127.0.0.1", "127000000001", date), (info.Version, info.IPAddress, info.IpAddress, info.DateTimeFile));
        Assert.Equal((CompressionMethod.CmpGZipStream, CryptographyMethod.CrtTripleDES), (info.CompressionMethod, info.CryptographyMethod));
        Assert.Equal(name[^7..^4], info.Hash);
        // A name lacking the IP and hash fields throws FormatException.
        Assert.Throws<FormatException>(() => ((FileLogInfoManager)fileManager).GetInfoFromFileName("09-32-20240305.npl"));
    }

    [Fact]
    public async Task SavedLogIsLoadedBackWithItsEnterpriseKey()
    {
        // The host's own key replaces the placeholder, and naming and saving run under a Buddhist calendar.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // These are 24 bytes, 31 through 54, which is the length of a three-key TripleDES key.
        var key = new LogPayloadCodecOptions { TripleDesKey = Enumerable.Range(31, 24).Select(i => (byte)i).ToArray() };
        var factory = Services.Factory(services => services.AddSingleton(Options.Create(key)));
        var printLogs = factory.For<IPrintLogsManager>();
        var folder = Services.TempFolder();
        var info = new FileLogInfo { CompressionMethod = CompressionMethod.CmpGZipStream, CryptographyMethod = CryptographyMethod.CrtTripleDES };
        var document = new PrintLogDocument { EnterpriseKey = "EMPRESA-Ação", CreatedDate = new DateTime(2024, 3, 5, 14, 7, 9) };
        var name = factory.For<IFileManager>().GenerateV9FileName("127.0.0.1", document.CreatedDate, info.CompressionMethod, info.CryptographyMethod);
        document.Printers.Add(new Printer { Id = 7, PrinterType = PrinterTypes.Network, QueueName = "Fila" });

        var path = await printLogs.SaveAsync(new PrintLogResult(new PrintLogEnvelope(name, folder, info, ""), document), folder, name, default);
        var loaded = await printLogs.LoadAsync(name, path, false, default);

        // Under th-TH the Buddhist year would be 2567, yet the name still starts with 2024. It
        // ends in 000 because CreatedDate has no milliseconds.
        Assert.StartsWith("09-32-20240305140709000-", name);
        Assert.Equal(("EMPRESA-Ação", document.CreatedDate), (loaded.EnterpriseKey, loaded.CreatedDate));
        Assert.Equal((7, "Fila", PrinterTypes.Network), (loaded.Printers.Single().Id, loaded.Printers[0].QueueName, loaded.Printers[0].PrinterType));
        Assert.Equal("EMPRESA-Ação", await printLogs.ReadEnterpriseKeyAsync(path, default));
        // A missing file surfaces as a plain Exception whose message starts with the
        // decryption-error text, even though the cause is the path.
        var missing = await Assert.ThrowsAsync<Exception>(() => printLogs.LoadAsync(name, Path.Combine(folder, "nada.npl"), false, default));
        Assert.StartsWith("Erro ao descriptografar arquivo: Caminho do arquivo inválido ou inexistente", missing.Message);
    }

    [Fact]
    public void PayloadsRoundTripOverEveryCompressionAndCryptography()
    {
        var metadata = Services.Factory().For<IManagerGeneralMetadata>();
        var folder = Services.TempFolder();
        const string xml = "<ROOT><EnterpriseKey>Código ÿ</EnterpriseKey></ROOT>";

        // This covers nine pairs, each of three compressions with each of three cryptographies,
        // none-none included.
        foreach (var comp in new[] { CompressionMethod.CmpNone, CompressionMethod.CmpXceedCompressionFormats, CompressionMethod.CmpGZipStream })
        foreach (var crypto in new[] { CryptographyMethod.CrtNone, CryptographyMethod.CrtRijndaelManaged, CryptographyMethod.CrtTripleDES })
        {
            var encoded = metadata.SetDataFile(xml, comp, crypto);
            var file = Path.Combine(folder, $"{comp}-{crypto}.npl");
            File.WriteAllText(file, encoded, Latin1);

            // With isFile false, GetDataFile decodes the string it is given; with isFile true, it
            // reads the file at that path.
            Assert.Equal(xml, metadata.GetDataFile(encoded, false, comp, crypto));
            Assert.Equal(xml, metadata.GetDataFile(file, true, comp, crypto));
            if (comp != CompressionMethod.CmpNone || crypto != CryptographyMethod.CrtNone)
                Assert.NotEqual(xml, encoded);
        }

        // CmpStatusLogs4 is refused in both directions with NotSupportedException.
        Assert.Throws<NotSupportedException>(() => metadata.SetDataFile(xml, CompressionMethod.CmpStatusLogs4, CryptographyMethod.CrtNone));
        Assert.Throws<NotSupportedException>(() => metadata.GetDataFile(xml, false, CompressionMethod.CmpStatusLogs4, CryptographyMethod.CrtNone));
    }

    [Fact]
    public async Task DecoderUnwrapsBase64GzipPayload()
    {
        const string xml = "<?xml version=\"1.0\"?><ROOT><PrintLog><Version>9</Version></PrintLog></ROOT>";
        using var gzipped = new MemoryStream();
        using (var gzip = new GZipStream(gzipped, CompressionMode.Compress))
            gzip.Write(Latin1.GetBytes(xml));
        // The payload is ASCII base64 of GZip of the Latin-1 XML, and the decoder must undo both
        // layers.
        using var payload = new MemoryStream(Encoding.ASCII.GetBytes(Convert.ToBase64String(gzipped.ToArray())));

        var decoded = await Services.Factory().For<IPrintLogDecoder>().DecodeToXmlAsync(payload, "09-30-20240305140709042-127000000001-123.npl", default);

        Assert.Equal(xml, decoded);
    }

    [Fact]
    public void ValidatorRefusesOtherVersionsAndFillsCreatedDate()
    {
        var validator = Services.Factory().For<IPrintLogValidator>();
        var document = new PrintLogDocument();

        // A new document passes and comes back with CreatedDate set, while Version 8 is refused.
        validator.Validate(document);

        Assert.NotEqual(DateTime.MinValue, document.CreatedDate);
        Assert.Throws<InvalidDataException>(() => validator.Validate(new PrintLogDocument { Version = 8 }));
    }
}
