/*
 * Contract for cached dashboard statistics: a ThongKeChiDaoTongModel summary and a list of
 * VANBANDEN_ThongKe_App_Model. Each part has its own get, save and delete, so the two are stored
 * and cleared independently.
 */
using CyviRo.Models.DashBoard.ThongKe_DB;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Models.SQLite.Dashboard
{
    public interface ISQLiteDashboard
    {
         Task<ThongKeChiDaoTongModel> Get_ChiDaoNguon();
         Task<List<VANBANDEN_ThongKe_App_Model>> Get_ChiDaoNguon_Lst();

        Task<int> Save_ChiDaoNguon(ThongKeChiDaoTongModel ChiDaoNguon);

        Task<int> Save_ChiDaoNguon_Lst(List<VANBANDEN_ThongKe_App_Model> ChiDaoNguon_Lst);
        
        Task<int> Delete_ChiDaoNguon();
        
        Task<int> Delete_ChiDaoNguon_Lst();





    }
}
