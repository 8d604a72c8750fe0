/*
 * Base player component for a Unity object: it runs a waiting, alive, dead and revived cycle and
 * probes for contacts on six sides. Until StartPlaying runs (by default from the Space key in
 * ListenToWakeInput), the object is hidden, its colliders are disabled and its rigidbody is
 * kinematic. Revive restores health and energy, moves the object to the position captured in Awake
 * and grants a timed invulnerability. Die, called directly or through TakeDamage, spends a life
 * and hides the object, and Update calls Revive after deadCooldown while lives remain. Each
 * physics step fills the colliding flags from thin boxes just outside the collider, then calls the
 * UpdateVelocity hook, which, like ManageInput, is left empty for subclasses.
 */
using UnityEngine;

namespace Game {
    public class BasePlayer : MonoBehaviour {
        public int playerNum;

        /// <summary>
        /// Set by StartPlaying and never cleared in this class; while false, Update only polls
        /// ListenToWakeInput and FixedUpdate does nothing.
        /// </summary>
        [HideInInspector] public bool playing;
        /// <summary>
        /// While true, Die returns without effect, so TakeDamage can still lower health but cannot
        /// kill.
        /// </summary>
        [HideInInspector] public bool invulnerable;

        [HideInInspector] public int score;
        /// <summary>
        /// Die lowers this by one; once it reaches 0, Revive does nothing, so the object stays dead
        /// and Update keeps calling Revive every frame.
        /// </summary>
        [HideInInspector] public int lives = 1000;

        /// <summary>
        /// Starts true so the object counts as dead until the first Revive; Awake also hides it and
        /// freezes its physics to match.
        /// </summary>
        [HideInInspector] public bool dead = true;
        /// <summary>
        /// Respawn point, captured from the transform in Awake; every successful Revive moves the
        /// object back here.
        /// </summary>
        [HideInInspector] public Vector3 startPos = Vector3.zero;

        [HideInInspector] public float health = 100;
        [HideInInspector] public float maxHealth = 100;

        [HideInInspector] public float energy = 100;
        [HideInInspector] public float maxEnergy = 100;

        /// <summary>
        /// Seconds between Die and the automatic Revive in Update; currentDeadCooldown is the
        /// running countdown.
        /// </summary>
        protected float deadCooldown = 1.0f;
        protected float currentDeadCooldown;

        /// <summary>
        /// Length of the post-revive invulnerability. It defaults to 0, so unless a subclass sets
        /// it, the first Update after Revive finds a countdown of 0 and clears invulnerable at
        /// once.
        /// </summary>
        protected float invulnerableCooldown;
        protected float currentInvulnerableCooldown;

        protected MeshRenderer meshRenderer;

        protected CapsuleCollider capsuleCollider;
        protected BoxCollider boxCollider;
        protected SphereCollider sphereCollider;

        protected Rigidbody rigidBody;

        /// <summary>
        /// Half-thickness of each contact probe, and the gap between the collider bounds and the
        /// probe centre, both in world units.
        /// </summary>
        protected float collideBoxHalfSize = 0.001f;
        protected float collideBoxOffset = 0.001f;
        /// <summary>
        /// Probes only test layer 0.
        /// </summary>
        protected int collideLayerMask = 0b1;

        /// <summary>
        /// Contact flags that UpdateCollisions rewrites each FixedUpdate for subclasses; they keep
        /// their last values while the player is dead or not playing.
        /// </summary>
        protected bool collidingUp;
        protected bool collidingDown;
        protected bool collidingRight;
        protected bool collidingLeft;
        protected bool collidingFront;
        protected bool collidingBack;

        protected BaseInputListener inputListener;

        /// <summary>
        /// Adds an input listener if none exists, because Update calls it without a null check.
        /// Caches the optional renderer, colliders and rigidbody and records the spawn point, then
        /// hides the renderer and disables physics so the object stays inert until StartPlaying.
        /// </summary>
        protected virtual void Awake() {
            if (!TryGetComponent(out inputListener)) {
                inputListener = gameObject.AddComponent<BaseInputListener>();
            }

            meshRenderer = GetComponentInChildren<MeshRenderer>();
            startPos = new (transform.position.x, transform.position.y, transform.position.z);

            if (meshRenderer != null) { meshRenderer.enabled = false; }

            rigidBody = gameObject.GetComponent<Rigidbody>();

            capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            sphereCollider = gameObject.GetComponent<SphereCollider>();

            // Must come after the GetComponent calls, because EnableController only touches
            // components that are already cached.
            EnableController(false);
        }

        /// <summary>
        /// Per-frame state machine: when not playing, it polls for the wake input; when dead, it
        /// counts down to Revive; when alive, it ticks invulnerability and then handles input.
        /// </summary>
        protected virtual void Update() {
            if (playing) {
                if (dead) {
                    // Example: with deadCooldown 1.0 at 60 fps, the countdown reaches 0 or below
                    // after about 60 frames, and Revive runs on the frame after that.
                    if (currentDeadCooldown > 0) {
                        currentDeadCooldown -= Time.deltaTime;
                    } else {
                        Revive();
                    }
                } else {
                    // The alpha is set to 0.5 on each frame of the countdown and back to 1 on the
                    // frame the countdown is found at or below 0. With invulnerableCooldown 0, the
                    // half alpha is never shown.
                    if (invulnerable) {
                        if (currentInvulnerableCooldown <= 0) {
                            invulnerable = false;
                            gameObject.SetMeshColorAlpha(1, false);
                        } else {
                            currentInvulnerableCooldown -= Time.deltaTime;

                            gameObject.SetMeshColorAlpha(0.5f, false);
                        }
                    }

                    if (inputListener.IsListenerReceivingInput()) { ManageInput(); }
                }
            } else {
                if (inputListener.IsListenerReceivingInput()) { ListenToWakeInput(); }
            }
        }

        /// <summary>
        /// Collisions are refreshed before UpdateVelocity so the velocity hook reads this step's
        /// contact flags.
        /// </summary>
        protected virtual void FixedUpdate() {
            if (playing && !dead) {
                UpdateCollisions();
                UpdateVelocity();
            }
        }

        /// <summary>
        /// The guard makes repeat calls harmless; Revive runs straight away, skipping the dead
        /// countdown.
        /// </summary>
        public virtual void StartPlaying() {
            if (!playing) {
                playing = true;

                Revive();
            }
        }

        /// <summary>
        /// Does nothing when no lives are left, leaving dead true. Otherwise it re-enables physics,
        /// refills health and energy, starts invulnerability and returns the object to startPos.
        /// </summary>
        public virtual void Revive() {
            if (lives > 0) {
                EnableController(true);

                dead = false;
                invulnerable = true;

                energy = maxEnergy;
                health = maxHealth;

                currentInvulnerableCooldown = invulnerableCooldown;

                if (meshRenderer != null) { meshRenderer.enabled = true; }

                transform.SetPos(startPos.x, startPos.y, startPos.z, false);
            }
        }

        /// <summary>
        /// Does not check invulnerability or death here: health drops and is clamped at 0, and Die
        /// decides whether the hit kills. Example: health 30 and damage 50 give -20, which is
        /// clamped to 0, then Die runs. A negative damage raises health with no cap at maxHealth.
        /// </summary>
        public virtual void TakeDamage(float damage) {
            health -= damage;

            if (health <= 0) {
                health = 0;

                Die();
            }
        }

        /// <summary>
        /// Ignored unless playing, alive and not invulnerable, so it spends at most one life per
        /// death. It freezes and hides the object and starts the countdown that Update uses to call
        /// Revive.
        /// </summary>
        public virtual void Die() {
            if (playing && !dead && !invulnerable) {
                EnableController(false);

                dead = true;

                health = 0;
                energy = 0;

                lives--;

                invulnerable = false;

                if (meshRenderer != null) { meshRenderer.enabled = false; }

                currentDeadCooldown = deadCooldown;
            }
        }

        /// <summary>
        /// Toggles each collider that exists and makes the rigidbody kinematic when disabling, so a
        /// dead or waiting player neither collides nor is moved by physics.
        /// </summary>
        protected virtual void EnableController(bool enable) {
            if (enable) {
                if (capsuleCollider != null) { capsuleCollider.enabled = true; }

                if (boxCollider != null) { boxCollider.enabled = true; }

                if (sphereCollider != null) { sphereCollider.enabled = true; }

                if (rigidBody != null) { rigidBody.isKinematic = false; }
            } else {
                if (capsuleCollider != null) { capsuleCollider.enabled = false; }

                if (boxCollider != null) { boxCollider.enabled = false; }

                if (sphereCollider != null) { sphereCollider.enabled = false; }

                if (rigidBody != null) { rigidBody.isKinematic = true; }
            }
        }

        /// <summary>
        /// Uses only one collider, chosen in the order box, capsule, sphere; with none, all flags
        /// are cleared. For each face, a thin box of half-thickness collideBoxHalfSize is centred
        /// collideBoxOffset beyond the bounds and tested with Physics.CheckBox.
        /// </summary>
        protected virtual void UpdateCollisions() {
            if (boxCollider != null) {
                float centerX = boxCollider.bounds.center.x;
                float centerY = boxCollider.bounds.center.y;
                float centerZ = boxCollider.bounds.center.z;

                float maxY = boxCollider.bounds.max.y;
                float minY = boxCollider.bounds.min.y;

                float minX = boxCollider.bounds.min.x;
                float maxX = boxCollider.bounds.max.x;

                float minZ = boxCollider.bounds.min.z;
                float maxZ = boxCollider.bounds.max.z;

                // CheckBox takes half-extents, so 0.4 of the size gives a probe 80% as wide as the
                // bounds. Example: bounds 1 wide give a half-extent of 0.4, spanning the central
                // 0.8 and leaving 0.1 uncovered at each edge.
                float sizeX = boxCollider.bounds.size.x * 4 / 10f;
                float sizeY = boxCollider.bounds.size.y * 4 / 10f;
                float sizeZ = boxCollider.bounds.size.z * 4 / 10f;

                // Bounds are world-space and axis-aligned, and the probes use no rotation, so they
                // follow the world axes even when the object is rotated.
                collidingUp = Physics.CheckBox(new (centerX, maxY + collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingDown = Physics.CheckBox(new (centerX, minY - collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingLeft = Physics.CheckBox(new (minX - collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingRight = Physics.CheckBox(new (maxX + collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingFront = Physics.CheckBox(new (centerX, centerY, minZ - collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
                collidingBack = Physics.CheckBox(new (centerX, centerY, maxZ + collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
            }
            else if (capsuleCollider != null) {
                float centerX = capsuleCollider.bounds.center.x;
                float centerY = capsuleCollider.bounds.center.y;
                float centerZ = capsuleCollider.bounds.center.z;

                float maxY = capsuleCollider.bounds.max.y;
                float minY = capsuleCollider.bounds.min.y;

                float minX = capsuleCollider.bounds.min.x;
                float maxX = capsuleCollider.bounds.max.x;

                float minZ = capsuleCollider.bounds.min.z;
                float maxZ = capsuleCollider.bounds.max.z;

                float sizeX = capsuleCollider.bounds.size.x * 4 / 10f;
                float sizeY = capsuleCollider.bounds.size.y * 4 / 10f;
                float sizeZ = capsuleCollider.bounds.size.z * 4 / 10f;

                collidingUp = Physics.CheckBox(new (centerX, maxY + collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingDown = Physics.CheckBox(new (centerX, minY - collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingLeft = Physics.CheckBox(new (minX - collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingRight = Physics.CheckBox(new (maxX + collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingFront = Physics.CheckBox(new (centerX, centerY, minZ - collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
                collidingBack = Physics.CheckBox(new (centerX, centerY, maxZ + collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
            }
            else if (sphereCollider != null) {
                float centerX = sphereCollider.bounds.center.x;
                float centerY = sphereCollider.bounds.center.y;
                float centerZ = sphereCollider.bounds.center.z;

                float maxY = sphereCollider.bounds.max.y;
                float minY = sphereCollider.bounds.min.y;

                float minX = sphereCollider.bounds.min.x;
                float maxX = sphereCollider.bounds.max.x;

                float minZ = sphereCollider.bounds.min.z;
                float maxZ = sphereCollider.bounds.max.z;

                float sizeX = sphereCollider.bounds.size.x * 4 / 10f;
                float sizeY = sphereCollider.bounds.size.y * 4 / 10f;
                float sizeZ = sphereCollider.bounds.size.z * 4 / 10f;

                collidingUp = Physics.CheckBox(new (centerX, maxY + collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingDown = Physics.CheckBox(new (centerX, minY - collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
                collidingLeft = Physics.CheckBox(new (minX - collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingRight = Physics.CheckBox(new (maxX + collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
                collidingFront = Physics.CheckBox(new (centerX, centerY, minZ - collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
                collidingBack = Physics.CheckBox(new (centerX, centerY, maxZ + collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
            }
            else {
                collidingLeft = false;
                collidingRight = false;
                collidingUp = false;
                collidingDown = false;
                collidingFront = false;
                collidingBack = false;
            }
        }

        protected virtual void ManageInput() { }
        protected virtual void UpdateVelocity() { }
        /// <summary>
        /// Default wake input: Space, read through BaseInputWrapper, starts play.
        /// </summary>
        protected virtual void ListenToWakeInput() {
            if (BaseInputWrapper.GetKey(KeyCode.Space)) { StartPlaying(); }
        }

        /// <summary>
        /// Looks up colliders with TryGetComponent instead of the cached fields, which are only set
        /// in Awake, so the drawing also works in edit mode. Unlike UpdateCollisions, it draws for
        /// both the box and the capsule when both exist, and it ignores a sphere collider.
        /// </summary>
        protected virtual void OnDrawGizmosSelected() {
            Gizmos.color = Color.red;

            if (TryGetComponent(out BoxCollider boxCollider)) {
                float centerX = boxCollider.bounds.center.x;
                float centerY = boxCollider.bounds.center.y;
                float centerZ = boxCollider.bounds.center.z;

                float maxY = boxCollider.bounds.max.y;
                float minY = boxCollider.bounds.min.y;

                float maxX = boxCollider.bounds.max.x;
                float minX = boxCollider.bounds.min.x;

                float minZ = boxCollider.bounds.min.z;
                float maxZ = boxCollider.bounds.max.z;

                // DrawWireCube takes the full size, so 4/5 here and doubling collideBoxHalfSize
                // reproduce the 0.4 half-extents and the thickness used by the CheckBox probes.
                float sizeX = boxCollider.bounds.size.x * 4 / 5f;
                float sizeY = boxCollider.bounds.size.y * 4 / 5f;
                float sizeZ = boxCollider.bounds.size.z * 4 / 5f;

                // The red outline is centred on transform.position rather than bounds.center, so
                // it is offset when the collider has a centre offset.
                Gizmos.DrawWireCube(transform.position, new (boxCollider.bounds.size.x, boxCollider.bounds.size.y, boxCollider.bounds.size.z));

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(new (centerX, maxY + collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize * 2, sizeZ));
                Gizmos.DrawWireCube(new (centerX, minY - collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize * 2, sizeZ));
                Gizmos.DrawWireCube(new (maxX + collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize * 2, sizeY, sizeZ));
                Gizmos.DrawWireCube(new (minX - collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize * 2, sizeY, sizeZ));
                Gizmos.DrawWireCube(new (centerX, centerY, minZ - collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize * 2));
                Gizmos.DrawWireCube(new (centerX, centerY, maxZ + collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize * 2));
            }

            // Gizmos.color is still green here if the box branch ran, so in that case this outline
            // is also drawn green.
            if (TryGetComponent(out CapsuleCollider capsuleCollider)) {
                float centerX = capsuleCollider.bounds.center.x;
                float centerY = capsuleCollider.bounds.center.y;
                float centerZ = capsuleCollider.bounds.center.z;

                float maxY = capsuleCollider.bounds.max.y;
                float minY = capsuleCollider.bounds.min.y;

                float maxX = capsuleCollider.bounds.max.x;
                float minX = capsuleCollider.bounds.min.x;

                float minZ = capsuleCollider.bounds.min.z;
                float maxZ = capsuleCollider.bounds.max.z;

                float sizeX = capsuleCollider.bounds.size.x * 4 / 5f;
                float sizeY = capsuleCollider.bounds.size.y * 4 / 5f;
                float sizeZ = capsuleCollider.bounds.size.z * 4 / 5f;

                Gizmos.DrawWireCube(transform.position, new (capsuleCollider.bounds.size.x, capsuleCollider.bounds.size.y, capsuleCollider.bounds.size.z));

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(new (centerX, maxY + collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize * 2, sizeZ));
                Gizmos.DrawWireCube(new (centerX, minY - collideBoxOffset, centerZ), new (sizeX, collideBoxHalfSize * 2, sizeZ));
                Gizmos.DrawWireCube(new (maxX + collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize * 2, sizeY, sizeZ));
                Gizmos.DrawWireCube(new (minX - collideBoxOffset, centerY, centerZ), new (collideBoxHalfSize * 2, sizeY, sizeZ));
                Gizmos.DrawWireCube(new (centerX, centerY, minZ - collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize * 2));
                Gizmos.DrawWireCube(new (centerX, centerY, maxZ + collideBoxOffset), new (sizeX, sizeY, collideBoxHalfSize * 2));
            }
        }
    }
}
