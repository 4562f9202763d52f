/*
 * Result row that pairs a group ID with a user-name list and a device token.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class ListToken
    {
        [DataMember]
        public long groupId { get; set; }
        [DataMember]
        public string ListUserName { get; set; }
        [DataMember]
        public string Token { get; set; }
    }
}
