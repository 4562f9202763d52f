/*
 * Current transfer step for a document: the processing remark ykxl and its nullable deadline
 * hanxuly, both set through SetProperty. A missing hanxuly stays null rather than taking a default
 * date.
 */
using System;
namespace CyviRo.Models.DashBoard.VanBan
{
    public class QuaTrinhChuyenHienTai : ObservableProperty
    {
        private string _ykxl;
        public string ykxl
        {
            get => _ykxl;
            set => SetProperty(ref _ykxl, value);
        }
        private DateTime? _hanxuly;
        public DateTime? hanxuly
        {
            get => _hanxuly;
            set => SetProperty(ref _hanxuly, value);
        }
    }
}
