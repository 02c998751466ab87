// Stand-in for the Android plugin's singleton base: the plugin is not rebuilt (see README.md).
using System;
using System.Collections;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static bool IsDestroyed { get; private set; }

    /// <summary>Made on first use, on an object of its own.</summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
                IsDestroyed = false;
            }
            return instance;
        }
    }

    protected virtual void OnDestroy() { IsDestroyed = true; }

    /// <summary>Answers on a later frame, as the services do.</summary>
    protected void Later(Action answer) { StartCoroutine(AfterAFrame(answer)); }

    IEnumerator AfterAFrame(Action answer)
    {
        yield return null;
        answer();
    }
}
