/*
 * Converts a PrintLogDocument into one version 9 XML string: a standalone declaration, then ROOT
 * wrapping a single PrintLog element with the document's scalar fields and a Printers list.
 * Serialize builds its writers over a pre-sized StringBuilder and writes the scalars. It then
 * passes the open writer to WritePrinters, closes the elements in reverse order and flushes before
 * reading the buffer. Null strings become empty elements.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace tormeTro.Host.Engines.Consolidator.LogsManager.Serializers
{
    public sealed class PrintLogSerializerV9 : IPrintLogSerializer
    {
        public bool CanSerialize(int version) => version == 9;

        public string Serialize(PrintLogDocument log)
        {
            if (log == null) throw new ArgumentNullException(nameof(log));

            // The 256,000-character capacity only reduces buffer regrowth; it has no effect on the
            // output.
            var sb = new StringBuilder(256 * 1000);

            using (var sw = new StringWriter(sb))
            using (var xw = XmlWriter.Create(sw, new XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Indent = false
            }))
            {
                xw.WriteStartDocument(standalone: true);

                xw.WriteStartElement("ROOT");
                xw.WriteStartElement("PrintLog");

                xw.WriteElementString("Version", "9");
                xw.WriteElementString("EnterpriseKey", log.EnterpriseKey ?? string.Empty);
                xw.WriteElementString("CreateQueues", log.CreateQueues.ToString());
                xw.WriteElementString("QueuesSync", log.QueuesSync.ToString());
                xw.WriteElementString("ErrorResourceString", log.ErrorResourceString ?? string.Empty);
                xw.WriteElementString("CreatedDate", FormatLegacyDate(log.CreatedDate));
                xw.WriteElementString("ProductName", log.ProductName ?? string.Empty);
                xw.WriteElementString("ProductVersion", log.ProductVersion ?? string.Empty);
                // Written as "1" or "0", unlike the values written with ToString above.
                xw.WriteElementString("IsEmbedded", log.IsEmbedded ? "1" : "0");

                WritePrinters(xw, log);

                xw.WriteEndElement(); // PrintLog
                xw.WriteEndElement(); // ROOT

                xw.WriteEndDocument();
                // Flushing is needed because the buffer is read before the writers are disposed,
                // so content still held by the XmlWriter would otherwise be missing.
                xw.Flush();

                return sb.ToString();
            }
        }

        private static void WritePrinters(XmlWriter xw, PrintLogDocument log)
        {
            xw.WriteStartElement("Printers");

            foreach (var printer in log.Printers)
            {
                xw.WriteStartElement("Printer");
                xw.WriteAttributeString("ID", printer.Id.ToString());

                // The cast writes the enum's numeric value rather than its name.
                xw.WriteElementString("PrinterType", ((int)printer.PrinterType).ToString());
                xw.WriteElementString("QueueName", printer.QueueName ?? string.Empty);

                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        private static string FormatLegacyDate(DateTime dt)
        {
            // Uses a fixed 24-hour pattern under the invariant culture, with no time zone or
            // fractional seconds, so the text does not vary with the host's culture.
            return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
