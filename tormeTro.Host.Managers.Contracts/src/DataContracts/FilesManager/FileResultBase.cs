/*
 * Result holder pairing a success flag with a text value.
 */
namespace tormeTro.Host.Managers.Contracts.DataContracts.FilesManager
{
    public class FileResultBase
    {
        public bool IsSuccess { get; set; }
        public string Text { get; set; }
    }
}
