using UnityEngine;

namespace Game
{
    /// <summary>
    /// Componente que permite a un objeto viajar con distintas velocidades en 2D
    /// </summary>
    public class BaseTravel2D : MonoBehaviour
    {
        //Función a llamar al terminar el desplazamiento
        protected System.Action endFunc = null;

        //Flag que indica si el objeto se esta moviendo
        protected bool onTheMove = false;

        //Tiempo total en desplazarse
        protected float totalTime = 0;

        //Tiempo transcurrido mientras el objeto se desplaza
        protected float currentTime = 0;

        //Velocidades del objeto
        protected float speedX = 0;
        protected float speedY = 0;

        //Objeto de destino (opcional)
        protected GameObject target = null;

        //Velocidad en caso de que el movimiento sea a un destino
        protected float speed = 0;

        //Determina si el movimiento es en un tiempo escalado o no
        public bool useScaledTime = true;

        /// <summary>
        /// Actualiza los desplazamientos del objeto
        /// </summary>
        protected virtual void Update()
        {
            if (onTheMove)
            {
                //Actualiza valores
                float dt = useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                currentTime += dt;

                //Si se desplaza hacia un objeto
                if (target != null)
                {
                    //Dirección al objetivo
                    Vector2 dir = new Vector2(target.transform.position.x - transform.position.x,
                        target.transform.position.y - transform.position.y);

                    //Existen Dos casos

                    //#1 De velocidad directa (sin tiempo definido)
                    if (totalTime == 0)
                    {
                        //Desplazamiento directo con velocidad, se define en cada frame por la distancia al objeto
                        float step = Mathf.Min(speed * dt, dir.magnitude);
                        transform.SetPosXY(transform.position.x + dir.normalized.x * step,
                            transform.position.y + dir.normalized.y * step);

                        //Termina al llegar al objetivo
                        if (Vector2.Distance(transform.position, target.transform.position) < 0.1f)
                        {
                            EndTravel();
                        }
                    }
                    //#2 Velocidad definida por tiempo
                    else
                    {
                        //Actualiza las velocidades en cada eje por la distancia y el tiempo de desplazamiento
                        float timeLeft = Mathf.Max(totalTime - currentTime, dt);
                        speedX = dir.x / timeLeft;
                        speedY = dir.y / timeLeft;

                        //Desplazamiento
                        transform.SetPosXY(transform.position.x + speedX * dt,
                            transform.position.y + speedY * dt);

                        //Termina al acabar el tiempo en que el objeto lo lleva al destino
                        if (currentTime >= totalTime)
                        {
                            EndTravel();
                        }
                    }
                }
                //Desplazamiento sin objetivo (en dirección directa)
                else
                {
                    //Desplazamiento sin tiempo definido, hasta completar un destino que se define en cada frame por la velocidad
                    if (totalTime == 0 || currentTime < totalTime)
                    {
                        transform.SetPosXY(transform.position.x + speedX * dt,
                            transform.position.y + speedY * dt);
                    }
                    //Termina cuando se completa el tiempo del desplazamiento
                    else
                    {
                        EndTravel();
                    }
                }
            }
        }

        /// <summary>
        /// Termina el desplazamiento
        /// </summary>
        protected virtual void EndTravel()
        {
            // The callback runs after the reset, so a travel started inside the callback keeps its
            // target, callback and times.
            System.Action callback = endFunc;
            onTheMove = false;
            target = null;
            endFunc = null;
            totalTime = 0;
            currentTime = 0;
            speed = 0;
            callback?.Invoke();
        }

        /// <summary>
        /// Desplazamiento a una posición específica en el mundo, pero a velocidad constante por el tiempo
        /// que dura el viaje
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El destino</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D ToPositionWithSpeed(GameObject g, Vector2 pos, float speed, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.ToPositionWithSpeed(pos, speed, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento a una posición específica en el mundo, pero a velocidad constante por el tiempo
        /// que dura el viaje
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El destino</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void ToPositionWithSpeed(Vector2 pos, float speed, System.Action endFunction = null)
        {
            onTheMove = true;

            Vector2 dirAux = new Vector2(pos.x - transform.position.x, pos.y - transform.position.y);
            // 10 units at speed 5 gives 2 seconds of movement before the travel ends.
            float totalTime = dirAux.magnitude / speed;

            target = null;
            speedX = speed * dirAux.normalized.x;
            speedY = speed * dirAux.normalized.y;
            this.totalTime = Mathf.Max(totalTime, Mathf.Epsilon);
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento a una posición específica del mundo por un tiempo específico
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="pos>La posición de destino</param>
        /// <param name="time">El tiempo en recorrer el desplazamiento</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D ToPositionInTime(GameObject g, Vector2 pos, float time, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.ToPositionInTime(pos, time, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento a una posición específica del mundo por un tiempo específico
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="pos>La posición de destino</param>
        /// <param name="time">El tiempo en recorrer el desplazamiento</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void ToPositionInTime(Vector2 pos, float time, System.Action endFunction = null)
        {
            onTheMove = true;

            Vector2 dirAux = new Vector2(pos.x - transform.position.x, pos.y - transform.position.y);

            // Distance over time; 6 units in 3 seconds gives speed 2 along the normalized
            // direction.
            float speed = dirAux.magnitude / time;
            target = null;

            speedX = speed * dirAux.normalized.x;
            speedY = speed * dirAux.normalized.y;
            totalTime = time;
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento en una dirección específica del mundo, por un tiempo específico a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="dir">La dirección de desplazamiento</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="time">El tiempo en recorrer el desplazamiento</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D WithSpeedInTime(GameObject g, Vector2 dir, float speed, float time, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.WithSpeedInTime(dir, speed, time, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento en una dirección específica del mundo, por un tiempo específico a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="dir">La dirección de desplazamiento</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="time">El tiempo en recorrer el desplazamiento</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void WithSpeedInTime(Vector2 dir, float speed, float time, System.Action endFunction = null)
        {
            onTheMove = true;

            target = null;
            // Only the direction counts; a zero dir leaves the object still until the time runs
            // out.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            totalTime = time;
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento en una dirección específica del mundo a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="dir">La dirección de desplazamiento</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D WithSpeed(GameObject g, Vector2 dir, float speed, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.WithSpeed(dir, speed, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento en una dirección específica del mundo a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="dir">La dirección de desplazamiento</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void WithSpeed(Vector2 dir, float speed, System.Action endFunction = null)
        {
            onTheMove = true;

            target = null;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            totalTime = 0;
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento a un objeto de manera contígua a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El objetivo</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D ToTargetWithSpeed(GameObject g, GameObject target, float speed, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.ToTargetWithSpeed(target, speed, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento a un objeto de manera contígua a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El objetivo</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void ToTargetWithSpeed(GameObject target, float speed, System.Action endFunction = null)
        {
            onTheMove = true;

            this.target = target;
            // A target travel uses speed; the direction is worked out in each frame.
            this.speed = speed;
            totalTime = 0;
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento a un objeto por un tiempo específico
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El objetivo</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel2D ToTargetInTime(GameObject g, GameObject target, float time, System.Action endFunction = null)
        {
            BaseTravel2D travel;
            if (!g.TryGetComponent<BaseTravel2D>(out travel))
            {
                travel = g.AddComponent<BaseTravel2D>();
            }

            travel.ToTargetInTime(target, time, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento a un objeto por un tiempo específico
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El objetivo</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void ToTargetInTime(GameObject target, float time, System.Action endFunction = null)
        {
            onTheMove = true;

            this.target = target;
            // speed is left unchanged; the timed target branch works out speed from the time left.
            totalTime = time;
            currentTime = 0;

            endFunc = endFunction;
        }
    }
}
