namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// A code and a name: an attendee (Get_ListThanhPhanDu, grouped by NameSort in the picker) or
    /// a meeting place (Get_ListDiaDiem). isCheck is the picker's tick.
    /// </summary>
    public class ThanhPhanThamDu_DiaDiem_Model : ObservableProperty
    {
        public string Ma { get; set; }
        public string Ten { get; set; }
        public string NameSort { get; set; }

        private bool _isCheck;
        public bool isCheck
        {
            get => _isCheck;
            set => SetProperty(ref _isCheck, value);
        }
    }
}
