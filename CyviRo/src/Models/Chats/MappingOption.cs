/*
 * Plain holder pairing a message and its text with a sender id and name.
 */
namespace CyviRo.Models.Chats
{
    public class MappingOption
    {
        public string messageID { set; get; }
        public string message { set; get; }
        public string sendID { get; set; }
        public string Name { get; set; }
    }
}
