using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    /// <summary>
    /// Recorre los estados de la animación con el trigger proporcionado
    /// </summary>
    public class BaseTestAnimations : MonoBehaviour
    {
        //Tiempo
        public bool useScaledTime = true;

        //Animator Referernce
        protected Animator animator;

        //Estados de la animación y el tiempo para cambiarla
        public int maxAnimState = 3;
        public int minAnimState = 0;
        public string varName = "AnimState";
        protected float time = 0;
        protected int animState = 0;
        public float changeTime = 2f;

        /// <summary>
        /// Inicialiciación
        /// </summary>
        protected virtual void Start()
        {
            animator = GetComponent<Animator>();
            // Starts at minAnimState, so the cycle covers min through max inclusive.
            animState = minAnimState;

            //Actualiza el Animator con el valor
            if (animator != null)
            {
                animator.SetInteger(varName, animState);
            }
        }

        /// <summary>
        /// Recorrido de la animación
        /// </summary>
        protected virtual void Update()
        {
            // With useScaledTime false states keep cycling while Time.timeScale is 0.
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

            //Cambia de estado y el animatior state
            if (time >= changeTime)
            {
                animState++;
                // Resetting to 0 drops the time past the limit, so each state lasts at least
                // changeTime seconds.
                time = 0;
                // Wraps after maxAnimState; with 0 to 3 the order is 0,1,2,3,0.
                if (animState > maxAnimState)
                {
                    animState = minAnimState;
                }

                //Actualiza el Animator con el valor
                if (animator != null)
                {
                    animator.SetInteger(varName, animState);
                }
            }
        }
    }
}
