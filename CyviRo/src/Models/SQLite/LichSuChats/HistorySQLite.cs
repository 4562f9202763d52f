/*
 * Keeps a local SQLite table of LichSuModel chat history rows that are looked up, updated and
 * deleted by groupId or messageid. Reads sort by messageid descending and page with SQLite's
 * "LIMIT offset,count" form, so pageNum is a row offset rather than a page index. Update and
 * delete methods run SQL through ExecuteAsync and mostly hand back its Task of affected rows.
 * Several catch blocks return 0 or null instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using SQLite;
using CyviRo.Models.Chats.Lichsu;

namespace CyviRo.Models.SQLite.LichSuChats
{
    public class HistorySQLite : IHistorySQLite
    {
        private readonly SQLiteAsyncConnection database;

        public HistorySQLite()
        {
            database = new SQLiteAsyncConnection(App.sqlitepath);
            // Waits so the table exists before any method below runs.
            database.CreateTableAsync<LichSuModel>().Wait();
        }

        public Task<LichSuModel> GetItemAsync(long key)
        {
            // Returns the first row for the group, or null; the share view model uses this to
            // choose between UpdateField and SaveOneItemAsync.
            return database.Table<LichSuModel>().Where(i => i.groupId == key).FirstOrDefaultAsync();
        }

        public Task<List<LichSuModel>> GetItemsAsync(int pageNum, int pageSize)
        {
            try
            {
                // LIMIT a,b skips a rows and returns b. For example, pageNum 20 with pageSize 20
                // yields the 21st to 40th newest rows by messageid.
                return database.QueryAsync<LichSuModel>("select * from LichSuModel order by messageid desc LIMIT " + pageNum + "," + pageSize);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public Task<List<LichSuModel>> GetItemsByKey(int pageNum,string keySearch)
        {
            try
            {
                // Matches keySearch anywhere inside Metatitles through a bound LIKE parameter,
                // with the page size fixed at 40. pageNum is again a row offset, so pageNum 40
                // returns matches 41 to 80.
                return database.QueryAsync<LichSuModel>("select * from LichSuModel where Metatitles like ? " +
                    "order by messageid desc LIMIT "+pageNum+",40", "%" + keySearch + "%");
            }
            catch (Exception)
            {
                Debugger.Break();
                return null;
            }
        }
        public async Task<int> SaveAllItemAsync(List<LichSuModel> items)
        {
            try
            {
                // Inserts in one transaction; success returns 1 rather than the inserted count.
                await database.InsertAllAsync(items, true);
                return 1;
            }
            catch (Exception)
            {
                Debugger.Break();
                return 0;
            }
        }
        public Task<int> SaveOneItemAsync(LichSuModel item)
        {
            try
            {
                // Returns the insert Task's row count.
                return database.InsertAsync(item);
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }

        #region -- other method database --
        public Task<int> UpdateRead(long groupId)
        {
            try
            {
                // Sets the unread counter to 0 on every row of the group.
                return database.ExecuteAsync("update LichSuModel set unReadCount=0 where groupId=" + groupId + "");
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }
        public Task<int> UpdateGroupName(long groupId, string groupName)
        {
            try
            {
                // The name is bound as a parameter, and a null name is stored as an empty string.
                return database.ExecuteAsync("update LichSuModel set groupName=? where groupId=" + groupId + "", groupName ?? "");
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }
        public Task<int> UpdateMessageDelete(long messageid)
        {
            try
            {
                // Overwrites the text of the matching message with a fixed string; the row itself
                // stays in place.
                return database.ExecuteAsync("update LichSuModel set message='Tin nhắn đã bị xóa' where messageid=" + messageid + "");
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }
        public async Task<int> UpdateField(LichSuModel item)
        {
            try
            {
                // Rewrites message, imgFlag, messageid, createDate and unReadCount on every row of
                // the group and sets NotExist to 1. message and createDate are bound parameters,
                // with null becoming an empty string. Names, avatar and Metatitles are left
                // unchanged.
                var sqlquery = "update LichSuModel set " +
                    "message=?," +
                    "imgFlag='" + item.imgFlag + "'," +
                    "messageid='" + item.messageid + "'," +
                    "createDate=?," +
                    "unReadCount='" + item.unReadCount + "'" +
                    ",NotExist=1 " +
                    "where groupId= '" + item.groupId + "'";
                await database.ExecuteAsync(sqlquery, item.message ?? "", item.createDate ?? "");
                // Returns 1 once the statement completes, not the number of rows changed, and 0 if
                // it throws.
                return 1;
            }
            catch (Exception)
            {
                Debugger.Break();
                return 0;
            }
        }
        public Task<int> DeleteAllAsync()
        {
            try
            {
                // Empties the whole history table.
                return database.ExecuteAsync("DELETE FROM LichSuModel");
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }
        public Task<int> DeleteByGroupId(long groupId)
        {
            try
            {
                // Removes every history row of the group.
                return database.ExecuteAsync("DELETE FROM LichSuModel where groupId=" + groupId + "");
            }
            catch (Exception)
            {
                Debugger.Break();
                return Task.FromResult(0);
            }
        }
        public async Task<List<LichSuModel>> GetAllCountUnread()
        {
            try
            {
                // Returns all rows with a positive unread counter, or null when the query throws.
                return await database.QueryAsync<LichSuModel>("select * from LichSuModel where unReadCount>0");
            }
            catch (Exception)
            {
                Debugger.Break();
                return null;
            }
        }
        #endregion
    } 
}
