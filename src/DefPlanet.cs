using System;
using System.Collections.Generic;

/// <summary>
/// A planet to dig through: its layers, their tile sprites and the health and money curves.
/// </summary>
[Serializable]
public class DefPlanet
{
	public int defId;
	public string planetName;
	public int numDiggableLayers;
	public int metersPerBlockRow;
	public List<string> layerTileSpriteNames;
	public double baseLayerHealth;
	public double layerHealthMultiplier;
	public double baseLayerMoney;
	public double layerMoneyMultiplier;
	public double fossilsPerLayer;

	[NonSerialized]
	public DataPlanet planetData;
}
