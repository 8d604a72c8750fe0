using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    /// <summary>
    /// Selecciona un Sprite al azar de una <see cref="List{T}"/> de opciones
    /// </summary>
    /// <remarks>
    /// - Añadir el Script al objeto que se quiera recibir el comando
    /// - Se puede especificar un <see cref="SpriteRenderer"/> o dejar que busque uno de mandera automática
    /// </remarks>
    public class BaseRandomSprite : MonoBehaviour
    {
        /// <summary>
        /// SpriteRenderer que va a recibir el Sprite
        /// </summary>
        [SerializeField] protected SpriteRenderer spriteRenderer;

        /// <summary>
        /// Lista de Sprites que se van a elegir al azar
        /// </summary>
        [SerializeField] protected List<Sprite> sprites;

        /// <summary>
        /// Selecciona un sprite al azar
        /// </summary>
        public virtual void RandomSprite()
        {
            // The renderer set in the inspector comes first; otherwise one is looked up on this
            // object on every call.
            SpriteRenderer spriteRend = spriteRenderer != null ? spriteRenderer : gameObject.GetComponent<SpriteRenderer>();

            if (spriteRend != null)
            {
                // A missing renderer makes the call do nothing; the sprites list is not checked
                // for null or empty here.
                spriteRend.sprite = sprites.GetRandomElement();
            }
        }
    }
}
