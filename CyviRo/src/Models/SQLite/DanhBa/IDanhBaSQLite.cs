/*
 * Contract for the local contact store, with single lookups keyed by int userid. SaveItemAsync and
 * DeleteAllAsync return int directly rather than a Task, so callers cannot await them despite
 * their names.
 */
using CyviRo.Models.Member;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Models.SQLite.DanhBa
{
    public interface IDanhBaSQLite
    {
        Task<List<DanhBaObject>> GetItemsAsync();

        Task<DanhBaObject> GetItemAsync(int userid);

        int SaveItemAsync(List<DanhBaObject> items);

        Task<int> UpdateItemAsync(List<DanhBaObject> items);

        int DeleteAllAsync();
    }
}
