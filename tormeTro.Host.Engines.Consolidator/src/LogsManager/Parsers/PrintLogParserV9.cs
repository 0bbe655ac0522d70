/*
 * Turns a version 9 print log XML string into a PrintLogDocument in one forward pass of an
 * XmlReader. The text is first stripped of control characters and bare ampersands, then checked as
 * well-formed through XDocument and reserialized before reading starts. A top-level loop
 * dispatches on element names. Leaf names are advanced to their text node, while names in the
 * container set stay on their start tag and are handed to helper readers, which consume children
 * up to their own end tag and return with the shared reader positioned there. Printer handling
 * needs the computer name and the embedded flag gathered earlier in the same pass, so element
 * order in the document changes the result.
 */
using System.Text.RegularExpressions;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Text;


namespace tormeTro.Host.Engines.Consolidator.LogsManager.Parsers
{
    public sealed class PrintLogParserV9 : IPrintLogParser
    {
        /// <summary>
        /// Names for which the readers leave the XmlReader on the start tag instead of advancing to
        /// text, so the matching case can walk the children. Lookup is ordinal and case-sensitive,
        /// which is why both ComputerMetaData spellings are listed. A container handled by a case
        /// but missing here reaches its case with the reader already past its start tag. A leaf
        /// listed here reaches its case with an empty Value.
        /// </summary>
        private static readonly HashSet<string> _containerElements = new HashSet<string>(StringComparer.Ordinal)
        {
            "ComputerMetaData",
            "ComputerMetadata",
            "NetworkAddresses",
            "Printers",
            "DataEx",
            "PrintJobs",
            "Users",
            "SuppliesUsed",
            "ColorLevels",
            "Printer",
            "User"
        };

        /// <summary>
        /// Applied only to print job DataEx fields, which are mapped onto the PrintJob instead of
        /// being stored in the job's DataEx list.
        /// </summary>
        private readonly IDataExMapper _dataExMapper;
        /// <summary>
        /// Used only on printer AddressMAC values, and its result is overwritten with an empty
        /// string for non-Roaming printers.
        /// </summary>
        private readonly IMacAddressValidator _macValidator;

        /// <summary>
        /// Both collaborators are required, so a null argument throws ArgumentNullException at
        /// construction rather than during parsing.
        /// </summary>
        public PrintLogParserV9(IDataExMapper dataExMapper, IMacAddressValidator macValidator)
        {
            _dataExMapper = dataExMapper ?? throw new ArgumentNullException(nameof(dataExMapper));
            _macValidator = macValidator ?? throw new ArgumentNullException(nameof(macValidator));
        }

        /// <summary>
        /// Only version 9 is accepted here; the Version element read by Parse is stored on the
        /// document but not compared with this value.
        /// </summary>
        public bool CanParse(int version) => version == 9;

        /// <summary>
        /// hardwareOriginHint seeds IsHardwareOrigin. When it is true, the product-name fallback at
        /// the end is not evaluated.
        /// </summary>
        public async Task<PrintLogDocument> Parse(string xml, bool hardwareOriginHint = false)
        {
            // Mantém o componente robusto: não quebra o job por diferenças pequenas de estrutura
            xml = SanitizeXml(xml);
            // XDocument.Parse rejects malformed input with an XmlException before any field is
            // set, so a broken log fails as a whole. PreserveWhitespace keeps text values
            // unchanged through the round trip.
            var doc = XDocument.Parse(xml, LoadOptions.PreserveWhitespace);
            // The reader below works on this reserialized text. DisableFormatting avoids adding
            // indentation, which would otherwise show up as extra whitespace nodes.
            var normalizedXml = doc.ToString(SaveOptions.DisableFormatting);

            using var stringReader = new StringReader(normalizedXml);
            // IgnoreWhitespace drops whitespace-only nodes. This lets the leaf logic assume that
            // the node after a start tag is its text, a child element or its end tag.
            using var xr = XmlReader.Create(stringReader, new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true });

            var log = new PrintLogDocument
            {
                IsHardwareOrigin = hardwareOriginHint
            };

            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element)
                    continue;

                var name = xr.Name;

                // self-closing tags (ex: <IsEmbedded />)
                if (xr.IsEmptyElement)
                    continue;

                // Leitura segura do "conteúdo" do elemento.
                // - Não usar ReadStartElement/ReadEndElement aqui (pode lançar exceptions).
                // - Para evitar consumir Text de elementos que não possuem valor direto, avançamos apenas no Read() de abertura.
                if (!_containerElements.Contains(name))
                {
                    xr.Read(); // posiciona no Text (se existir)
                    // If the next node is an end tag or a child element, the element is not
                    // processed and the loop resumes from that node.
                    if (xr.NodeType != XmlNodeType.Text)
                        continue;
                }

                // An element node's Value is empty, so container cases receive an empty string and
                // do not use it.
                var value = xr.Value;

                // Container names from _containerElements arrive here with the reader still on
                // their start tag. Leaf names arrive with the reader on their text node.
                switch (name)
                {
                    case "Version":
                        // int.Parse throws FormatException for a non-integer Version, which aborts
                        // the whole parse. Surrounding whitespace is tolerated because of the
                        // Trim.
                        log.Version = int.Parse(value.Trim());
                        break;

                    case "EnterpriseKey":
                        log.EnterpriseKey = value.Trim();
                        break;
                    case "CreateQueues":
                        // Accepts true and false in three casings, or 1 and 0. Anything else
                        // leaves CreateQueues false through the default argument.
                        log.CreateQueues = ReadBoolFromXmlValue(value);
                        break;
                    case "QueuesSync":
                        log.QueuesSync = ReadBoolFromXmlValue(value);
                        break;

                    case "ErrorResourceString":
                        log.ErrorResourceString = value.Trim();
                        break;

                    case "CreatedDate":
                        // ParseLegacyDate throws FormatException when the text matches neither
                        // legacy layout, so an unexpected CreatedDate fails the whole document.
                        log.CreatedDate = ParseLegacyDate(value);
                        break;

                    case "ProductName":
                        log.ProductName = value.Trim();
                        break;

                    case "ProductVersion":
                        log.ProductVersion = value.Trim();
                        break;

                    case "IsEmbedded":
                        // A self-closing IsEmbedded never reaches this case because empty elements
                        // are skipped above; the property then keeps its initial value. Text is
                        // read as an integer, so "1" gives true and "0" gives false.
                        log.IsEmbedded = ReadEmbeddedFlag(value);
                        break;

                    case "ComputerMetaData":
                        // Both spellings share one reader. It assigns a new log.Computer, so a
                        // second metadata block replaces the first.
                        ReadComputerMeta(xr, log);
                        break;
                    case "ComputerMetadata":
                        ReadComputerMeta(xr, log);
                        break;

                    case "Printers":
                        // Each printer reads log.Computer.ComputerName, so this block depends on
                        // the computer metadata having appeared earlier in the document.
                        ReadPrinters(xr, log);
                        break;

                    case "PrintJobs":
                        ReadPrintJobs(xr, log);
                        break;
                    case "Users":
                        ReadUsers(xr, log);
                        break;

                    default:
                        // Ignora blocos que ainda não mapeamos (mantém resiliência)
                        xr.Skip();
                        break;
                }
            }

            // Se não veio marcado como hardware, tenta o critério antigo
            if (!log.IsHardwareOrigin)
            {
                // Example: a ProductName of " Suite mf200 " becomes "SUITE MF200", which contains
                // "MF" and marks the log as hardware. An embedded log is marked regardless of its
                // name.
                var productName = log.ProductName.Trim().ToUpperInvariant();
                var isHardware = productName.Contains("MF") || log.IsEmbedded;
                if (isHardware) log.IsHardwareOrigin = true;
            }

            return log;
        }

        /// <summary>
        /// Entered on the Users start tag; hands each User child to ReadUserBody and stops at the
        /// Users end tag. The new list means a second Users block replaces the first.
        /// </summary>
        private void ReadUsers(XmlReader xr, PrintLogDocument log)
        {
            log.Users = new List<User>();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Users") break;
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "User")
                {
                    var user = new User();
                    ReadUserBody(xr, user);
                    log.Users.Add(user);
                }
            }
        }

        /// <summary>
        /// Reads one user of the top-level Users list. Unlike ReadUser, which is used for print
        /// jobs, numeric fields go through int.Parse, so a non-numeric AccountID, UserID or
        /// CostAccountID throws FormatException and aborts the parse. DataEx is always reset to a
        /// fresh list.
        /// </summary>
        private void ReadUserBody(XmlReader xr, User user)
        {
            user.DataEx = new List<DataExField>();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "User") break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }

                    var value = xr.Value;

                    switch (name)
                    {
                        case "AccountID":
                            user.AccountID = int.Parse((value ?? string.Empty).Trim());
                            break;
                        case "HasLic":
                            user.HasLic = ParseBool(value);
                            break;
                        case "UserID":
                            user.UserID = int.Parse((value ?? string.Empty).Trim());
                            break;
                        case "CostAccountID":
                            user.CostAccountID = int.Parse((value ?? string.Empty).Trim());
                            break;
                        case "LogonName":
                            user.LogonName = (value ?? string.Empty).Trim();
                            break;
                        case "FullName":
                            user.FullName = (value ?? string.Empty).Trim();
                            break;
                        case "Email":
                            user.Email = (value ?? string.Empty).Trim();
                            break;
                        case "DomainName":
                            user.DomainName = (value ?? string.Empty).Trim();
                            break;
                        case "DomainType":
                            // A non-numeric DomainType is ignored. Here continue resumes the read
                            // loop, which has the same effect as break because nothing follows the
                            // switch.
                            if (!int.TryParse(value?.Trim(), out var domainType)) { continue; }
                            user.DomainType = (DomainTypes)domainType;
                            break;
                        case "DataEx":
                            ReadDataEx(xr, user.DataEx);
                            break;

                        default:
                            xr.Skip();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Entered on the PrintJobs start tag; the new list replaces any jobs from an earlier
        /// PrintJobs block.
        /// </summary>
        private void ReadPrintJobs(XmlReader xr, PrintLogDocument log)
        {
            log.PrintJobs = new List<PrintJob>();

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "PrintJobs")
                    break;

                if (xr.NodeType == XmlNodeType.Element && xr.Name == "PrintJob")
                {
                    // leitura do PrintJob com ramificações específicas
                    var printJob = new PrintJob();
                    // log.Computer is read here, so the metadata block must come before PrintJobs.
                    // The name becomes the address of each non-Roaming job printer.
                    ReadPrintJobBody(xr, printJob, log.Computer.ComputerName);
                    log.PrintJobs.Add(printJob);
                }
            }
        }

        private void ReadPrintJobBody(XmlReader xr, PrintJob printJob, string computerName)
        {
            // This list stays empty for jobs, because job DataEx fields are sent through the
            // mapper instead.
            printJob.DataEx = new List<DataExField>();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "PrintJob")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        // Several Data elements fill the same PrintJobData, with later lines
                        // overwriting earlier fields. A line with fewer than 24 parts leaves the
                        // object unchanged.
                        case "Data":
                            printJob.Data ??= new PrintJobData();
                            ParsePrintJobDataLine(value, printJob.Data);
                            break;
                        case "ErrorResourceString":
                            printJob.ErrorResourceString = value?.Trim();
                            break;

                        case "ApplicationID":
                            // ApplicationID and PrintJobID use int.Parse and throw on non-numeric
                            // text. Status below instead keeps its previous value when parsing
                            // fails.
                            printJob.ApplicationID = int.Parse((value ?? string.Empty).Trim());
                            break;
                        case "SapSpoolID":
                            printJob.SapSpoolID = value?.Trim();
                            break;
                        case "PrintJobID":
                            printJob.PrintJobID = int.Parse((value ?? string.Empty).Trim());
                            break;

                        case "Status":
                            if (!int.TryParse(value?.Trim(), out var status)) { continue; }
                            printJob.Status = (PrintJobStatus)status;
                            break;

                        case "DataEx":
                            // Fields are collected into a temporary list, then passed to the
                            // mapper one by one in document order, so a later field with the same
                            // name is mapped after an earlier one.
                            var dataEx = new List<DataExField>();
                            ReadDataEx(xr, dataEx);
                            dataEx.ForEach(field => _dataExMapper.Map(printJob, field));
                            break;

                        case "SuppliesUsed":
                            // ??= keeps an existing object, so repeated blocks merge into it. The
                            // same holds for ColorLevels, User and Printer below.
                            printJob.SuppliesUsed ??= new SuppliesUsed();
                            ReadSuppliesUsed(xr, printJob.SuppliesUsed);
                            break;

                        case "ColorLevels":
                            printJob.ColorLevels ??= new ColorLevels();
                            ReadColorLevels(xr, printJob.ColorLevels);
                            break;

                        case "User":
                            printJob.User ??= new User();
                            ReadUser(xr, printJob.User);
                            break;

                        case "Printer":
                            // The job's printer goes through the same body reader as the Printers
                            // list, including the non-Roaming address override. No duplicate-ID
                            // check is applied here.
                            printJob.Printer ??= new Printer();
                            ReadPrinterBody(xr, printJob.Printer, computerName);
                            break;

                        default:
                            xr.Skip();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the user embedded in a print job. Numeric fields use TryParse, so bad values are
        /// ignored and earlier values kept. The existing DataEx list is reused, so a repeated User
        /// element appends further fields.
        /// </summary>
        private void ReadUser(XmlReader xr, User user)
        {
            user.DataEx ??= new List<DataExField>();

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "User") break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        case "AccountID":
                            if (!int.TryParse(value?.Trim(), out var acc)) { continue; }
                            user.AccountID = acc;
                            break;

                        case "HasLic":
                            user.HasLic = ParseBool(value);
                            break;

                        case "UserID":
                            if (!int.TryParse(value?.Trim(), out var uid)) { continue; }
                            user.UserID = uid;
                            break;

                        case "LogonName":
                            user.LogonName = value?.Trim();
                            break;

                        case "FullName":
                            user.FullName = value?.Trim();
                            break;

                        case "Email":
                            user.Email = value?.Trim();
                            break;

                        case "DomainName":
                            user.DomainName = value?.Trim();
                            break;

                        case "DomainType":
                            if (!int.TryParse(value?.Trim(), out var domainType)) { continue; }
                            user.DomainType = (DomainTypes)domainType;
                            break;

                        case "CostAccountID":
                            if (!int.TryParse(value?.Trim(), out var costAccountId)) { continue; }
                            user.CostAccountID = costAccountId;
                            break;

                        case "DataEx":
                            ReadDataEx(xr, user.DataEx);
                            break;

                        default:
                            xr.Skip();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// There is no default case: an unknown leaf is read as text and ignored. MiddleColor and
        /// FullColor use int.Parse, so text such as "0.5" throws FormatException.
        /// </summary>
        private void ReadColorLevels(XmlReader xr, ColorLevels colorLevels)
        {
            // Estrutura esperada:
            // <ColorLevels>
            //   <MiddleColor>0</MiddleColor>
            //   <FullColor>0</FullColor>
            // </ColorLevels>
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "ColorLevels")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        case "MiddleColor":
                            colorLevels.MiddleColor = int.Parse((value ?? string.Empty).Trim());
                            break;

                        case "FullColor":
                            colorLevels.FullColor = int.Parse((value ?? string.Empty).Trim());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Supply amounts go through ParseDouble, so an unreadable amount becomes 0 rather than
        /// failing the parse. SupplyUnit is kept as trimmed text.
        /// </summary>
        private void ReadSuppliesUsed(XmlReader xr, SuppliesUsed supplies)
        {
            // Estrutura esperada:
            // <SuppliesUsed>
            //   <SupplyUnit>5</SupplyUnit>
            //   <SupplyCyan>0.00</SupplyCyan>
            //   <SupplyMagenta>0.00</SupplyMagenta>
            //   <SupplyYellow>0.00</SupplyYellow>
            //   <SupplyBlack>662.00</SupplyBlack>
            // </SuppliesUsed>
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "SuppliesUsed")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        case "SupplyUnit":
                            supplies.SupplyUnit = (value ?? string.Empty).Trim();
                            break;

                        case "SupplyCyan":
                            // Example: "662.00" gives 662. NumberStyles.Any treats a comma as a
                            // group separator in invariant culture, so "1,5" gives 15, unlike the
                            // Data line parser, which turns commas into dots first.
                            supplies.SupplyCyan = ParseDouble(value);
                            break;

                        case "SupplyMagenta":
                            supplies.SupplyMagenta = ParseDouble(value);
                            break;

                        case "SupplyYellow":
                            supplies.SupplyYellow = ParseDouble(value);
                            break;

                        case "SupplyBlack":
                            supplies.SupplyBlack = ParseDouble(value);
                            break;

                        default:
                            xr.Skip();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads up to the Data end tag and passes the text of each child element to
        /// ParsePrintJobDataLine. Text placed directly inside Data is not an element, so this loop
        /// does not pick it up.
        /// </summary>
        private void ReadPrintJobData(XmlReader xr, PrintJobData data)
        {
            // Estrutura esperada:
            // <Data>VALOR1�VALOR2�VALOR3...</Data>

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Data")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    ParsePrintJobDataLine(xr.Value, data);
                }
            }
        }
        /// <summary>
        /// DateTime.TryParse without a provider uses the current culture, so the accepted layouts
        /// depend on machine settings. On failure it returns default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        private static DateTime ParseDate(string value)
        {
            return DateTime.TryParse(value?.Trim(), out var result)
                ? result
                : default;
        }

        /// <summary>
        /// Null or unparsable input gives 0. Invariant culture makes the dot the decimal separator
        /// regardless of machine settings.
        /// </summary>
        private static double ParseDouble(string value)
        {
            return double.TryParse(value?.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var result)
                ? result
                : 0d;
        }

        /// <summary>
        /// Entered on the Printers start tag; keeps only the first Printer for each ID attribute
        /// value.
        /// </summary>
        private void ReadPrinters(XmlReader xr, PrintLogDocument log)
        {
            log.Printers = new List<Printer>();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Printers") break;

                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Printer")
                {
                    // Lê atributos antes de iniciar leitura dos filhos para evitar “pular” elementos filhos
                    var idAttr = xr.GetAttribute("ID");
                    // int.Parse throws when the ID attribute is missing or non-numeric, which
                    // aborts the parse.
                    var printer = new Printer
                    {
                        Id = int.Parse(idAttr)
                    };


                    // Compares attribute values only. An Id child element read later can still
                    // change printer.Id after this check.
                    if (log.Printers.Any(p => p.Id == printer.Id))
                    {
                        // Disposing a subtree reader leaves the main reader on the duplicate's end
                        // tag. Its children are therefore not read, and the loop resumes after it.
                        xr.ReadSubtree().Dispose();
                        continue;
                    }
                    ReadPrinterBody(xr, printer, log.Computer.ComputerName);
                    log.Printers.Add(printer);
                }
            }
        }

        /// <summary>
        /// Shared by the Printers list and by print jobs; reads up to the Printer end tag. Numeric
        /// fields that fail TryParse keep their previous values, and flags go through ParseBool.
        /// </summary>
        private void ReadPrinterBody(XmlReader xr, Printer printer, string computerName)
        {
            // An existing list is kept, so a printer object read more than once accumulates DataEx
            // fields.
            printer.DataEx ??= [];

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Printer")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;
                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        case "Id":
                            if (!int.TryParse(value?.Trim(), out var id)) { continue; }
                            printer.Id = id;
                            break;

                        case "PrinterType":
                            if (!int.TryParse(value?.Trim(), out var type)) { continue; }
                            printer.PrinterType = (PrinterTypes)type;
                            break;

                        case "QueueName":
                            printer.QueueName = value?.Trim();
                            break;

                        case "QueueDriverName":
                            printer.QueueDriverName = value?.Trim();
                            break;

                        case "QueueShareName":
                            printer.QueueShareName = value?.Trim();
                            break;

                        case "QueuePort":
                            printer.QueuePort = value?.Trim();
                            break;

                        case "DeviceManufacturer":
                            printer.DeviceManufacturer = value?.Trim();
                            break;

                        case "DeviceModelName":
                            printer.DeviceModelName = value?.Trim();
                            break;

                        case "DeviceSerialNumber":
                            printer.DeviceSerialNumber = value?.Trim();
                            break;

                        case "AddressName":
                            printer.AddressName = value?.Trim();
                            break;

                        case "AddressPort":
                            printer.AddressPort = value?.Trim();
                            break;

                        case "AddressMAC":
                            // The trimmed MAC is normalized by the validator. This result is
                            // replaced below for non-Roaming printers.
                            printer.AddressMAC = _macValidator.NormalizeOrEmpty(value?.Trim());
                            break;

                        case "IsCopier":
                            printer.IsCopier = ParseBool(value);
                            break;

                        case "IsFax":
                            printer.IsFax = ParseBool(value);
                            break;

                        case "IsScan":
                            printer.IsScan = ParseBool(value);
                            break;

                        case "IsColor":
                            printer.IsColor = ParseBool(value);
                            break;

                        case "IsDuplex":
                            printer.IsDuplex = ParseBool(value);
                            break;

                        case "IsLargeMedia":
                            printer.IsLargeMedia = ParseBool(value);
                            break;

                        case "PrinterQueueID":
                            if (!int.TryParse(value?.Trim(), out var queueId)) { continue; }
                            printer.PrinterQueueID = queueId;
                            break;

                        case "PrinterDeviceID":
                            if (!int.TryParse(value?.Trim(), out var deviceId)) { continue; }
                            printer.PrinterDeviceID = deviceId;
                            break;

                        case "ForceColorMono":
                            printer.ForceColorMono = ParseBool(value);
                            break;

                        case "ForceColorColor":
                            printer.ForceColorColor = ParseBool(value);
                            break;

                        case "TrustOriginType":
                            if (!int.TryParse(value?.Trim(), out var trust)) { continue; }
                            printer.TrustOriginType = (TrustOriginTypes)trust;
                            break;

                        case "DataEx":
                            ReadDataEx(xr, printer.DataEx);
                            break;

                        default:
                            xr.Skip();
                            break;
                    }
                }
            }

            // Compat (V7/V8): virtual/cluster/citrix -> “modo direto”
            if (printer.PrinterType != PrinterTypes.Roaming)
            {
                // Example: any non-Roaming printer with QueuePort "LPT1" ends with AddressName set
                // to the computer name, AddressPort "LPT1" and an empty MAC, whatever its address
                // elements said. An absent PrinterType compares using the property's initial
                // value.
                printer.AddressName = computerName;
                printer.AddressPort = printer.QueuePort;
                printer.AddressMAC = string.Empty;
            }
        }

        /// <summary>
        /// Must be called on an element; ReadElementContentAsString consumes it through its end
        /// tag. Empty content gives true, and "true" or "false" in any casing are parsed. Anything
        /// else, such as "1", makes bool.Parse throw FormatException.
        /// </summary>
        private static bool ReadBoolDefaultTrue(XmlReader xr)
        {
            // IsEmbedded pode ausente/vazio => default true
            var s = xr.ReadElementContentAsString();
            return string.IsNullOrEmpty(s) || bool.Parse(s);
        }

        /// <summary>
        /// Example: " TRUE " trims to TRUE and gives true, while "tRuE", "yes", null or blank text
        /// all return defaultValue.
        /// </summary>
        private static bool ReadBoolFromXmlValue(string value, bool defaultValue = false)
        {
            if (string.IsNullOrWhiteSpace(value))
                return defaultValue;

            value = value.Trim();

            return value switch
            {
                "true" or "True" or "TRUE" => true,
                "false" or "False" or "FALSE" => false,
                "1" => true,
                "0" => false,
                _ => defaultValue
            };
        }
        /// <summary>
        /// Blank input gives DateTime.MinValue. Otherwise the trimmed text must match one of the
        /// two layouts exactly, and these differ only in the date separator. ParseExact throws
        /// FormatException for anything else, and the result has an Unspecified kind.
        /// </summary>
        private static DateTime ParseLegacyDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return DateTime.MinValue;

            // Formatos típicos de logs antigos
            string[] formats =
            {
                "yyyy/MM/dd HH:mm:ss",
                "yyyy-MM-dd HH:mm:ss"
            };

            return DateTime.ParseExact(
                s.Trim(),
                formats,
                CultureInfo.InvariantCulture,
                DateTimeStyles.None
            );
        }

        /// <summary>
        /// Blank input counts as embedded. Otherwise the text must be an integer, and any non-zero
        /// value such as "2" gives true. Words like "true" make Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        private static bool ReadEmbeddedFlag(string s)
        {
            if (string.IsNullOrEmpty(s)) return true;
            return Convert.ToBoolean(Convert.ToInt32(s));
        }

        /// <summary>
        /// Entered on the metadata start tag and returns at its end tag under either spelling. The
        /// new ComputerMetadata replaces any earlier one.
        /// </summary>
        private static void ReadComputerMeta(XmlReader xr, PrintLogDocument log)
        {
            // Estrutura (V7/V8/V9): 
            // Em logs EMBEDDED, esses elementos são iguais a String.Empty e não devem ser processados.
            log.Computer = new ComputerMetadata();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && (xr.Name == "ComputerMetaData" || xr.Name == "ComputerMetadata")) return;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;

                    // Relies on IsEmbedded appearing earlier in the document. When it is set,
                    // every child is skipped whole, and printers later receive whatever
                    // ComputerName a fresh ComputerMetadata holds.
                    if (log.IsEmbedded)
                    {
                        xr.ReadSubtree().Dispose();
                        continue;
                    }


                    if (!_containerElements.Contains(name))
                    {
                        xr.Read();
                        if (xr.NodeType != XmlNodeType.Text) continue;
                    }
                    var value = xr.Value;

                    switch (name)
                    {
                        case "OperationalSystem":
                            log.Computer.OperationalSystem = value.Trim();
                            break;

                        case "StrongName":
                            log.Computer.StrongName = value.Trim();
                            break;

                        case "ComputerName":
                            log.Computer.ComputerName = value.Trim();
                            break;

                        case "NetworkAddresses":
                            // Subárvore para evitar loops e garantir termino
                            using (var subtree = xr.ReadSubtree())
                            {
                                // posiciona no elemento raiz do subtree
                                subtree.Read();
                                // After the first Read, the subtree reader sits on its root
                                // NetworkAddresses element. Disposing it leaves xr on the
                                // NetworkAddresses end tag, so the outer loop continues with the
                                // next sibling. This relies on NetworkAddresses being in the
                                // container set.
                                ReadNetworkAddresses(subtree, log);
                            }
                            break;

                        default:
                            // Ignora blocos desconhecidos (mantém parser resiliente)
                            xr.Skip();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Starts a new list on each call and stops at the NetworkAddresses end tag.
        /// </summary>
        private static void ReadNetworkAddresses(XmlReader xr, PrintLogDocument log)
        {
            log.Computer.NetworksAddresses = new();

            // Itera pelos elementos do subtree, garantindo término (sem return antes do EndElement)
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "NetworkAddresses")
                    break;

                if (xr.NodeType == XmlNodeType.Element && xr.Name == "NetworkAddress")
                {
                    var networkAddress = new NetworkAddress();
                    ReadNetworkAddressBody(xr, networkAddress);

                    // An entry whose IP, Mask and MacAddress all equal an earlier one is dropped.
                    // The comparison is ordinal on trimmed text, so a MAC differing only in letter
                    // case counts as distinct.
                    if (!log.Computer.NetworksAddresses.Any(x => x.Ip == networkAddress.Ip && x.Mask == networkAddress.Mask && x.MacAddress == networkAddress.MacAddress))
                        log.Computer.NetworksAddresses.Add(networkAddress);
                }
            }
        }

        /// <summary>
        /// Every child is advanced to its text without checking _containerElements, because
        /// NetworkAddress is expected to hold only leaf values.
        /// </summary>
        private static void ReadNetworkAddressBody(XmlReader xr, NetworkAddress na)
        {
            // Processa apenas o subtree de NetworkAddress
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "NetworkAddress")
                    break;

                if (xr.NodeType == XmlNodeType.Element)
                {
                    var name = xr.Name;

                    // Lê o texto do elemento atual (se existir) sem usar ReadStartElement/ReadEndElement
                    xr.Read(); // move para o conteúdo (Text) ou para EndElement
                    if (xr.NodeType != XmlNodeType.Text)
                    {
                        // Sem texto (ex.: elemento vazio) -> segue para o próximo
                        continue;
                    }

                    var value = xr.Value;
                    switch (name)
                    {
                        case "IP":
                            na.Ip = value.Trim();
                            break;

                        case "Mask":
                            na.Mask = value.Trim();
                            break;

                        case "MacAddress":
                            na.MacAddress = value.Trim();
                            break;

                        default:
                            // Ignora campos adicionais
                            xr.Skip();
                            // Skip on a text node only advances to that element's end tag, so
                            // unrecognised fields cost a single step.
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Example: " 1 " and "True" give true, while "yes", "2" and blank text all give false.
        /// </summary>
        private static bool ParseBool(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;

            var normalized = value.Trim();

            // XML boolean clássico: 1 / 0
            if (normalized == "1")
                return true;

            if (normalized == "0")
                return false;

            // fallback para true/false textuais (caso algum provider escreva diferente)
            return bool.TryParse(normalized, out var result) && result;
        }

        /// <summary>
        /// Each Name sets the pending name, and each Value adds a field with the name seen so far,
        /// so Name must precede Value inside a DataExField. A Value before any Name yields a null
        /// name, and two Values produce two fields sharing one name. An empty Value element has no
        /// text node and adds nothing.
        /// </summary>
        private void ReadDataEx(XmlReader xr, List<DataExField> dataExFieldList)
        {
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "DataEx") break;
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "DataExField")
                {
                    // Reset for each DataExField so a name never carries over to the next field.
                    string name = null;
                    string value = null;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "DataExField") break;
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            var elementName = xr.Name;
                            xr.Read();
                            if (xr.NodeType == XmlNodeType.Text)
                            {
                                if (elementName == "Name") name = xr.Value.Trim();
                                else if (elementName == "Value") { value = xr.Value.Trim(); dataExFieldList.Add(new DataExField(name, value ?? "")); }
                                else { xr.Skip(); }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills fields by position from a delimited line and returns the same object it was given.
        /// A blank line, or a line with fewer than 24 parts, returns data untouched, and parts from
        /// position 24 on are ignored. Numeric parts that fail to parse become 0 rather than
        /// errors.
        /// </summary>
        private static PrintJobData ParsePrintJobDataLine(string raw, PrintJobData data)
        {
            // Helpers locais para evitar “número” e “bool” virarem null/0 por string vazia
            int AsInt(string s) => int.TryParse(s?.Trim(), out var v) ? v : 0;
            long AsLong(string s) => long.TryParse(s?.Trim(), out var v) ? v : 0L;
            // uint parsing rejects negative text, so a page count of "-3" becomes 0.
            uint AsUInt(string s) => uint.TryParse(s?.Trim(), out var v) ? v : 0u;
            // Example: "18,500000" becomes "18.500000" and parses as 18.5, while empty text gives
            // 0.
            double AsDouble(string s)
            {
                // Formato legado pode vir como "18" ou "18.500000"
                s = (s ?? "").Trim().Replace(",", ".");
                return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : 0d;
            }
            // "1" or any casing of "true" gives true; "0", "2" and blank give false.
            bool AsBool01(string s)
            {
                s = (s ?? "").Trim();
                return s == "1" || (bool.TryParse(s, out var b) && b);
            }

            if (string.IsNullOrWhiteSpace(raw)) return data;

            raw = raw.Trim();
            // Either of the two separator characters splits the line. StringSplitOptions.None
            // keeps empty parts, so positions stay aligned when a field is blank.
            var parts = raw.Split(new[] { '¬', '�' }, StringSplitOptions.None);

            // Em alguns logs é 31+, mantemos tolerância: exigimos no mínimo posição 23 (Title)
            if (parts.Length < 24) return data;


            // Enum casts accept any integer, so an unknown code is stored as an undefined enum
            // value rather than being rejected.
            data.OriginID = (JobOriginsTypes)AsInt(parts[0]);              // 0 TypeProcessID
            data.TypeID = (JobTypes)AsInt(parts[1]);                       // 1 TypeID
            data.Duplex = AsBool01(parts[2]);                               // 2 Duplex (0/1)
            data.QualityID = AsInt(parts[3]);                               // 3 Quality
            data.PrinterID = AsInt(parts[4]);                               // 4 PrintQueueID
            data.PaperSizeID = AsInt(parts[5]);                               // 5 MediaKey
            data.AccountID = AsInt(parts[6]);                               // 6 AccountID
            data.PagesMono = AsUInt(parts[7]);                               // 7 PagesMono
            data.PagesColor = AsUInt(parts[8]);                               // 8 PagesColor
            data.CoveragePagesMono = AsDouble(parts[9]);                               // 9 CoveragePagesMono
            data.CoveragePagesColor = AsDouble(parts[10]);                              // 10 CoveragePagesColor
            data.SpoolSize = AsInt(parts[11]);                              // 11 JobSize

            // 12/13 Data + Hora (yyyy/MM/dd + HH:mm:ss)
            var datePart = (parts[12] ?? "").Trim();
            var timePart = (parts[13] ?? "").Trim();
            // The date and time parts are joined with one space and must match this layout
            // exactly. On failure, DatePrinted keeps its previous value instead of being reset.
            if (DateTime.TryParseExact($"{datePart} {timePart}",
                                       "yyyy/MM/dd HH:mm:ss",
                                       CultureInfo.InvariantCulture,
                                       DateTimeStyles.None,
                                       out var dt))
            {
                data.DatePrinted = dt;
            }


            data.CanceledID = AsInt(parts[14]);                              // 14 Canceled
            data.Blocked = (BlockedTypes)AsInt(parts[15]);                              // 15 Locked
            data.LastPageColor = AsBool01(parts[16]);                               // 16 LastPageColor (0/1)
            // Split never yields null parts, so an empty part gives an empty string here, not
            // null.
            data.BureauID = parts[17]?.Trim();                              // 17 Bureau
            data.BureauCost = parts[18]?.Trim();                              // 18 ChargeAccount (bureau cost)
            data.QuotaDebitID = AsLong(parts[19]);                              // 19 PrinterAccountDebitID
            data.ProjectID = AsInt(parts[20]);                              // 20 CostCenterID
            data.JobAuditingID = parts[21]?.Trim();                              // 21 KES document GUID
            data.MachineCreator = parts[22]?.Trim();                              // 22 Computer
            data.Title = parts[23]?.Trim();                              // 23 DocumentName


            return data;
        }
        /// <summary>
        /// Null or empty input is returned unchanged.
        /// </summary>
        private static string SanitizeXml(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return xml;

            // Remove caracteres de controle inválidos em XML (0x00-0x1F, exceto \t \n \r)
            var sb = new StringBuilder(xml.Length);
            foreach (var ch in xml)
            {
                // Drops UTF-16 code units below 0x20 except tab, LF and CR. Everything from 0x20
                // up is kept, including each half of a surrogate pair.
                if (ch == '\t' || ch == '\n' || ch == '\r' || ch >= 0x20)
                    sb.Append(ch);
            }

            // Escapa '&' que não faça parte de uma entidade válida
            var result = System.Text.RegularExpressions.Regex.Replace(
                sb.ToString(),
                @"&(?!(amp|lt|gt|quot|apos|#\d+|#x[0-9a-fA-F]+);)",
                "&amp;");

            // Example: "A & B" becomes "A &amp; B", and "&amp;" and "&#38;" stay as they are.
            // "&nbsp;" becomes "&amp;nbsp;" because only the five predefined XML entities and
            // numeric references are recognised.
            return result;
        }
    }
}
