/*
 * Boots the game from the startup scene. Awake turns off the gyroscope and initializes
 * DoubleExtensions. Start creates a persistent parent, the Session, debug tooling, texture
 * quality, the frame-rate cap and DOTween, then calls FinishStart. FinishStart either plays a
 * DOTween splash sequence or goes straight on. Both paths create the persistent managers under
 * that parent, then start the music and change to sceneToLoad. PlayerDataManager must not exist
 * before InitPersistentObjects creates it.
 */
using UnityEngine;
using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

using System.Collections.Generic;

using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using TMPro;
using DG.Tweening;
using Spine;
using DG.Tweening.Core;
using UnityEngine.Events;

public class SceneStartup : SceneBase
{

    private const float SPLASH_FADE_TWEEN_TIME_SECONDS = 0.5f;
    private const float SPLASH_LOGO_SHOW_DURATION_SECONDS = 1.5f;

    public tk2dSpriteFromTexture splashSprite;
    public SceneType sceneToLoad;

    private tk2dSlicedSprite mDarknessOverlay;
    private GameObject mPersistentParent;

    private void Awake() {
      Input.gyro.enabled = false;
      DoubleExtensions.Init();
    }

    protected override void Start()
    {
      // Every singleton created here is placed under this object, and DontDestroyOnLoad keeps it
      // alive across scene changes.
      mPersistentParent = new GameObject("Persistent");
      GameObject.DontDestroyOnLoad(mPersistentParent);
      Singleton<Session>.EnsureExists(mPersistentParent);
      Session.Log("Screen resolution: {0} x {1}", Screen.width, Screen.height);
      SRDebug.Init();
      InitAssetQuality();
      Application.targetFrameRate = 60;
      Session.Log("Init DOTween");
      DOTween.Init();
      // FinishStart runs before base.Start, so the splash sequence or scene change is already
      // under way when the base start runs.
      FinishStart();
      base.Start();
    }

    private void FinishStart()
    {
      Session.Log("SceneStartup.FinishStart Screen: {0} x {1}, Screen.orientation: {2}", Screen.width, Screen.height, Screen.orientation);
      if (Constants.SHOW_SPLASH_SCREEN) {
        HandleSplashLogos();
      }
      else {
        Session.Log("SceneStartup.FinishStart not showing splash screen");
        // The persistent objects must exist before FinishInitialization, which uses
        // PlayerDataManager and SceneManagerFentatra.
        InitPersistentObjects();
        FinishInitialization();
      }
    }

    private void OnDestroy()
    {

    }

    private void FinishInitialization() {
      Singleton<PlayerDataManager>.Instance.PlaySong("bg_music");
      // The enum member's name is passed to ChangeScene as the scene name, so the members of
      // sceneToLoad's type must match scene names.
      string sceneName = sceneToLoad.ToString();
      Singleton<SceneManagerFentatra>.Instance.ChangeScene(sceneName, false);
    }

    private void InitAssetQuality() {
      // Quality follows the shorter screen side: up to 320 gives 1x, up to 900 gives 2x, up to
      // 1200 gives 3x, and anything larger gives 4x. A 1080 by 1920 screen gets 3x.
      int smallestSide = Mathf.Min(Screen.width, Screen.height);
      string platform = string.Empty;
      if (smallestSide <= 320) {
        platform = "1x";
        Constants.TEXTURE_QUALITY = 1;
      }
      else if (smallestSide <= 900) {
        platform = "2x";
        Constants.TEXTURE_QUALITY = 2;
      }
      else if (smallestSide <= 1200) {
        platform = "3x";
        Constants.TEXTURE_QUALITY = 3;
      }
      else {
        platform = "4x";
        Constants.TEXTURE_QUALITY = 4;
      }
      // The same string selects the tk2d platform, while TEXTURE_QUALITY is read later by the
      // splash logo loaders.
      tk2dSystem.CurrentPlatform = platform;
      Session.Log("Asset Quality: {0}", platform);
    }

    private void HandleSplashLogos() {
        Session.Log("SceneStartup.HandleSplashLogos");
        CreateDarknessOverlay();
        // Without the publisher logo, the run lasts 0.1 + 0.5 + 1.5 + 0.5 = 2.6 s before
        // FinishInitialization. The publisher part adds another 0.5 + 1.5 + 0.5, for 5.1 s in all.
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(InitCompanyLogo);
        seq.AppendInterval(0.1f);
        // InitPersistentObjects runs once the first fade to clear ends, while the logo is shown,
        // and before FinishInitialization needs those managers.
        seq.Append(DOTween.To(()=> mDarknessOverlay.color, x=> mDarknessOverlay.color = x, Color.clear, SPLASH_FADE_TWEEN_TIME_SECONDS)).
          AppendCallback(InitPersistentObjects).
          AppendInterval(SPLASH_LOGO_SHOW_DURATION_SECONDS);
        seq.Append(DOTween.To(()=> mDarknessOverlay.color, x=> mDarknessOverlay.color = x, Color.black, SPLASH_FADE_TWEEN_TIME_SECONDS));
        if (Constants.SHOW_PUBLISHER_LOGO) {
          seq.AppendCallback(InitPublisherLogo);
          seq.Append(DOTween.To(()=> mDarknessOverlay.color, x=> mDarknessOverlay.color = x, Color.clear, SPLASH_FADE_TWEEN_TIME_SECONDS));
          seq.AppendInterval(SPLASH_LOGO_SHOW_DURATION_SECONDS);
          seq.Append(DOTween.To(()=> mDarknessOverlay.color, x=> mDarknessOverlay.color = x, Color.black, SPLASH_FADE_TWEEN_TIME_SECONDS));
        }
        seq.AppendCallback(FinishInitialization);
    }

    private void CreateDarknessOverlay() {
      mDarknessOverlay = Helpers.CreateInstance<tk2dSlicedSprite>("SplashScreenDarknessOverlay", transform);
      // The overlay is 4 units larger than the screen and shifted back by 2, so it overlaps every
      // edge by 2.
      mDarknessOverlay.dimensions = new Vector2(Helpers.ScreenExtentsWidth + 4f, Helpers.ScreenExtentsHeight + 4f);
      mDarknessOverlay.transform.SetLocalPositionXY(-2f, -2f);
      mDarknessOverlay.gameObject.SetActive(true);
    }

    private void InitCompanyLogo() {
      Texture logo = null;
      // Qualities 1 and 2 load the 2x logo at 2 pixels per meter, and higher qualities load the 4x
      // logo at 4.
      if (Constants.TEXTURE_QUALITY == 1 || Constants.TEXTURE_QUALITY == 2) {
        splashSprite.spriteCollectionSize.pixelsPerMeter = 2f;
        logo = Resources.Load("company_logo_2x") as Texture;
      }
      else {
        splashSprite.spriteCollectionSize.pixelsPerMeter = 4f;
        logo = Resources.Load("company_logo_4x") as Texture;
      }
      splashSprite.texture = logo;
      splashSprite.ForceBuild();
      splashSprite.transform.SetPositionXY(Helpers.ScreenCenterX, Helpers.ScreenCenterY);
    }

    private void InitPublisherLogo() {
      // The old texture is unloaded only after the sprite has switched to the new one.
      // pixelsPerMeter is left as InitCompanyLogo set it.
      Texture oldLogo = splashSprite.texture;
      Texture logo = null;
      if (Constants.TEXTURE_QUALITY == 1 || Constants.TEXTURE_QUALITY == 2) {
        logo = Resources.Load("publisher_logo_2x") as Texture;
      }
      else {
        logo = Resources.Load("publisher_logo_4x") as Texture;
      }
      splashSprite.texture = logo;
      splashSprite.ForceBuild();
      splashSprite.transform.SetPositionXY(Helpers.ScreenCenterX, Helpers.ScreenCenterY);
      Resources.UnloadAsset(oldLogo);
    }

    private void InitPersistentObjects() {
      Session.Log("Creating ErrorHandler");
      Singleton<ErrorHandler>.EnsureExists(mPersistentParent);
      Session.Log("Creating AdMediationManager");
      Singleton<AdMediationManagerBase>.EnsureExists(mPersistentParent);
      Helpers.CreateInstance<tk2dUIManager>("tk2dUiManagerCustom");
      Session.Log("Creating SpriteCollectionManager");
      Singleton<SpriteCollectionManager>.EnsureExists(mPersistentParent);
      Session.Log("Creating DefDataManager");
      Singleton<DefDataManager>.EnsureExists(mPersistentParent);
      // PlayerDataManager must be created here, under the persistent parent. If it already exists,
      // the method logs an error and skips the rest of setup, including the UI managers, scene
      // manager and IAP.
      if (Singleton<PlayerDataManager>.exists) {
        Debug.LogError("SceneStartup - attempted to init PlayerDataManager, but it already exists -> this is likely due to someone accessing it somewhere before this point, which should not be happening!");
        return;
      }
      Session.Log("Creating PlayerDataManager");
      Singleton<PlayerDataManager>.EnsureExists(mPersistentParent);
      Session.Log("Creating all UI managers");
      Singleton<ModalDialogManager>.EnsureExists(mPersistentParent);
      Singleton<PopupManager>.EnsureExists(mPersistentParent);
      Singleton<CalloutManager>.EnsureExists(mPersistentParent);
      Singleton<NotificationManager>.EnsureExists(mPersistentParent);
      Singleton<TutorialManager>.EnsureExists(mPersistentParent);
      // LOG_ANALYTICS reads allowAnalytics, so PlayerDataManager has to exist by this point.
      if (Constants.ALLOW_ANALYTICS)
      {
          Session.Log("Creating AnalyticsManager");
          Singleton<AnalyticsManager>.EnsureExists(mPersistentParent);
          Constants.LOG_ANALYTICS = Singleton<PlayerDataManager>.Instance.allowAnalytics;
      }
      else
      {
          Constants.LOG_ANALYTICS = false;
      }
      Session.Log("Creating SceneManagerFentatra");
      Singleton<SceneManagerFentatra>.EnsureExists(mPersistentParent);
      Session.Log("Creating GameCenterManagerBase");
      Singleton<GameCenterManagerBase>.EnsureExists(mPersistentParent);
      Session.Log("Creating IapManager");
      Singleton<IapManager>.EnsureExists(mPersistentParent);
      Session.Log("Loading UiSpriteCollection");
      // This load relies on SpriteCollectionManager, which was created earlier in this method.
      Singleton<SpriteCollectionManager>.Instance.LoadSpriteCollection(SpriteCollectionType.Ui, "UiSpriteCollection", "white", "GameHud", "2dUi");
      Session.Log("Creating DiggerDetailsSpineManager");
      Singleton<DiggerDetailsSpineManager>.EnsurePrefab("DiggerDetailsSpineManager", mPersistentParent);
      Session.Log("Done initializing persistent objects");
    }
}
