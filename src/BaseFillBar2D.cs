/*
 * Shows a 0–1 percentage by stretching this object's x scale, while moving, showing and destroying
 * the parent object that holds the bar. Setting Percent clamps the value and rescales at once.
 * Each frame, Update moves the parent to a followed object plus an offset. Awake assumes the
 * object has a transform parent, and most calls rely on the parent and renderers it caches.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class BaseFillBar2D: MonoBehaviour
    {
        protected GameObject follow;
        protected Vector3 followOffset;

        protected GameObject parent;
        protected SpriteRenderer spriteRenderer;
        protected Image image;

        /// <summary>
        /// Starts at full, so reading Percent before any set gives 1.
        /// </summary>
        protected float _percent = 1;
        public float Percent
        { 
             get{ 
                return this._percent;
            } 
            set{ 
                this._percent = value;
                UpdatePercent();
            } 
        }


        protected virtual void Awake()
        {
          this.parent = this.gameObject.transform.parent.gameObject;
          this.spriteRenderer = GetComponentInChildren<SpriteRenderer>();
          this.image = GetComponentInChildren<Image>();
        }

        protected virtual void UpdatePercent()
        {
            // Clamping keeps the x scale between empty and full; for example 1.4 becomes 1 and
            // -0.2 becomes 0.
            this._percent = Mathf.Clamp(this._percent, 0, 1);
            this.transform.localScale = new Vector3(this._percent, 1, 1);
        }

        protected virtual void UpdatePosition()
        {
            if (this.follow != null)
            {
                // Moves the parent, not this object, so the whole bar group follows. A target at
                // (2,3,0) with offset (0,1) puts it at (2,4,0).
                this.parent.transform.position = this.follow.transform.position + this.followOffset;
            }
        }

        public virtual GameObject GetParent()
        {
            return this.parent;
        }
        public virtual void SetParent(GameObject g)
        {
            this.parent.transform.SetParent(g.transform);
        }
        public virtual void FollowObject(GameObject g, Vector2 offset )
        {
            this.follow = g;
            // The Vector2 offset is stored with z set to 0.
            this.followOffset = offset;
        }

        protected virtual void Update()
        {
            UpdatePosition();
        }
        public virtual void Show(bool s)
        {
            this.parent.SetActive(s);
            if (s)
            {
                // Moves the bar into place at once instead of waiting for the next Update.
                UpdatePosition();
            }
        }
        public virtual void Delete()
        {
            // Destroying the parent removes this bar and everything else under it.
            GameObject.Destroy(this.parent);
        }

        public virtual void SetBarColor(Color c)
        {
            // Either component may be absent; each one that exists gets the same tint.
            if (this.spriteRenderer != null) this.spriteRenderer.color = c;
            if (this.image != null) this.image.color = c;
        }

    }

}
