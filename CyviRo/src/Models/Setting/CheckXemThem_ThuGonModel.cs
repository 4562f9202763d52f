/*
 * Holds six independent boolean flags in a class derived from ObservableProperty. Each public
 * property reads its private backing field and writes it only through the inherited
 * SetProperty(ref field, value), so whatever change handling that base method has applies to all
 * six alike. No flag reads or changes another.
 */
using CyviRo;

namespace CyviRo.Models.Setting
{
    public class CheckXemThem_ThuGonModel : ObservableProperty
    {
        private bool _isTheoChiDao;
        private bool _isTheoChiDaoPhong;
        private bool _isTheoChiDaoCuaToi;
        private bool _isISO;
        private bool _isVanBanDen;
        private bool _isVanBanDi;
        public bool isTheoChiDao { get { return _isTheoChiDao; } set { SetProperty(ref _isTheoChiDao, value); } }
        public bool isTheoChiDaoPhong { get { return _isTheoChiDaoPhong; } set { SetProperty(ref _isTheoChiDaoPhong, value); } }
        public bool isTheoChiDaoCuaToi { get { return _isTheoChiDaoCuaToi; } set { SetProperty(ref _isTheoChiDaoCuaToi, value); } }
        public bool isISO { get { return _isISO; } set { SetProperty(ref _isISO, value); } }
        public bool isVanBanDen { get { return _isVanBanDen; } set { SetProperty(ref _isVanBanDen, value); } }
        public bool isVanBanDi { get { return _isVanBanDi; } set { SetProperty(ref _isVanBanDi, value); } }
    }
}
