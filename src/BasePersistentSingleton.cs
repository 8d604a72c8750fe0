using UnityEngine;

namespace Game
{
    /// <summary>
    /// Clase Singleton generica persistente entre escenas
    /// </summary>
    /// <typeparam name="T">Tipo del Singleton</typeparam>
    /// <remarks>
    /// - Si no existe una instancia en la escena se crea automáticamente
    /// </remarks>
    public abstract class BasePersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        //Flag de inicialización
        protected bool initialized = false;

        /// <summary>
        /// Instancia Unica Local
        /// </summary>
        protected static T _instance;

        /// <summary>
        /// Determina si ya hay una instancia del singleton ya creada
        /// </summary>
        /// <returns>Verdadero si la instancia existe</returns>
        public static bool HasInstace()
        {
            return _instance != null;
        }

        /// <summary>
        /// Instancia Unica Global
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // An object already in the scene is preferred; a new one is created only when
                    // none is found.
                    _instance = GameObject.FindFirstObjectByType<T>();

                    if (_instance == null)
                    {
                        Debug.Log("Creating Persistent Singleton: " + typeof(T).Name);
                        GameObject g = new GameObject(typeof(T).Name);
                        _instance = g.AddComponent<T>();
                        // Objects created here are kept between scene loads; AddComponent also
                        // runs Awake, which calls Init.
                        DontDestroyOnLoad(g);

                        if (_instance == null)
                        {
                            Debug.LogError("Persistente Singleton Not Available: " + typeof(T).Name);
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Inicializa el objeto del singleton y lo vuelve persistente
        /// </summary>
        protected virtual void Awake()
        {
            // The first instance is kept across scenes and initialized; duplicates loaded with a
            // later scene destroy themselves.
            if (_instance == null)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
                Init();
            }
            else if (_instance != this)
            {
                Debug.LogError("Two Persistent Singletons Present : " + typeof(T).Name);
                Destroy(gameObject);
            }
            else if (_instance == this)
            {
                Init();
            }
        }

        /// <summary>
        /// Al destruirse el singleton se usa la función para setear la instancia a nulo
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Inicialización del singleton, solo se ejecuta una vez
        /// </summary>
        public virtual void Init()
        {
            // The flag makes Init run its work once even though Awake may reach it along two
            // paths.
            if (!initialized)
            {
                initialized = true;
            }
        }
    }
}
