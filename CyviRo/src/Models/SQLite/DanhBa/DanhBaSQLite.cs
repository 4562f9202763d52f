/*
 * Stores DanhBaObject rows in the local SQLite database at App.sqlitepath, creating the table when
 * the class is constructed. It offers single lookup, a listing, bulk insert, bulk update and
 * delete-all. GetItemsAsync leaves out the row whose UserID equals the signed-in user's id from
 * App._appSetting, so contact lists built from it never include that user. SaveItemAsync and
 * DeleteAllAsync wait on the async call and return its row count, or 0 when it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Models.Member;
using SQLite;

namespace CyviRo.Models.SQLite.DanhBa
{
    public class DanhBaSQLite : IDanhBaSQLite
    {
        private readonly SQLiteAsyncConnection database;
        public DanhBaSQLite()
        {
            database = new SQLiteAsyncConnection(App.sqlitepath);
            // Waits until the table exists so every query below can assume it; construction
            // therefore blocks on database I/O.
            database.CreateTableAsync<DanhBaObject>().Wait();
        }

        public Task<DanhBaObject> GetItemAsync(int userid)
        {
            // Returns the first contact whose UserID matches, or null when none does.
            return database.Table<DanhBaObject>().Where(i => i.UserID == userid).FirstOrDefaultAsync();
        }

        public Task<List<DanhBaObject>> GetItemsAsync()
        {
            return database.Table<DanhBaObject>().Where(x=>x.UserID != App._appSetting.UserID).ToListAsync();
        }

        public int SaveItemAsync(List<DanhBaObject> items)
        {
            try
            {
                // The true argument runs all inserts in one transaction, and .Result makes the
                // caller wait for the inserted-row count.
                return database.InsertAllAsync(items, true).Result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
                return 0;
            }
        } 

        public Task<int> UpdateItemAsync(List<DanhBaObject> items)
        {
            // Runs all updates in one transaction and hands back the Task of the updated-row
            // count.
            return database.UpdateAllAsync(items, true);
        }
        public int DeleteAllAsync()
        {
            try
            {
                // Removes every contact row, including the current user's own row that
                // GetItemsAsync hides.
                return database.ExecuteAsync("DELETE FROM DanhBaObject").Result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
                return 0;
            }
        }
    }
}
