/*
 * Sets up the click-game scene. Awake applies any pending save data, loads the active planet's
 * sprite collection if it is not already loaded, and makes sure the ClickGame prefab exists. Start
 * shows an error box when the save is newer than this build reads, then runs the base start and
 * logs startup time only on the first load.
 */
using UnityEngine;
using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using DG.Tweening.Core;
using UnityEngine.Events;

public class SceneClickGame : SceneBase {
  /// <summary>
  /// Being static, the flag persists across scene reloads and is cleared after the first Start.
  /// </summary>
  private static bool s_FirstTimeLoadedClickGameScene = true;

  public SceneClickGame() {}

  private void OnEnable() {

  }

  private void OnDisable() {

  }

  private void Awake() {
    // Pending save data is applied first, so the planet art and ClickGame start from the loaded
    // state.
    Singleton<PlayerDataManager>.Instance.CheckAndLoadPendingBase64SaveData();
    // The collection name is built from the active planet's defId, so defId 3 gives
    // Planet3SpriteCollection.
    if (!Singleton<SpriteCollectionManager>.Instance.SpriteCollectionCurrentlyLoaded(SpriteCollectionType.Planet)) {
      Singleton<SpriteCollectionManager>.Instance.LoadSpriteCollection(SpriteCollectionType.Planet, string.Format("Planet{0}SpriteCollection", Singleton<PlayerDataManager>.Instance.activePlanetDef.defId), "cave_wall_overlay", "IsoBlockBottoms", "IsoTiles");
    }
    Singleton<ClickGame>.EnsurePrefab("ClickGame", null);
  }

  protected override void Start() {
    if (Singleton<PlayerDataManager>.Instance.saveDataIsNewerThanGameSaveVersion) {
      // The message names the save's version next to the one this build reads.
      string errorMessage = L.Get("GameSaveVersionError").Replace("[save_version]", Singleton<PlayerDataManager>.Instance.gameSaveVersion.ToString()).Replace("[game_save_version]", Constants.GAME_SAVE_VERSION.ToString()).Replace("[game_version]", "v" + Constants.GAME_VERSION);
      ErrorHandler.ShowErrorMessageBox(errorMessage, false);
    }
    base.Start();
    if (s_FirstTimeLoadedClickGameScene) {
      s_FirstTimeLoadedClickGameScene = false;
      Session.Log("Time.realtimeSinceStartup: {0:0.000} seconds", Time.realtimeSinceStartup);
    }
  }

  private void OnDestroy() {

  }
}
