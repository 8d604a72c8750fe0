using TMPro;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Clase Base de los Posteos de imprimir texto con formato tiempo
    /// </summary>
    /// <remarks>
    /// - Utilizar la variable <see cref="BaseTimeLabelUI.time"/> para actualizar el tiempo del label
    /// </remarks>
    public class BaseTimeLabelUI : MonoBehaviour
    {
        //Tiempo que se debe mostrar
        public float time = 0;

        //Show Flags
        public bool showZeroDays = true;
        public bool showZeroHours = false;
        public bool showZeroMinutes = false;
        public bool showMilliSeconds = false;

        //Referencia
        protected TextMeshProUGUI text;

        /// <summary>
        /// Obtener Referencia
        /// </summary>
        protected virtual void Awake()
        {
            // The text component must be on the same object; without one Update throws on every
            // frame.
            text = GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Actualiza el formato
        /// </summary>
        protected virtual void Update()
        {
            // The string is rebuilt every frame from time, so other code only needs to change the
            // time field.
            text.text = BaseUtility.SecondsToTimeString(time, showZeroDays, showZeroHours, showZeroMinutes, showMilliSeconds);
        }
    }
}
