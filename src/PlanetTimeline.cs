using System.Collections.Generic;

/// <summary>
/// Wraps a planet def: how deep it goes and which tile art each layer uses.
/// </summary>
public class PlanetTimeline
{
    private DefPlanet mPlanetDef;

    public PlanetTimeline(DefPlanet planetDef)
    {
        mPlanetDef = planetDef;
    }

    public DefPlanet planetDef { get { return mPlanetDef; } }

    public int numDiggableLayers { get { return mPlanetDef.numDiggableLayers; } }

    public int metersPerBlockRow { get { return mPlanetDef.metersPerBlockRow; } }

    /// <summary>
    /// The tile names split the diggable layers into equal bands from the top, e.g. 4 names over
    /// 100 layers change every 25 layers. Layers past the bottom keep the last name.
    /// </summary>
    public string GetTileSpriteNameForLayer(int layerId)
    {
        List<string> names = mPlanetDef.layerTileSpriteNames;
        int index = layerId * names.Count / numDiggableLayers;
        if (index >= names.Count)
        {
            index = names.Count - 1;
        }
        return names[index];
    }
}
