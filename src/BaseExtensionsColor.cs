/*
 * Extension methods on GameObject that read or change the tint of the first SpriteRenderer,
 * MeshRenderer material or UI Image found by GetComponentInChildren, which checks the object
 * itself before its children. Each setter does nothing when no matching component exists, and each
 * getter returns new Color(), which is transparent black (0,0,0,0). The RGB setters keep the
 * current alpha and the alpha setters keep the current RGB; with add true they add to the current
 * value instead of replacing it. The UI group tries a SpriteRenderer first and only falls back to
 * an Image when none is found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public static class BaseExtensionsColor
    {
        #region Sprite Colors #region
        /// <summary>
        /// Returns the first sprite's tint, or transparent black when there is no SpriteRenderer,
        /// so a caller cannot tell a missing sprite from a sprite tinted (0,0,0,0).
        /// </summary>
        public static Color GetSpriteColor(this GameObject g)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if(sprite != null)
            {
                return sprite.color;
            }
            return new Color();
        }
        public static void SetSpriteColor(this GameObject g, Color color)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = color;
            }
        }
        /// <summary>
        /// The parameter names r, g, b are channels here, so the GameObject is named o. With add
        /// true and a current colour of (0.5, 0.5, 0.5), passing r = 0.25 gives r = 0.75; the sum
        /// is passed to the Color constructor without clamping.
        /// </summary>
        public static void SetSpriteColorRGB(this GameObject o, float r, float g, float b, bool add = false)
        {
            SpriteRenderer sprite = o.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = add ? new Color(sprite.color.r + r, sprite.color.g + g, sprite.color.b + b, sprite.color.a) : new Color(r, g, b, sprite.color.a);
            }
        }
        /// <summary>
        /// The alpha setter that BasePlayer2D uses for its invulnerability blink. Replacing a = 0.5
        /// halves nothing; it sets alpha to exactly 0.5 whatever it was.
        /// </summary>
        public static void SetSpriteColorAlpha(this GameObject g, float a, bool add = false)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = add ? new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + a) : new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
            }
        }
        #endregion
        #region Mesh Colors #region
        /// <summary>
        /// Reads and writes go through mesh.material.color rather than a vertex colour, so the tint
        /// only shows if the material's shader uses its main colour.
        /// </summary>
        public static Color GetMeshColor(this GameObject g)
        {
            MeshRenderer mesh = g.GetComponentInChildren<MeshRenderer>();

            if(mesh != null)
            {
                return mesh.material.color;
            }
            return new Color();
        }
        public static void SetMeshColor(this GameObject g, Color color)
        {
            MeshRenderer mesh = g.GetComponentInChildren<MeshRenderer>();
            if (mesh != null)
            {
                mesh.material.color = color;
            }
        }
        public static void SetMeshColorRGB(this GameObject o, float r, float g, float b, bool add = false)
        {
            MeshRenderer mesh = o.GetComponentInChildren<MeshRenderer>();
            if (mesh != null)
            {
                // Every channel of the new colour is read from mesh.material, so the material's
                // current alpha is preserved in both the add and the replace case.
                mesh.material.color = add ? new Color(mesh.material.color.r + r, mesh.material.color.g + g, mesh.material.color.b + b, mesh.material.color.a) : new Color(r, g, b, mesh.material.color.a);
            }
        }
        public static void SetMeshColorAlpha(this GameObject g, float a, bool add = false)
        {
            MeshRenderer mesh = g.GetComponentInChildren<MeshRenderer>();
            if (mesh != null)
            {
                mesh.material.color = add ? new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, mesh.material.color.a + a) : new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, a);
            }
        }
        #endregion
        #region UI Colors #region
        /// <summary>
        /// A SpriteRenderer anywhere in the hierarchy wins over an Image, even if the Image is on
        /// the object itself and the sprite is on a child.
        /// </summary>
        public static Color GetUIColor(this GameObject g)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if(sprite != null)
            {
                return sprite.color;
            }
            Image image = g.GetComponentInChildren<Image>();
            if(image != null)
            {
                return image.color;
            }
            return new Color();
        }
        public static void SetUIColor(this GameObject g, Color color)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = color;
                // The return stops an Image in the same hierarchy from also being tinted, so only
                // one component changes per call.
                return;
            }
            Image image = g.GetComponentInChildren<Image>();
            if (image != null)
            {
                image.color = color;
            }
        }
        /// <summary>
        /// Unlike the other RGB and alpha setters, add has no default here and must always be
        /// passed.
        /// </summary>
        public static void SetUIColorRGB(this GameObject o, float r, float g, float b, bool add)
        {
            SpriteRenderer sprite = o.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = add ? new Color(sprite.color.r + r, sprite.color.g + g, sprite.color.b + b, sprite.color.a) : new Color(r, g, b, sprite.color.a);
                return;
            }
            Image image = o.GetComponentInChildren<Image>();
            if (image != null)
            {
                image.color = add ? new Color(image.color.r + r, image.color.g + g, image.color.b + b, image.color.a) : new Color(r, g, b, image.color.a);
            }
        }
        /// <summary>
        /// Same precedence as SetUIColor: the Image alpha is touched only when no SpriteRenderer is
        /// found.
        /// </summary>
        public static void SetColorUIAlpha(this GameObject g, float a, bool add = false)
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = add ? new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + a) : new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
                return;
            }
            Image image = g.GetComponentInChildren<Image>();
            if (image != null)
            {
                image.color = add ? new Color(image.color.r, image.color.g, image.color.b, image.color.a + a) : new Color(image.color.r, image.color.g, image.color.b, a);
            }
        }
        #endregion
    }
}
