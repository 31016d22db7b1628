/*
 * Names the Spine animations the earthworm plays: appear, idle and disappear, which its complete
 * callback switches on.
 */
using System.Collections.Generic;

using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

public class EarthwormAnimationType
{
	public const string Appear = "appear";
  public const string Disappear = "disappear";
  public const string Idle = "idle";
}
