/*
 * Loads, saves and inspects print-log files. LoadAsync opens an existing file and has the decoder
 * turn its bytes into XML. It parses that XML into a document, fills in a missing creation date
 * and may raise the hardware-origin flag. SaveAsync serializes the document with the first factory
 * serializer that accepts its version, encodes it with the envelope's compression and
 * cryptography, and writes it as ISO-8859-1 text. ReadEnterpriseKeyAsync takes those methods from
 * the file name, decodes the file and returns the EnterpriseKey element's text.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Common.Factory.Base;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;
using tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace tormeTro.Host.Managers.LogsManager
{
    public sealed class PrintLogManager : ServiceBase, IPrintLogsManager
    {
        /// <summary>
        /// Code page 28591 is ISO-8859-1, which maps each character 0–255 to the byte of the same
        /// value, so the encoded text is written one byte per character.
        /// </summary>
        private static readonly Encoding Iso88591 = Encoding.GetEncoding(28591);

        private readonly IPrintLogDecoder _decoder;
        private readonly IFileLogInfoEngine _fileLogInfoEngine;
        private readonly IPrintLogParser _parser;

        
        public PrintLogManager(IPrintLogDecoder decoder, IFileLogInfoEngine fileLogInfoEngine,IPrintLogParser parser)
        {
            _decoder = decoder ?? throw new ArgumentNullException(nameof(decoder));
            _parser = parser;
            _fileLogInfoEngine = fileLogInfoEngine;
        }

        public async Task<PrintLogDocument> LoadAsync(string logName, string filePath, bool isBigFile, CancellationToken ct)
        {

            // A null path stays null, and File.Exists returns false for it, so it ends in the
            // not-found error below.
            filePath = filePath?.Trim();
            // Every failure inside is rethrown as a plain Exception that keeps only the original
            // message. This covers the not-found case, the null-document case and cancellation.
            // Callers therefore see neither the original exception type nor its stack.
            try
            {
                // Valida existência do arquivo
                if (!File.Exists(filePath))
                    throw new FileNotFoundException("Caminho do arquivo inválido ou inexistente: " + filePath);

                var fileInfo = new FileInfo(filePath);
                var filename = fileInfo.Name;
                var directory = fileInfo.Directory?.FullName;   

                // The stream stays open until the method returns, so it covers the whole
                // asynchronous decode.
                await using var input = fileInfo.OpenRead();

                var xml = await _decoder.DecodeToXmlAsync(input,filename,ct);

                var doc = await _parser.Parse(xml, false);

               

                if (doc == null)
                {
                    throw new Exception("Erro ao processar o arquivo npl");
                }
                // A document whose date was never set (MinValue) gets the local current time.
                if (doc.CreatedDate == DateTime.MinValue)
                {
                    doc.CreatedDate = DateTime.Now;
                }

                // ajuste "calibrado" para classificação por hardware
                if (!doc.IsHardwareOrigin)
                {
                    // 1) fortes (alta certeza)
                    if (doc.IsEmbedded)
                        doc.IsHardwareOrigin = true;

                    // 2) médio (produto explícito)
                    if (!doc.IsHardwareOrigin &&
                        !string.IsNullOrWhiteSpace(doc.ProductName) &&
                        doc.ProductName.Trim().ToUpperInvariant().Contains("MF"))
                        doc.IsHardwareOrigin = true;
                }

                // At this point IsHardwareOrigin is true if it already was, if IsEmbedded is set,
                // or if ProductName contains MF in any case. For example, " mf-4020 " becomes
                // "MF-4020" and matches.
                return doc;

            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao descriptografar arquivo: " + ex.Message);
            }

        }

        public async Task<string> SaveAsync(PrintLogResult result, string folder, string fileName, CancellationToken ct)
        {
            ArgumentNullException.ThrowIfNull(result);
            if (string.IsNullOrWhiteSpace(folder)) throw new ArgumentException("folder inválido", nameof(folder));
            if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException("fileName inválido", nameof(fileName));

           
            // Serializers are tried in the order the factory yields them, and the first whose
            // CanSerialize accepts the version wins. If none accepts it, a NotSupportedException
            // names the version.
            var serializer =
                base.Factory.ForMany<IPrintLogSerializer>()
                    .FirstOrDefault(s => s.CanSerialize(result.Document.Version))
                ?? throw new NotSupportedException(
                    $"Nenhum serializer registrado para versão {result.Document.Version}.");

            var xml = serializer.Serialize(result.Document);

            var generalManager = base.Factory.For<IManagerGeneralMetadata>();

            // The compression and cryptography come from the envelope's file info, not from this
            // method's arguments.
            var encodedLog = generalManager.SetDataFile(
                xml,
                result.Envelope.FileLogInfo.CompressionMethod,
                result.Envelope.FileLogInfo.CryptographyMethod
                );

            // If fileName is an absolute path, Path.Combine returns it alone and folder is
            // ignored.
            var fullPath = Path.Combine(folder, fileName);

            // The full path is returned only after the write completes.
            await base.Factory.For<IHostFileAccessor>().WriteAllTextAsync(fullPath, encodedLog, Iso88591 , ct);
            return fullPath;
        }

        /// <summary>
        /// Runs synchronously and returns an already-completed task; the token is never checked.
        /// </summary>
        public Task<string> ReadEnterpriseKeyAsync(string filePath, CancellationToken ct)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("filePath inválido", nameof(filePath));

            var fileInfo = new FileInfo(filePath);

            if (!fileInfo.Exists)
                throw new FileNotFoundException("Arquivo não encontrado.", filePath);

            // The file name, not the file content, decides which compression and cryptography
            // GetDataFile uses.
            var fileLogParser = base.Factory.For<IFileLogInfoParser>();
            var logInfo = fileLogParser.Parse(fileInfo.Name);

            var managerGeneral = base.Factory.For<IManagerGeneralMetadata>();
            var value = managerGeneral.GetDataFile(filePath, true, logInfo.CompressionMethod, logInfo.CryptographyMethod);
        
            // Returns an empty string when the tag is missing.
            return Task.FromResult(ExtractTagValue(value, "EnterpriseKey"));
        }

        /// <summary>
        /// Finds the first opening tag, ignoring case, and then the first closing tag after it. In
        /// "&lt;enterprisekey&gt;AB12&lt;/EnterpriseKey&gt;", start moves past the 15-character
        /// opening tag and the result is "AB12". Tags with attributes are not matched and give an
        /// empty string, and the content is returned without unescaping.
        /// </summary>
        private static string ExtractTagValue(string xml, string tagName)
        {
            var open = $"<{tagName}>";
            var close = $"</{tagName}>";

            var start = xml.IndexOf(open, StringComparison.OrdinalIgnoreCase);
            if (start < 0) return string.Empty;

            start += open.Length;

            // Searching from start ensures the closing tag lies after the opening one.
            var end = xml.IndexOf(close, start, StringComparison.OrdinalIgnoreCase);
            if (end < 0) return string.Empty;

            return xml.Substring(start, end - start);
        }

    }
}
