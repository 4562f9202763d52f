/*
 * Bindable item for one chat message row. It combines data read from the chat service with UI
 * state such as sending, deletion, download progress and seen status. Most mutable state goes
 * through the base class SetProperty. MessageID instead assigns its value and raises
 * PropertyChanged by hand. Plain auto-properties such as Message, Avatar or IsReply raise nothing,
 * so changing them after binding does not notify the view through this class.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Runtime.Serialization;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyviRo.Models.Chats
{
    public class ListMessageDetail : ObservableProperty
    {
        /// <summary>
        /// A public field, not a property, unlike LongCommand.
        /// </summary>
        public ICommand TestCommand;
        private long _messageID;
        /// <summary>
        /// The setter raises the change event on every assignment without comparing old and new
        /// values.
        /// </summary>
        [DataMember]
        public long MessageID
        {
            get
            {
                return _messageID;
            }
            set
            {
                _messageID = value;
                OnPropertyChanged("MessageID");
            }
        }

        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Avatar { get; set; }
        [DataMember]
        public string FullName { get; set; }
        [DataMember]
        public string StrDate { get; set; }
        [DataMember]
        public string MessageType { get; set; }
        [DataMember]
        public long senderID { get; set; }
        /// <summary>
        /// Holds a DateTime, while StrDate holds a separate string form of the date.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public bool IsIncoming { get; set; }

        [DataMember]
        public string fileName { get; set; }

        /// <summary>
        /// The backing field is public, so writing _imageSource directly skips the notification
        /// raised by the imageSource setter.
        /// </summary>
        public ImageSource _imageSource;

        public ImageSource imageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                SetProperty(ref _imageSource, value);
            }
        }

        bool _sender;

        /// <summary>
        /// Backed by the field _sender, which does not share the property's name.
        /// </summary>
        [DataMember]
        public bool sended
        {
            get
            {
                return _sender;
            }
            set
            {
                SetProperty(ref _sender, value);
            }
        }

        /// <summary>
        /// A public backing field; assigning it directly bypasses SetProperty and its notification.
        /// </summary>
        public int _viewerNumber;
        [DataMember]
        public int ViewerNumber
        {
            get
            {
                return _viewerNumber;
            }
            set
            {
                SetProperty(ref _viewerNumber, value);
            }
        }
        /// <summary>
        /// The backing field _isSeem is declared further down, in the region near the end of the
        /// class, and is public as well.
        /// </summary>
        [DataMember]
        public bool IsSeem
        {
            get
            {
                return _isSeem;
            }
            set
            {
                SetProperty(ref _isSeem, value);
            }
        }
        [DataMember]
        public string Viewer { get; set; }
        [DataMember]
        public bool IsGroup { get; set; }

        /// <summary>
        /// IsDelete and IsShowDelete both notify through SetProperty, so a bound view can hide or
        /// show delete state live.
        /// </summary>
        bool _isDelete;
        [DataMember]
        public bool IsDelete
        {
            get
            {
                return _isDelete;
            }
            set
            {
                SetProperty(ref _isDelete, value);
            }
        }

        bool _isShowDelete;
        [DataMember]
        public bool IsShowDelete
        {
            get
            {
                return _isShowDelete;
            }
            set
            {
                SetProperty(ref _isShowDelete, value);
            }
        }

        /// <summary>
        /// Every new instance starts with this default error text, and isExists starts as true.
        /// </summary>
        [DataMember]
        public string message_error { get; set; } = "Không thể gửi tin nhắn!";
        [DataMember]
        public bool isExists { get; set; } = true;

        /// <summary>
        /// Unlike TestCommand, this is a settable property.
        /// </summary>
        public ICommand LongCommand
        {
            get;
            set;
        }

        /// <summary>
        /// IsReply, TextReply and FullNameReply are plain properties with no change notification.
        /// </summary>
        public bool IsReply { get; set; }

        public string TextReply { get; set; }

        public string FullNameReply { get; set; }
        FileManager.Plugin.Abstractions.IDownloadFile _fileDownload;
        /// <summary>
        /// The setter stores the value without raising a change event, unlike IsDownloading and
        /// IsDownloaded.
        /// </summary>
        public FileManager.Plugin.Abstractions.IDownloadFile FileDownload
        {
            get
            {
                return _fileDownload;
            }
            set
            {
                _fileDownload = value;
            }
        }
        bool _isDownloading;
        public bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            set
            {
                SetProperty(ref _isDownloading, value);
            }
        }
        bool _isdownloaded;
        public bool IsDownloaded
        {
            get
            {
                return _isdownloaded;
            }
            set
            {
                SetProperty(ref _isdownloaded, value);
            }
        }

        #region Xác nhận đã xem 
        public bool _isSeem;
        int _proccessCurrent;
        /// <summary>
        /// Download progress value; it notifies through SetProperty, so a bound progress control
        /// follows each change.
        /// </summary>
        public int ProccessCurrent
        {
            get
            {
                return _proccessCurrent;
            }
            set
            {
                SetProperty(ref _proccessCurrent, value);
            }
        }

        /// <summary>
        /// A plain flag with no change notification.
        /// </summary>
        public bool FlagReceiMessage { get; set; }

        #endregion


    }
}
