/*
 * Group info result whose flags are numbers or a bool, with ListUserID held as a single string.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class resultGroupInfo
    {
        [DataMember]
        public long ThongBao { get; set; }
        [DataMember]
        public bool IsDelete { get; set; }
        [DataMember]
        public int Exixts { get; set; }
        [DataMember]
        public int SoLuong { get; set; }
        [DataMember]
        public string ListUserID { get; set; }
    }
}
