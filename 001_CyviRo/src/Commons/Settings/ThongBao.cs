namespace CyviRo.Commons.Settings
{
    /// <summary>
    /// Toast constants: MessageType values go to ICommon.Toast's position (viTri) argument.
    /// </summary>
    public static class ThongBao
    {
        public static class MessageType
        {
            /// <summary>The position the success toasts use elsewhere ("Đã đồng bộ dữ liệu.").</summary>
            public const int Success = 3;
        }
    }
}
