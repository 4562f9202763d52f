/*
 * A selectable position entry with a code, name, member count and display fields. Only tenChucVu
 * and IsSelected go through SetProperty. The other properties are plain auto-properties that raise
 * no change notification.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class ListChucVu : ObservableProperty
    {

        [DataMember]
        public int id { get; set; }

        [DataMember]
        public string maChucVu { get; set; }

        [DataMember]
        private string _tenChucVu;
        public string tenChucVu { get => _tenChucVu; set => SetProperty(ref _tenChucVu, value); }

        public int intThanhVien { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public long? Value { get; set; }
        public string TenVietTat { get; set; }
        public string Text { get; set; }
    }
}
