/*
 * Applies the nth sprite and colour from shared value assets to this object's Image, or to its
 * SpriteRenderer when no Image exists. A null value asset, or a lookup that yields nothing, leaves
 * the current sprite or colour unchanged, so the assets can cover only some styles.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class BaseUIFormatter_Image : MonoBehaviour
    {
        #region Variables

        [SerializeField] protected BaseUIValue_Sprite sprite;
        [SerializeField] protected BaseUIValue_Color color;

        #endregion

        #region Methods

        public virtual void Apply(int n)
        {
            if (this.gameObject.TryGetComponent(out Image image))
            {
                if (sprite != null && sprite.Get(n) != null)
                {
                    image.sprite = sprite.Get(n);
                }

                if (color != null)
                {
                    // Indexes past the list end reuse its last entry, so n = 7 with three colours
                    // applies the third.
                    if (color.Get(n).HasValue)
                    {
                        image.color = color.Get(n).Value;
                    }
                }
            }
            else if (this.gameObject.TryGetComponent(out SpriteRenderer spriteRenderer))
            {
                if (sprite != null && sprite.Get(n) != null)
                {
                    spriteRenderer.sprite = sprite.Get(n);
                }

                if (color != null)
                {
                    if (color.Get(n).HasValue)
                    {
                        spriteRenderer.color = color.Get(n).Value;
                    }
                }
            }
        }

        #endregion
    }
}
