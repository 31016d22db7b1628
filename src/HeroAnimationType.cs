/*
 * Holds the Spine animation names for the hero: dig, idle and sleep, which Hero registers and
 * plays.
 */
using UnityEngine;
using System.Collections.Generic;

using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

public class HeroAnimationType
{
	public const string Dig = "dig";
  public const string Idle = "idle";
  public const string Sleep = "sleep";
}
