using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityApp.Store
{
    public enum StoreName
    {
        Character
    }

    public interface IStoreItem
    {
        string GetId();
    }

    public interface IStore
    {
        void GenerateKey(int index);
        string GetKey();
        List<IStoreItem> GetItems();
    }

    /// <summary>
    /// A playable character: its look and sound, and its price in coins.
    /// </summary>
    [Serializable]
    public class Character : IStoreItem
    {
        public string id;
        public Sprite sprite;
        public Color color;
        public float pitch = 1;
        public int price;

        public string GetId()
        {
            return id;
        }
    }
}
