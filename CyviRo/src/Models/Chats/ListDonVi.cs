/*
 * Selectable list entry for a ListDonVi record, whose fields are plain auto-properties.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class ListDonVi: ObservableProperty
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public int DonViID { get; set; }
        [DataMember]
        public string MaDonVi { get; set; }
        [DataMember]
        public string TenDonVi { get; set; }
        [DataMember]
        public int intPhongBan { get; set; }
        [DataMember]
        public string Quan { get; set; }
        /// <summary>
        /// Only IsSelected goes through the base SetProperty; the other fields raise no change
        /// event.
        /// </summary>
        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
