using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Instance is the one live instance, made on a new GameObject when there is none. Awake records the
    /// instance and calls Init, so a subclass that overrides Awake must call base.Awake.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_instance;
            }
        }

        protected virtual void Awake()
        {
            s_instance = (T)this;
            Init();
        }

        protected abstract void Init();
    }
}
