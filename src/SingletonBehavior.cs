using UnityEngine;

public class SingletonBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get { return SingletonBehavior<T>._instance; }
    }

    protected virtual void Awake()
    {
        // The first instance wins; later copies destroy their whole GameObject, not only this
        // component.
        if (SingletonBehavior<T>._instance != null)
        {
            Object.Destroy(this.gameObject);
            return;
        }

        SingletonBehavior<T>._instance = GetComponent<T>();
    }
}
