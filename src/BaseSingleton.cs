using UnityEngine;

namespace Game
{
    /// <summary>
    /// Clase Singleton generica
    /// </summary>
    /// <typeparam name="T">Tipo del Singleton</typeparam>
    public abstract class BaseSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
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
                    // Found on first access when no Awake has set it yet; stays null and logs an
                    // error if no such object is in the scene.
                    _instance = GameObject.FindFirstObjectByType<T>();

                    if (_instance == null)
                    {
                        Debug.LogError("Singleton Not Available: " + typeof(T).Name);
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Inicializa el objeto del singleton
        /// </summary>
        /// <remarks>
        /// Sobreescribir el <see cref="base.Awake()"/>, para añadir funciones o variables de inicio
        /// </remarks>
        protected virtual void Awake()
        {
            // The first instance to wake keeps the slot; later ones destroy their whole
            // GameObject.
            if (_instance == null)
            {
                _instance = this as T;
            } 
            else if (_instance != this)
            {
                Debug.LogError("Two Singletons Present : " + typeof(T).Name);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Al destruirse el singleton se usa la función para setear la instancia a nulo
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the slot, so a destroyed duplicate does not
            // erase the live one.
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
