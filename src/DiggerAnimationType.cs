/*
 * Holds the Spine animation name the digger uses for its idle state.
 */
using UnityEngine;
using System.Collections.Generic;

using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

public class DiggerAnimationType
{
  public const string Idle = "idle";
}
