using System.Collections.Generic;
using UnityEngine;

namespace UnityApp.Store
{
    /// <summary>
    /// The scene's characters, as the store of StoreName.Character.
    /// </summary>
    public class CharacterStore : MonoBehaviour, IStore
    {
        public List<Character> characters;
        string key;

        /// <summary>
        /// E.g. index 3 gives "last_use_item_3"; GetKey returns null until this is called.
        /// </summary>
        public void GenerateKey(int index)
        {
            key = "last_use_item_" + index;
        }

        public string GetKey()
        {
            return key;
        }

        public List<IStoreItem> GetItems()
        {
            // A new list each call.
            return characters.ConvertAll(c => (IStoreItem)c);
        }
    }
}
