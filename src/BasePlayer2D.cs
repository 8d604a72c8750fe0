/*
 * A 2D player controller built as a small life-cycle state machine that subclasses extend through
 * the empty ManageInput and UpdateVelocity hooks. Awake hides the sprite and freezes physics, so
 * the player waits not playing and dead until ListenToWakeInput sees Space and StartPlaying calls
 * Revive. While playing, Update counts down the death delay and revives while lives remain, or
 * counts down invulnerability and forwards input; FixedUpdate refreshes four side-contact flags
 * before calling UpdateVelocity. TakeDamage and Die move the player back to the dead state, and
 * EnableController switches colliders and the rigidbody between live and frozen.
 */
using UnityEngine;

namespace Game
{
    public class BasePlayer2D : MonoBehaviour
    {
        public int playerNum;

        /// <summary>
        /// Starts at 1000 and drops by one per Die; once it reaches 0, neither Update nor Revive
        /// will bring the player back.
        /// </summary>
        [HideInInspector] public int lives = 1000;
        [HideInInspector] public bool playing = false;
        /// <summary>
        /// True from the start so the player is treated as dead and hidden until the first Revive.
        /// </summary>
        [HideInInspector] public bool dead = true;

        /// <summary>
        /// Spawn point, captured in Awake from the scene position and reused by every Revive.
        /// </summary>
        [HideInInspector] public Vector2 startPos = Vector2.zero;

        [HideInInspector] public bool invulnerable = false;

        [HideInInspector] public float health = 100.0f;
        [HideInInspector] public float maxHealth = 100.0f;
        [HideInInspector] public float energy = 100.0f;
        [HideInInspector] public float maxEnergy = 100.0f;

        [HideInInspector] public int score;

        /// <summary>
        /// Seconds between a death and the automatic revive; at 60 frames per second the countdown
        /// in Update takes about 60 frames.
        /// </summary>
        protected float deadCooldown = 1.0f;
        protected float currentDeadCooldown;

        /// <summary>
        /// Never assigned in this class, so it stays 0 unless a subclass sets it; with 0, Revive's
        /// invulnerability is cleared on the first following Update.
        /// </summary>
        protected float invulnerableCooldown;
        protected float currentInvulnerableCooldown;

        protected SpriteRenderer spriteRenderer;

        protected CircleCollider2D circleCollider;
        protected BoxCollider2D boxCollider;
        protected CapsuleCollider2D capsuleCollider;
        protected Rigidbody2D rigidBody;

        /// <summary>
        /// Thickness of each side probe; the offset is half of it, so a probe's inner edge sits
        /// exactly on the collider bounds.
        /// </summary>
        protected float collideBoxSize = 0.02f;
        protected float collideBoxOffset = 0.01f;
        /// <summary>
        /// Layer mask bit 0, which is Unity's Default layer, so only colliders on that layer count
        /// as contacts.
        /// </summary>
        protected int collideLayerMask = 1;
        protected bool collidingUp;
        protected bool collidingDown;
        protected bool collidingRight;
        protected bool collidingLeft;

        protected BaseInputListener inputListener;

        protected virtual void Awake()
        {
            // Reuses an existing BaseInputListener or adds one, so Update can call it without a
            // null check.
            if (!TryGetComponent<BaseInputListener>(out inputListener))
            {
                inputListener = gameObject.AddComponent<BaseInputListener>();
            }
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();

            startPos = new Vector2(transform.position.x, transform.position.y);

            // Hidden and frozen until StartPlaying or Revive, matching the initial dead = true and
            // playing = false.
            spriteRenderer.enabled = false;

            rigidBody = gameObject.GetComponent<Rigidbody2D>();
            circleCollider = gameObject.GetComponent<CircleCollider2D>();
            boxCollider = gameObject.GetComponent<BoxCollider2D>();
            capsuleCollider = gameObject.GetComponent<CapsuleCollider2D>();

            EnableController(false);
        }

        protected virtual void Update()
        {
            if (playing)
            {
                if (dead)
                {
                    // Revive is only attempted once the countdown is at or below zero, and is
                    // retried every frame while lives remain; with no lives left the player stays
                    // dead.
                    if (currentDeadCooldown <= 0)
                    {
                        if (lives > 0)
                        {
                            Revive();
                        }
                    }
                    else
                    {
                        currentDeadCooldown -= Time.deltaTime;
                    }
                }
                else
                {
                    // Invulnerability ends on the frame after the countdown runs out, restoring
                    // full alpha; until then the sprite is held at half alpha.
                    if (invulnerable && currentInvulnerableCooldown <= 0)
                    {
                        invulnerable = false;
                        gameObject.SetSpriteColorAlpha(1.0f);
                    }
                    else if (invulnerable)
                    {
                        currentInvulnerableCooldown -= Time.deltaTime;
                        gameObject.SetSpriteColorAlpha(0.5f);
                    }

                    // Subclass input handling runs only while alive and while the listener reports
                    // input.
                    if (inputListener.IsListenerReceivingInput())
                    {
                        ManageInput();
                    }
                }
            }
            else
            {
                if (inputListener.IsListenerReceivingInput())
                {
                    // While not playing, the only input checked is the wake input that starts the
                    // game.
                    ListenToWakeInput();
                }
            }
        }

        protected virtual void FixedUpdate()
        {
            // Collision flags are refreshed before UpdateVelocity so the velocity step sees this
            // physics frame's contacts.
            if (playing && !dead)
            {
                UpdateCollisions();
                UpdateVelocity();
            }
        }

        /// <summary>
        /// Only the first call has an effect; later calls while playing are ignored.
        /// </summary>
        public virtual void StartPlaying()
        {
            if (!playing)
            {
                playing = true;
                Revive();
            }
        }

        public virtual void Revive()
        {
            // Resets health, energy and the invulnerability countdown to full, re-enables physics,
            // shows the sprite and passes startPos to SetPosXY.
            if (lives > 0)
            {
                EnableController(true);
                dead = false;
                invulnerable = true;
                energy = maxEnergy;
                health = maxHealth;

                currentInvulnerableCooldown = invulnerableCooldown;

                spriteRenderer.enabled = true;

                transform.SetPosXY(startPos.x, startPos.y);
            }
        }

        /// <summary>
        /// Health is clamped to 0 before Die, so a hit of 150 on 100 health leaves health at 0, not
        /// -50.
        /// </summary>
        public virtual void TakeDamage(float damage)
        {
            health -= damage;

            if (health <= 0)
            {
                health = 0;
                Die();
            }
        }

        public virtual void Die()
        {
            // Only acts for a playing, living, non-invulnerable player, so repeated calls or calls
            // during invulnerability change nothing.
            if (playing && !dead && !invulnerable)
            {
                EnableController(false);
                dead = true;
                health = 0;
                energy = 0;
                lives--;
                invulnerable = false;

                spriteRenderer.enabled = false;

                // Arms the countdown that Update decrements before the next Revive.
                currentDeadCooldown = deadCooldown;
            }
        }

        /// <summary>
        /// Each component is checked for null so a player may have any mix of the three collider
        /// types and an optional Rigidbody2D. Kinematic bodies are not moved by gravity or forces,
        /// which keeps the hidden dead player in place.
        /// </summary>
        protected virtual void EnableController(bool enable)
        {
            if (enable)
            {
                if (circleCollider != null) { circleCollider.enabled = true; }
                if (boxCollider != null) { boxCollider.enabled = true; }
                if (capsuleCollider != null) { capsuleCollider.enabled = true; }
                if (rigidBody != null) { rigidBody.bodyType = RigidbodyType2D.Dynamic; }
            }
            else
            {
                if (circleCollider != null) { circleCollider.enabled = false; }
                if (boxCollider != null) { boxCollider.enabled = false; }
                if (capsuleCollider != null) { capsuleCollider.enabled = false; }
                if (rigidBody != null) { rigidBody.bodyType = RigidbodyType2D.Kinematic; }
            }
        }
        /// <summary>
        /// Only one collider is probed, chosen in the order box, circle, capsule. Each side gets a
        /// thin box of collideBoxSize thickness just outside the bounds, four fifths as long as
        /// that side, so corner contacts do not count. With zero cast distance, BoxCast acts as an
        /// overlap test and the returned hit converts to true when a collider is found. Example:
        /// bounds from y 0 to 1 and 1 wide give an up probe centred at y 1.01, 0.8 by 0.02,
        /// covering y 1.00 to 1.02.
        /// </summary>
        protected virtual void UpdateCollisions()
        {
            if(boxCollider != null)
            {
                float centerX = boxCollider.bounds.center.x;
                float centerY = boxCollider.bounds.center.y;
                float maxY = boxCollider.bounds.max.y;
                float minY = boxCollider.bounds.min.y;
                float maxX = boxCollider.bounds.max.x;
                float minX = boxCollider.bounds.min.x;

                float sizeX = boxCollider.bounds.size.x * 4/5;
                float sizeY = boxCollider.bounds.size.y * 4/5;
                collidingUp = Physics2D.BoxCast(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.up, 0.0f, collideLayerMask);
                collidingDown = Physics2D.BoxCast(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.down, 0.0f, collideLayerMask);
                collidingRight = Physics2D.BoxCast(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.right, 0.0f, collideLayerMask);
                collidingLeft = Physics2D.BoxCast(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.left, 0.0f, collideLayerMask);
            }
            else if (circleCollider != null)
            {
                float centerX = circleCollider.bounds.center.x;
                float centerY = circleCollider.bounds.center.y;
                float maxY = circleCollider.bounds.max.y;
                float minY = circleCollider.bounds.min.y;
                float maxX = circleCollider.bounds.max.x;
                float minX = circleCollider.bounds.min.x;

                float sizeX = circleCollider.bounds.size.x * 4 / 5;
                float sizeY = circleCollider.bounds.size.y * 4 / 5;
                collidingUp = Physics2D.BoxCast(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.up, 0.0f, collideLayerMask);
                collidingDown = Physics2D.BoxCast(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.down, 0.0f, collideLayerMask);
                collidingRight = Physics2D.BoxCast(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.right, 0.0f, collideLayerMask);
                collidingLeft = Physics2D.BoxCast(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.left, 0.0f, collideLayerMask);
            }
            else if(capsuleCollider != null)
            {
                float centerX = capsuleCollider.bounds.center.x;
                float centerY = capsuleCollider.bounds.center.y;
                float maxY = capsuleCollider.bounds.max.y;
                float minY = capsuleCollider.bounds.min.y;
                float maxX = capsuleCollider.bounds.max.x;
                float minX = capsuleCollider.bounds.min.x;

                float sizeX = capsuleCollider.bounds.size.x * 4 / 5;
                float sizeY = capsuleCollider.bounds.size.y * 4 / 5;
                collidingUp = Physics2D.BoxCast(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.up, 0.0f, collideLayerMask);
                collidingDown = Physics2D.BoxCast(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0.0f, Vector2.down, 0.0f, collideLayerMask);
                collidingRight = Physics2D.BoxCast(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.right, 0.0f, collideLayerMask);
                collidingLeft = Physics2D.BoxCast(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0.0f, Vector2.left, 0.0f, collideLayerMask);
            }
            else
            {
                // With no supported collider every flag is cleared, so old contacts are not kept.
                collidingLeft = false;
                collidingRight = false;
                collidingUp = false;
                collidingDown = false;
            }
        }
        protected virtual void ManageInput() { }
        protected virtual void UpdateVelocity() { }
        /// <summary>
        /// Default wake input; subclasses can override it to start on other keys.
        /// </summary>
        protected virtual void ListenToWakeInput()
        {
            if (BaseInputWrapper.GetKey(KeyCode.Space))
            {
                StartPlaying();
            }
        }
        /// <summary>
        /// Editor-only drawing of the bounds in red and the four side probes in green, using the
        /// same sizes and offsets as UpdateCollisions. Unlike UpdateCollisions it draws both box
        /// and circle when both exist, and the colour is not reset, so the circle's outline is
        /// green when a box was drawn first.
        /// </summary>
        protected virtual void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            BoxCollider2D box;
            if (TryGetComponent<BoxCollider2D>(out box))
            {
                float centerX = box.bounds.center.x;
                float centerY = box.bounds.center.y;
                float maxY = box.bounds.max.y;
                float maxX = box.bounds.max.x;
                float minX = box.bounds.min.x;
                float minY = box.bounds.min.y;

                float sizeX = box.bounds.size.x * 4 / 5;
                float sizeY = box.bounds.size.y * 4 / 5;

                Gizmos.DrawWireCube(box.bounds.center, new Vector3(box.bounds.size.x, box.bounds.size.y, 0.01f));

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize));
                Gizmos.DrawWireCube(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize));

                Gizmos.DrawWireCube(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
                Gizmos.DrawWireCube(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
            }
            if (TryGetComponent<CircleCollider2D>(out CircleCollider2D circle))
            {
                float centerX = circle.bounds.center.x;
                float centerY = circle.bounds.center.y;
                float maxY = circle.bounds.max.y;
                float maxX = circle.bounds.max.x;
                float minX = circle.bounds.min.x;
                float minY = circle.bounds.min.y;

                float sizeX = circle.bounds.size.x * 4 / 5;
                float sizeY = circle.bounds.size.y * 4 / 5;

                Gizmos.DrawWireCube(circle.bounds.center, new Vector3(circle.bounds.size.x, circle.bounds.size.y, 0.01f));

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize));
                Gizmos.DrawWireCube(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize));

                Gizmos.DrawWireCube(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
                Gizmos.DrawWireCube(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
            }
        }
    }
}
