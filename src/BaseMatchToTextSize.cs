using TMPro;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Clase Base de ajustar un rectangle a la medida de un texto
    /// </summary>
    public class BaseMatchToTextSize : MonoBehaviour
    {
        //Referencias
        [SerializeField] protected TextMeshProUGUI text;
        /// <summary>
        /// Only the sizeDelta of this rect is written; the text itself is never resized.
        /// </summary>
        [SerializeField] protected RectTransform back;

        //Control del resize
        [SerializeField] protected bool resizeX = false;
        [SerializeField] protected bool resizeY = true;

        //Variable para checar si el texto a cambiado
        protected string content = "";

        /// <summary>
        /// Match al texto al activar el objeto
        /// </summary>
        protected virtual void OnEnable()
        {
            // Runs on enable so the box fits before the first LateUpdate.
            MatchToText();
        }

        /// <summary>
        /// Match al texto despues de actualizar
        /// </summary>
        protected virtual void LateUpdate()
        {
            // LateUpdate runs after the Update of other scripts, so text changed in that frame is
            // measured in the same frame.
            MatchToText();
        }

        /// <summary>
        /// Ajusta el Resize
        /// </summary>
        protected virtual void MatchToText()
        {
            // Resizes only when the text has changed, so resizing by hand keeps working until the
            // next text change.
            if (text != null && back != null && text.text != content)
            {
                if (resizeX)
                {
                    back.sizeDelta = new Vector2(text.preferredWidth, back.sizeDelta.y);
                }
                if (resizeY)
                {
                    back.sizeDelta = new Vector2(back.sizeDelta.x, text.preferredHeight);
                }

                content = text.text;
            }
        }
    }
}
