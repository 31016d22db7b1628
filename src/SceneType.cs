/// <summary>
/// The scenes of the app. Each member name is the scene's name, as SceneStartup loads
/// sceneToLoad.ToString().
/// </summary>
public enum SceneType
{
    SceneStartup,
    ClickGame,
    IsoTilesTest,
    IsoTilesFullTestWithBg
}
