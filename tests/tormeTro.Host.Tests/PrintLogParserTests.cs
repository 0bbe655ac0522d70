using tormeTro.Host.Common.Enums;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

namespace tormeTro.Host.Tests;

/// <summary>
/// Feeds V9 print-log XML to the parser through a wrapper that adds the declaration, the ROOT and
/// PrintLog elements, and Version 9. The tests then check the resulting document in three areas:
/// how fields are mapped and normalised, how the embedded flag skips computer metadata, and what
/// happens when printers repeat an ID.
/// </summary>
public class PrintLogParserTests
{
    /// <summary>
    /// Each call builds a fresh factory, so every parse gets its own container.
    /// </summary>
    private static Task<Accessors.Contracts.DataContracts.PrintLogDocument> Parse(string body)
        => Services.Factory().For<IPrintLogParser>().Parse(
            $"<?xml version=\"1.0\" encoding=\"ISO-8859-1\" standalone=\"yes\"?><ROOT><PrintLog><Version>9</Version>{body}</PrintLog></ROOT>");

    [Fact]
    public async Task V9LogIsParsed()
    {
        var log = await Parse("""
            <EnterpriseKey> EMP-1 </EnterpriseKey><CreatedDate>2024/03/05 14:07:09</CreatedDate><IsEmbedded>0</IsEmbedded>
            <ComputerMetaData><OperationalSystem>Windows 11</OperationalSystem><ComputerName>ESTACAO01</ComputerName>
              <NetworkAddresses><NetworkAddress><IP>127.0.0.1</IP><Mask>255.0.0.0</Mask><MacAddress>AA-BB-CC-DD-EE-01</MacAddress></NetworkAddress></NetworkAddresses>
            </ComputerMetaData>
            <Printers>
              <Printer ID="1"><PrinterType>8</PrinterType><QueueName>Movel</QueueName><QueuePort>IP_1</QueuePort><AddressName>impressora.local</AddressName><AddressPort>9100</AddressPort><AddressMAC>a-b-c-d-e-f</AddressMAC></Printer>
              <Printer ID="2"><PrinterType>1</PrinterType><QueueName>Local</QueueName><QueuePort>USB001</QueuePort><AddressName>outro</AddressName><IsColor>1</IsColor></Printer>
            </Printers>
            <Users><User><AccountID>5</AccountID><LogonName>joao</LogonName><DomainType>2</DomainType></User></Users>
            <PrintJobs><PrintJob>
              <Data>1¬1¬1¬2¬2¬3¬5¬10¬4¬0.5¬0,25¬2048¬2024/03/05¬14:07:09¬0¬0¬1¬B1¬1.50¬77¬3¬GUID-1¬ESTACAO01¬Relatorio.pdf</Data>
              <Status>2</Status>
              <SuppliesUsed><SupplyUnit>5</SupplyUnit><SupplyBlack>662.00</SupplyBlack></SuppliesUsed>
              <ColorLevels><MiddleColor>1</MiddleColor><FullColor>2</FullColor></ColorLevels>
              <User><AccountID>5</AccountID><LogonName>joao</LogonName></User>
              <Printer><Id>2</Id><PrinterType>1</PrinterType><QueuePort>USB001</QueuePort></Printer>
              <DataEx><DataExField><Name>ProjectID</Name><Value>42</Value></DataExField><DataExField><Name>MachineName</Name><Value>SERVIDOR</Value></DataExField><DataExField><Name>Extra</Name><Value>v</Value></DataExField></DataEx>
            </PrintJob></PrintJobs>
            """);

        // The EnterpriseKey is trimmed, the slash date is read as year/month/day, and IsEmbedded 0
        // gives IsHardwareOrigin false.
        Assert.Equal(("EMP-1", new DateTime(2024, 3, 5, 14, 7, 9), false), (log.EnterpriseKey, log.CreatedDate, log.IsHardwareOrigin));
        Assert.Equal(("Windows 11", "ESTACAO01", "AA-BB-CC-DD-EE-01"), (log.Computer.OperationalSystem, log.Computer.ComputerName, log.Computer.NetworksAddresses!.Single().MacAddress));
        var (roaming, local) = (log.Printers[0], log.Printers[1]);
        // A MAC written with single hex digits, a-b-c-d-e-f, comes back upper-case and zero-padded
        // as 0A-0B-0C-0D-0E-0F.
        Assert.Equal(("impressora.local", "9100", "0A-0B-0C-0D-0E-0F"), (roaming.AddressName, roaming.AddressPort, roaming.AddressMAC));
        // Printer 2 has no AddressPort or AddressMAC. Its AddressName "outro" is replaced by the
        // computer name, its AddressPort is taken from its QueuePort USB001, and its MAC is empty.
        // IsColor 1 reads as true.
        Assert.Equal(("ESTACAO01", "USB001", "", true), (local.AddressName, local.AddressPort, local.AddressMAC, local.IsColor));
        Assert.Equal(("joao", DomainTypes.Network), (log.Users.Single().LogonName, log.Users[0].DomainType));

        var job = Assert.Single(log.PrintJobs);
        // Status 2 gives pjOK. From the ¬-separated Data string come 10 mono and 4 colour pages,
        // the comma-written 0,25 read as a coverage of 0.25, the auditing ID GUID-1, and the title
        // taken from the last field.
        Assert.Equal((PrintJobStatus.pjOK, 10u, 4u, 0.25, "Relatorio.pdf", "GUID-1"), (job.Status, job.Data!.PagesMono, job.Data.PagesColor, job.Data.CoveragePagesColor, job.Data.Title, job.Data.JobAuditingID));
        // DatePrinted joins the separate date and time fields of Data.
        Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), job.Data.DatePrinted);
        Assert.Equal((662d, 1, 2), (job.SuppliesUsed!.SupplyBlack, job.ColorLevels!.MiddleColor, job.ColorLevels.FullColor));
        Assert.Equal((5, "joao"), (job.User!.AccountID, job.User.LogonName));
        // The job's printer reference gets the same substitutions as printer 2: AddressName from
        // the computer name and AddressPort from its QueuePort.
        Assert.Equal((2, "ESTACAO01", "USB001"), (job.Printer!.Id, job.Printer.AddressName, job.Printer.AddressPort));
        // The DataEx entries ProjectID and MachineName fill Data.ProjectID and
        // Data.MachineCreator. Only the unrecognised Extra entry stays in job.DataEx.
        Assert.Equal((42, "SERVIDOR"), (job.Data.ProjectID, job.Data.MachineCreator));
        Assert.Equal("Extra", Assert.Single(job.DataEx!).Name);
    }

    [Fact]
    public async Task EmbeddedLogSkipsComputerMetadataAndKeepsReading()
    {
        var log = await Parse("<IsEmbedded>1</IsEmbedded><ComputerMetaData><ComputerName>X</ComputerName></ComputerMetaData>"
            + "<EnterpriseKey>EMP-2</EnterpriseKey><Printers><Printer ID=\"1\"><QueueName>Q</QueueName></Printer></Printers>");

        // With IsEmbedded 1 read first, ComputerMetaData is skipped, so ComputerName stays null.
        // Elements after it, EnterpriseKey and Printers, are still read.
        Assert.Equal(("EMP-2", null, true), (log.EnterpriseKey, log.Computer.ComputerName, log.IsHardwareOrigin));
        Assert.Equal(1, Assert.Single(log.Printers).Id);
    }

    [Fact]
    public async Task DuplicatePrinterIsSkippedWithoutLosingTheNext()
    {
        var printer = (int id) => $"<Printer ID=\"{id}\"><QueueName>Q{id}</QueueName></Printer>";

        var log = await Parse($"<Printers>{printer(3)}{printer(3)}{printer(4)}</Printers>");
        var lastDuplicate = await Parse($"<Printers>{printer(3)}{printer(3)}</Printers><PrintJobs><PrintJob><Printer><Id>3</Id></Printer></PrintJob></PrintJobs>");

        // The second printer with ID 3 is dropped, and printer 4 after it is still read.
        Assert.Equal([3, 4], log.Printers.Select(p => p.Id));
        Assert.Equal(3, Assert.Single(lastDuplicate.Printers).Id);
        // Even when the duplicate is the last printer before PrintJobs, the job's reference to ID
        // 3 still resolves.
        Assert.Equal(3, Assert.Single(lastDuplicate.PrintJobs).Printer!.Id);
    }
}
