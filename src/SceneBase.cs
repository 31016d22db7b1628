using UnityEngine;

/// <summary>
/// Base of the scene scripts. Subclasses call base.Start() once their own start-up is done.
/// </summary>
public class SceneBase : MonoBehaviour
{
    protected virtual void Start()
    {
        Session.Log("{0} started", GetType().Name);
    }
}
