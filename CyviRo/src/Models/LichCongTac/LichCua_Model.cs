namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// A schedule type, whose schedule an entry goes into (Get_ListLichLamViecCua).
    /// </summary>
    public class LichCua_Model
    {
        public long LoaiLichID { get; set; }
        public string TenLoaiLich { get; set; }
    }
}
