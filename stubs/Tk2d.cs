// Stands in for 2D Toolkit (sprites, sprite collections and UI items): a small working replacement
// written from the game's calls. There is no art: a sprite is a collection and a sprite id, every
// blank sprite is 100 x 100 units, and sliced and tiled sprites start at 100 x 100 dimensions.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A collection of sprite names; each new name gets the next id, so lookups are stable.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour {

  private string mSpriteCollectionName;
  private List<string> mSpriteNames = new List<string>();

  // The name it was given, else its object's (a loaded collection is named after its path).
  public string spriteCollectionName {
    get { return mSpriteCollectionName ?? name; }
    set { mSpriteCollectionName = value; }
  }

  public int Count {
    get { return mSpriteNames.Count; }
  }

  public int GetSpriteIdByName(string name) {
    int id = mSpriteNames.IndexOf(name);
    if (id < 0) {
      mSpriteNames.Add(name);
      id = mSpriteNames.Count - 1;
    }
    return id;
  }

  public string GetSpriteName(int id) {
    return id >= 0 && id < mSpriteNames.Count ? mSpriteNames[id] : null;
  }
}

public class tk2dBaseSprite : MonoBehaviour {

  public const float BLANK_SPRITE_SIZE = 100f;

  private tk2dSpriteCollectionData mCollection;
  private int mSpriteId;
  private int mSortingOrder;
  private Color mColor = Color.white;

  public tk2dSpriteCollectionData Collection {
    get { return mCollection; }
  }

  public int spriteId {
    get { return mSpriteId; }
    set { SetSprite(mCollection, value); }
  }

  // Name of the current sprite in its collection.
  public string spriteName {
    get { return mCollection != null ? mCollection.GetSpriteName(mSpriteId) : null; }
  }

  public int SortingOrder {
    get { return mSortingOrder; }
    set { mSortingOrder = value; }
  }

  public Color color {
    get { return mColor; }
    set { mColor = value; }
  }

  // Size in world units of what the sprite shows.
  public virtual Vector2 spriteSize {
    get { return new Vector2(BLANK_SPRITE_SIZE, BLANK_SPRITE_SIZE); }
  }

  // Keeps the collection; a sprite without one gets a blank collection of its own.
  public bool SetSprite(string spriteName) {
    if (mCollection == null) {
      mCollection = gameObject.AddComponent<tk2dSpriteCollectionData>();
    }
    return SetSprite(mCollection, mCollection.GetSpriteIdByName(spriteName));
  }

  public bool SetSprite(tk2dSpriteCollectionData newCollection, int spriteId) {
    mCollection = newCollection;
    mSpriteId = spriteId;
    return spriteName != null;
  }
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {

  public Vector2 dimensions = new Vector2(BLANK_SPRITE_SIZE, BLANK_SPRITE_SIZE);

  public override Vector2 spriteSize {
    get { return dimensions; }
  }
}

public class tk2dTiledSprite : tk2dBaseSprite {

  public Vector2 dimensions = new Vector2(BLANK_SPRITE_SIZE, BLANK_SPRITE_SIZE);

  public override Vector2 spriteSize {
    get { return dimensions; }
  }
}

/// <summary>
/// Shows the part of its sprite between clipBottomLeft and clipTopRight (0..1 of each side).
/// </summary>
public class tk2dClippedSprite : tk2dBaseSprite {

  public Vector2 clipBottomLeft = new Vector2(0f, 0f);
  public Vector2 clipTopRight = new Vector2(1f, 1f);

  public override Vector2 spriteSize {
    get {
      return new Vector2(BLANK_SPRITE_SIZE * (clipTopRight.x - clipBottomLeft.x),
                         BLANK_SPRITE_SIZE * (clipTopRight.y - clipBottomLeft.y));
    }
  }
}

public class tk2dSpriteCollectionSize {

  public float pixelsPerMeter = 100f;
}

/// <summary>
/// Builds a sprite from a texture; here a build records which texture it used.
/// </summary>
public class tk2dSpriteFromTexture : MonoBehaviour {

  public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();
  public Texture texture;
  public int numBuilds;
  public Texture builtTexture;

  public void ForceBuild() {
    numBuilds++;
    builtTexture = texture;
  }
}

/// <summary>
/// A touchable UI item; the host and tests click it with SimulateClick.
/// </summary>
public class tk2dUIItem : MonoBehaviour {

  public event System.Action OnClick;

  // Only an item that is shown and enabled can be clicked.
  public void SimulateClick() {
    if (gameObject.activeInHierarchy && enabled && OnClick != null) {
      OnClick();
    }
  }
}

public class tk2dUIToggleButton : MonoBehaviour {

  public event System.Action<tk2dUIToggleButton> OnToggle;

  private bool mIsOn;

  // Changing it raises OnToggle.
  public bool IsOn {
    get { return mIsOn; }
    set {
      if (mIsOn != value) {
        mIsOn = value;
        if (OnToggle != null) {
          OnToggle(this);
        }
      }
    }
  }

  public void SimulateClick() {
    if (gameObject.activeInHierarchy) {
      IsOn = !IsOn;
    }
  }
}

/// <summary>
/// Lays out its children inside bounds; here it keeps the bounds it was given.
/// </summary>
public class tk2dUILayout : MonoBehaviour {

  public Vector3 boundsMin;
  public Vector3 boundsMax;

  public void SetBounds(Vector3 pMin, Vector3 pMax) {
    boundsMin = pMin;
    boundsMax = pMax;
  }
}

public class tk2dUIManager : MonoBehaviour {
}

public static class tk2dSystem {

  public static string CurrentPlatform { get; set; }
}
