namespace CyviRo.Commons.Settings
{
    /// <summary>
    /// Toast values by name.
    /// </summary>
    public static class ThongBao
    {
        /// <summary>
        /// Toast positions (ICommon.Toast's viTri) by kind of message.
        /// </summary>
        public static class MessageType
        {
            /// <summary>
            /// The position the other pages give their "Đã sao chép" toast.
            /// </summary>
            public const int Success = 3;
        }
    }
}
