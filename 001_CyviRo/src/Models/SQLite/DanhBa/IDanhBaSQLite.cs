using CyviRo.Models.Member;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Models.SQLite.DanhBa
{
    public interface IDanhBaSQLite
    {
        Task<List<DanhBaObject>> GetItemsAsync();

        Task<List<DanhBaObject>> GetItemsNotDoneAsync();

        Task<DanhBaObject> GetItemAsync(int userid);

        /// <summary>
        /// Returns the count saved synchronously, unlike the Task-based methods around it.
        /// </summary>
        int SaveItemAsync(List<DanhBaObject> items);

        Task<int> UpdateItemAsync(List<DanhBaObject> items);

        Task<List<DanhBaObject>> DeleteItemAsync(int userid);

        /// <summary>
        /// Also synchronous; returns the number of rows removed.
        /// </summary>
        int DeleteAllAsync();
    }
}
