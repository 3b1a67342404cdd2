// Stand-in for SS-System's screen base class. OnEnableFS runs at the first Start and at each later
// OnEnable; SceneManager hands a screen its data through OnSet.
using UnityEngine;

public class SSController : MonoBehaviour
{
    bool started;

    void Start()
    {
        started = true;
        OnEnableFS();
    }

    public virtual void OnEnable()
    {
        if (started) OnEnableFS();
    }

    public virtual void OnDisable() { }

    public virtual void OnSet(object data) { }

    public virtual void OnEnableFS() { }

    public virtual void OnKeyBack() { }
}
