using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world; an error logged by the engine (an exception in a script,
/// a missing Invoke method) fails the test unless the test clears EngineHost.Errors itself.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.Quiet = true;
    }

    public virtual void Dispose()
    {
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>A scene object, under a parent when given, with the components named.</summary>
    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    protected static Text Label(string name, GameObject parent = null, string text = "") 
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    protected static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    protected static Sprite Art(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    protected static AnimationClip Anim(float length) => new AnimationClip { length = length };

    /// <summary>A legacy Animation with the named clips, each of the given length.</summary>
    protected static Animation Clips(GameObject go, float length, params string[] names)
    {
        var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (string n in names) a.AddClip(Anim(length), n);
        return a;
    }

    protected static SoundEffectsHelper Sounds()
    {
        var s = Obj("SoundEffects").AddComponent<SoundEffectsHelper>();
        s.audioSource = s.gameObject.AddComponent<AudioSource>();
        return s;
    }
}
