using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the sprite collections from Resources and hands them out by type. Loading a type again
/// replaces the collection held for it.
/// </summary>
public class SpriteCollectionManager : Singleton<SpriteCollectionManager>
{
    private Dictionary<SpriteCollectionType, tk2dSpriteCollectionData> mCollections = new Dictionary<SpriteCollectionType, tk2dSpriteCollectionData>();

    /// <summary>
    /// spriteNames are registered in the collection up front, so their ids are known before the
    /// first lookup.
    /// </summary>
    public tk2dSpriteCollectionData LoadSpriteCollection(SpriteCollectionType type, string collectionName, params string[] spriteNames)
    {
        Session.Log("SpriteCollectionManager.LoadSpriteCollection {0}: {1}", type, collectionName);
        tk2dSpriteCollectionData collection = Resources.Load<tk2dSpriteCollectionData>(collectionName);
        foreach (string spriteName in spriteNames)
        {
            collection.GetSpriteIdByName(spriteName);
        }
        mCollections[type] = collection;
        return collection;
    }

    public bool SpriteCollectionCurrentlyLoaded(SpriteCollectionType type)
    {
        tk2dSpriteCollectionData collection;
        return mCollections.TryGetValue(type, out collection) && collection != null;
    }

    public tk2dSpriteCollectionData GetSpriteCollection(SpriteCollectionType type)
    {
        tk2dSpriteCollectionData collection;
        mCollections.TryGetValue(type, out collection);
        return collection;
    }
}
