using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh data folder, and runs frames for the tests.
/// </summary>
public static class Game
{
    public static string dataPath;

    public static void Boot(int width = 1080, int height = 1920, string path = null, bool acceptPrivacy = true, int frames = 6 * 60)
    {
        // Tweens live in the tween library, not in the scene, so a finished test's splash sequence
        // is killed before the next start.
        DG.Tweening.DOTween.KillAll();
        dataPath = path ?? Path.Combine(Path.GetTempPath(), "digtests", Guid.NewGuid().ToString("N"));
        Program.Start(width, height, dataPath);
        SceneManager.LoadScene("SceneStartup");
        Frames(frames);
        PopupPrivacyConfirmation privacy = UnityEngine.Object.FindObjectOfType<PopupPrivacyConfirmation>();
        if (acceptPrivacy && privacy != null)
        {
            privacy.acceptButton.SimulateClick();
            privacy.yesButton.SimulateClick();
            Frames(1);
        }
    }

    /// <summary>
    /// Starts again on the same data folder, as a second run of the app.
    /// </summary>
    public static void Restart(bool acceptPrivacy = true)
    {
        Host.Quit();
        Boot(1080, 1920, dataPath, acceptPrivacy);
    }

    public static void Frames(int count, float deltaTime = 1f / 60f)
    {
        Host.RunFrames(count, deltaTime);
        // A behaviour's exception is logged by the engine and would otherwise go unseen.
        Assert.Empty(Host.errors);
    }

    public static void Tap(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Host.QueueMouseDown(0);
            Frames(1);
        }
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static PlayerDataManager data { get { return Singleton<PlayerDataManager>.Instance; } }
    public static ClickGame game { get { return Singleton<ClickGame>.Instance; } }
}
