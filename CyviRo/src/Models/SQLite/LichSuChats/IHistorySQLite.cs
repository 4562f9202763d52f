/*
 * Contract for locally stored chat history as LichSuModel rows. It offers paged reads by pageNum
 * and pageSize, lookup by a long key, and search by keySearch. It also has bulk or single saves,
 * updates targeted by group or message id, and deletes of all rows or of one group.
 * GetAllCountUnread returns a list of models rather than a number.
 */
using CyviRo.Models.Chats.Lichsu;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Models.SQLite.LichSuChats
{
    public interface IHistorySQLite
    {
        Task<List<LichSuModel>> GetItemsAsync(int pageNum, int pageSize);
        Task<LichSuModel> GetItemAsync(long key);
        Task<List<LichSuModel>> GetItemsByKey(int pageNum, string keySearch);
        Task<int> SaveAllItemAsync(List<LichSuModel> items);
        Task<int> SaveOneItemAsync(LichSuModel items);
        Task<int> UpdateRead(long groupId);
        Task<int> UpdateGroupName(long groupId,string groupName);
        Task<int> UpdateMessageDelete(long messageid);
        Task<int> UpdateField(LichSuModel items);
        Task<int> DeleteAllAsync();
        Task<int> DeleteByGroupId(long groupId);
        Task<List<LichSuModel>> GetAllCountUnread();
    }
}
