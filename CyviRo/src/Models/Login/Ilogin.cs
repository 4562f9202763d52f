/*
 * Contract for stored logins keyed by user name: list, fetch, save and update. DeleteItemAsync
 * returns a list of LoginObject rather than a count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Models.Login
{
    public interface Ilogin
    {
        Task<List<LoginObject>> GetItemsAsync();

        Task<LoginObject> GetItemAsync(string userName);

        Task<int> SaveItemAsync(LoginObject item);

        Task<int> UpdateItemAsync(LoginObject item);

        Task<List<LoginObject>> DeleteItemAsync(string userName);
    }
}
