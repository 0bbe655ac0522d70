/*
 * Name/value string pair that jobs, printers and users carry in their DataEx lists.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class DataExField
{
    public string Name { get; set; }
    public string Value { get; set; }

    /// <summary>
    /// Leaves Name and Value null despite their non-nullable string types.
    /// </summary>
    public DataExField()
    {
    }

    public DataExField(string name, string value)
    {
        Name = name;
        Value = value;
    }
}
