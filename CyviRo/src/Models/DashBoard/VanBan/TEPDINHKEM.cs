namespace CyviRo.Models.DashBoard.VanBan
{
    /// <summary>
    /// An attachment of a document's detail; FileID is what downloadFile takes.
    /// </summary>
    public class TEPDINHKEM
    {
        public string FileID { get; set; }
        public string TenFile { get; set; }
    }
}
