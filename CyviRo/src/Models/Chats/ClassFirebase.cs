/*
 * Data shapes for chat push messages and chat API calls. ClassFirebase is a push request whose
 * property names match the Firebase Cloud Messaging legacy send body (to or registration_ids,
 * notification, data). It nests objNotifis for the visible alert and objdata for the custom
 * payload. objtoken pairs a user with a device token, and ClsParamMessage is one flat parameter
 * object for chat requests. No DataMember here sets a Name, so each property name is the key a
 * serializer writes, and renaming a property changes the wire format.
 */
using FFImageLoading.Work;
using Plugin.FirebasePushNotification;
using System.Runtime.Serialization;

namespace CyviRo.Models.Chats
{
    /// <summary>
    /// Set to for a single target or registration_ids for several; both are public, and nothing
    /// here stops a caller from setting both.
    /// </summary>
    public class ClassFirebase
    {
        [DataMember]
        public string[] registration_ids { get; set; }
        [DataMember]
        public string to { get; set; }
        [DataMember]
        public objNotifis notification { get; set; }
        [DataMember]
        public objdata data { get; set; }
    }
    /// <summary>
    /// title, body, sound and click_action are the alert keys; all are strings and stay null until
    /// assigned.
    /// </summary>
    public class objNotifis
    {
        [DataMember]
        public string title { get; set; }
        [DataMember]
        public string body { get; set; }
        [DataMember]
        public string sound { get; set; }
        [DataMember]
        public string click_action { get; set; }
    }
    /// <summary>
    /// Every value is a string, flags included; imgFlag here is a string, while
    /// ClsParamMessage.imgFlag is an int.
    /// </summary>
    public class objdata
    {
        [DataMember]
        public string text { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        [DataMember]
        public string key { get; set; } = "";
        [DataMember]
        public string userID { get; set; }
        [DataMember]
        public string imgFlag { get; set; }
        [DataMember]
        public string avatar { get; set; }
        [DataMember]
        public string fullName { get; set; }
        [DataMember]
        public string groupId { get; set; }
        [DataMember]
        public string groupCode { get; set; }
        [DataMember]
        public string groupName { get; set; }
        [DataMember]
        public string flagGroup { get; set; }
        [DataMember]
        public string receiver_sender { get; set; }
        [DataMember]
        public string messageId { get; set; }
        [DataMember]
        public string logout { get; set; }
        /// <summary>
        /// ID and isReplay carry no DataMember, unlike the rest of the class; isReplay starts as
        /// "0" and ID as an empty string.
        /// </summary>
        public string ID { get; set; } = "";
        public string isReplay { get; set; } = "0";
    }

    /// <summary>
    /// LoginDate is held as a string, not a DateTime.
    /// </summary>
    public class objtoken
    {
        [DataMember]
        public string UserID { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public string LoginDate { get; set; }
    }

    /// <summary>
    /// Unset numeric fields stay 0 and unset strings stay null, so a request that leaves PageNumber
    /// or PageSize unset sends 0 for them.
    /// </summary>
    public class ClsParamMessage
    {
        [DataMember]
        public string userName { get; set; }
        [DataMember]
        public string passWord { get; set; }
        [DataMember]
        public long userID { get; set; }
        [DataMember]
        public long donviID { get; set; }
        [DataMember]
        public long toUserID { get; set; }
        [DataMember]
        public string token { get; set; }
        [DataMember]
        public string message { get; set; }
        [DataMember]
        public string av_Sender { get; set; }
        [DataMember]
        public string av_Receiver { get; set; }
        [DataMember]
        public int imgFlag { get; set; }
        [DataMember]
        public long groupId { get; set; }
        [DataMember]
        public long ID { get; set; }
        [DataMember]
        public string groupCode { get; set; }
        [DataMember]
        public string keyword { get; set; }
        [DataMember]
        public long senderId { get; set; }
        /// <summary>
        /// groupName is the only member of this class without DataMember.
        /// </summary>
        public string groupName { get; set; }
        [DataMember]
        public string groupType { get; set; }
        [DataMember]
        public string listUserId { get; set; }
        [DataMember]
        public int counter { get; set; }
        [DataMember]
        public int PageNumber { get; set; }
        [DataMember]
        public int PageSize { get; set; }

    }
}
