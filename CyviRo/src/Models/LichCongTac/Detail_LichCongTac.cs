namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// One schedule entry to edit (Get_ChiTietLichCongTac): the entry and its attendee codes, each
    /// followed by a comma.
    /// </summary>
    public class Detail_LichCongTac
    {
        public LichCongTac_Model LichCongTac { get; set; }
        public string ThanhPhanTrongID { get; set; }
        public string ThanhPhanNgoaiID { get; set; }
    }
}
