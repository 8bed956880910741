using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using learnmgmt.Models;

namespace learnmgmt.Services
{
    /// <summary>
    /// In-memory store seeded with six items that get fresh GUID ids; its contents live only as
    /// long as the instance.
    /// </summary>
    public class MockDataStore : IDataStore<Item>
    {
        readonly List<Item> items;

        public MockDataStore()
        {
            items = new List<Item>()
            {
                new Item { Id = Guid.NewGuid().ToString(), Text = "First item", Description="This is an item description." },
                new Item { Id = Guid.NewGuid().ToString(), Text = "Second item", Description="This is an item description." },
                new Item { Id = Guid.NewGuid().ToString(), Text = "Third item", Description="This is an item description." },
                new Item { Id = Guid.NewGuid().ToString(), Text = "Fourth item", Description="This is an item description." },
                new Item { Id = Guid.NewGuid().ToString(), Text = "Fifth item", Description="This is an item description." },
                new Item { Id = Guid.NewGuid().ToString(), Text = "Sixth item", Description="This is an item description." }
            };
        }

        public async Task<bool> AddItemAsync(Item item)
        {
            items.Add(item);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Removes the match by Id and then appends, so an updated item moves to the end of the
        /// list. With no match, the item is simply added.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Item item)
        {
            var _item = items.Find((arg) => arg.Id == item.Id);
            items.Remove(_item);
            items.Add(item);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// An unknown id leaves the list unchanged and still returns true.
        /// </summary>
        public async Task<bool> DeleteItemAsync(string id)
        {
            var _item = items.Find((arg) => arg.Id == id);
            items.Remove(_item);
        
            return await Task.FromResult(true);
        }

        public async Task<Item> GetItemAsync(string id)
        {
            // Null when no item has that id.
            return await Task.FromResult(items.Find(s => s.Id == id));
        }

        /// <summary>
        /// forceRefresh is ignored, and the live list itself is returned.
        /// </summary>
        public async Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            return await Task.FromResult(items);
        }

    }
}
