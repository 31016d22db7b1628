using System;

/// <summary>
/// Health and money of the layer being dug, from the planet def's curves: layer n has
/// baseLayerHealth * layerHealthMultiplier^n health and pays baseLayerMoney * layerMoneyMultiplier^n.
/// </summary>
public class DirtLayerLogic
{
    private DefPlanet mPlanetDef;
    private double mHealth;
    private double mMaxHealth;
    private double mMoney;

    public DirtLayerLogic(DefPlanet planetDef, int layerId)
    {
        mPlanetDef = planetDef;
        SetLayer(layerId);
    }

    /// <summary>
    /// Starts the given layer at full health.
    /// </summary>
    public void SetLayer(int layerId)
    {
        mMaxHealth = mPlanetDef.baseLayerHealth * Math.Pow(mPlanetDef.layerHealthMultiplier, layerId);
        mHealth = mMaxHealth;
        mMoney = mPlanetDef.baseLayerMoney * Math.Pow(mPlanetDef.layerMoneyMultiplier, layerId);
    }

    /// <summary>
    /// Health never goes below zero; returns true when this damage destroyed the layer.
    /// </summary>
    public bool DealDamage(double damage)
    {
        if (mHealth <= 0d)
        {
            return false;
        }
        mHealth -= damage;
        if (mHealth <= 0d)
        {
            mHealth = 0d;
            return true;
        }
        return false;
    }

    public double health { get { return mHealth; } }
    public double maxHealth { get { return mMaxHealth; } }

    /// <summary>
    /// The money the layer pays before any multiplier.
    /// </summary>
    public double moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers { get { return mMoney; } }
}
