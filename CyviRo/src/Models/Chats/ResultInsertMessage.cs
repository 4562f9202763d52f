/*
 * Result of inserting a chat message; receiverId is a string while senderId is a long.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class ResultInsertMessage
    {
        [DataMember]
        public long MessageID { get; set; }
        [DataMember]
        public long senderId { get; set; }
        [DataMember]
        public string receiverId { get; set; }
        [DataMember]
        public string message { get; set; }
    }
}
