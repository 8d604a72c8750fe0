using UnityEngine;

namespace Game
{
    /// <summary>
    /// Cambia el orden de render del objeto
    /// </summary>
    /// <remarks>
    /// Añadir el orden de render a la propiedad
    /// </remarks>
    [System.Serializable]
    public class BaseRendererOrder
    {
        //Orden de render
        public int order;
        //Elemento a cambiar
        public Renderer renderer;
    }
}
