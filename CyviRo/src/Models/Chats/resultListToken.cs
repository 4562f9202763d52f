/*
 * Token row that pairs a device Token with a numeric UserID.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class resultListToken
    {
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public long UserID { get; set; }
    }
}
