namespace CyviRo.Interfaces
{
    public interface IMessageToast
    {
        //message = Chuỗi thông báo
        //duration = Thời gian hiển thị ---> 0 là SHORT | 1 là LONG
        //gravity = Vị trí hiển thị --->> 0 là TOP | 1 là CENTER | 2 là BOTTOM
        //style = Màu chữ ---> red | #0b801b
        //backgroundcolor = Màu sắc của thông báo ---> yellow | #6f726d
        void ShowToast(string message, int duration, int gravity, string style, string backgroundcolor);
    }
}
