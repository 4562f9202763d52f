/*
 * Online-count result: Total plus UserOnLine as one string.
 */
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    public class resultCountOnLine
    {
        [DataMember]
        public int Total { get; set; }
        [DataMember]
        public string UserOnLine { get; set; }
    }
}
