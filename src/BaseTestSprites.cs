/*
 * Cycles a SpriteRenderer through a list of sprites, showing the next one each time the
 * accumulated frame time reaches delay and wrapping back to the first after the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    public class BaseTestSprites : MonoBehaviour
    {
        [SerializeField] protected SpriteRenderer spriteRenderer;
        [SerializeField] protected List<Sprite> sprites;
        [SerializeField] protected float delay;
        protected int currentSprite;
        protected float currentTime;
        
        protected virtual void Start() 
        { 
            currentTime = 0f;
            currentSprite = 0;
        }
        protected virtual void Update()
        {
            currentTime += Time.deltaTime;
            if (currentTime>=delay)
            {
                currentTime = 0;
                currentSprite++;
                // Wraps to index 0. The first switch already shows index 1, so with three sprites
                // the order is 1, 2, 0, 1.
                if (currentSprite>=sprites.Count){ currentSprite = 0; }
                spriteRenderer.sprite = sprites[currentSprite];
            }
        }
        
    }
    
}
