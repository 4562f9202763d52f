using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

namespace CyviRo.Models.Login
{
    /// <summary>
    /// Remembered accounts, stored in the same database file as the chat history.
    /// </summary>
    public class LoginSQLite : Ilogin
    {
        private readonly SQLiteAsyncConnection database;

        public LoginSQLite()
        {
            database = new SQLiteAsyncConnection(App.sqlitepath);
            database.CreateTableAsync<LoginObject>().Wait();
        }

        public Task<List<LoginObject>> GetItemsAsync()
        {
            return database.Table<LoginObject>().ToListAsync();
        }

        public Task<LoginObject> GetItemAsync(string userName)
        {
            return database.Table<LoginObject>().Where(i => i.UseName == userName).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Signing in again with a remembered account replaces its row.
        /// </summary>
        public Task<int> SaveItemAsync(LoginObject item)
        {
            return database.InsertOrReplaceAsync(item);
        }

        /// <summary>
        /// The profile page's update: the password and the avatar; the rest of the row stays.
        /// </summary>
        public Task<int> UpdateItemAsync(LoginObject item)
        {
            return database.ExecuteAsync("UPDATE LoginObject SET PassWord = ?, AvataBase64 = ? WHERE UseName = ?", item.PassWord, item.AvataBase64, item.UseName);
        }

        public async Task<List<LoginObject>> DeleteItemAsync(string userName)
        {
            await database.DeleteAsync<LoginObject>(userName);
            return await GetItemsAsync();
        }
    }
}
