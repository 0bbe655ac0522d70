/*
 * Base data for a plotter job, which records printed area as a double instead of the mono and
 * color page counts PrintJobData uses.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class PrintJobPlotterData
{
    public int PrinterID { get; set; }
    public int QualityID { get; set; }
    public int PaperSizeID { get; set; }
    public int AccountID { get; set; }
    public double Area { get; set; }
    public DateTime DatePrinted { get; set; }
    public string? Title { get; set; }
}
