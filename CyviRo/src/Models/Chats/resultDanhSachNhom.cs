/*
 * Group list row; counter is a string, and isCreate is the only member without DataMember.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class resultDanhSachNhom
    {
        [DataMember]
        public long groupId { get; set; }
        [DataMember]
        public string groupName { get; set; }
        [DataMember]
        public string groupCode { get; set; }
        /// <summary>
        /// Plain bool with no DataMember, defaulting to false.
        /// </summary>
        public bool isCreate { get; set; }
        [DataMember]
        public long ID { get; set; }
        [DataMember]
        public string counter { get; set; }
        [DataMember]
        public long CreatedUserID { get; set; }
    }
}
