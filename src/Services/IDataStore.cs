/*
 * Generic awaitable contract to add, update, delete and fetch items of type T by string id, with
 * the change operations returning a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace learnmgmt.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
