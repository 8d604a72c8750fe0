using UnityEngine;

namespace Game
{
    /// <summary>
    /// Componente que permite a un objeto viajar con distintas velocidades
    /// </summary>
    public class BaseTravel : MonoBehaviour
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
        protected float speedZ = 0;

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
                currentTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

                //Si se desplaza hacia un objeto
                if (target != null)
                {
                    //Dirección al objetivo
                    Vector3 dir = new Vector3(target.transform.position.x - transform.position.x,
                        target.transform.position.y - transform.position.y, 
                        target.transform.position.z - transform.position.z);

                    //Existen Dos casos

                    //#1 De velocidad directa (sin tiempo definido)
                    if (totalTime == 0)
                    {
                        //Desplazamiento directo con velocidad, se define en cada frame por la distancia al objeto
                        float step = Mathf.Min(speed * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), dir.magnitude);
                        transform.SetPos(transform.position.x + step * dir.normalized.x,
                            transform.position.y + step * dir.normalized.y,
                            transform.position.z + step * dir.normalized.z);

                        //Termina al llegar al objetivo
                        if (Vector3.Distance(transform.position, target.transform.position) < 0.1f)
                        {
                            EndTravel();
                        }
                    }
                    //#2 Velocidad definida por tiempo
                    else
                    {
                        //Actualiza las velocidades en cada eje por la distancia y el tiempo de desplazamiento
                        float remaining = Mathf.Max(totalTime - currentTime, useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                        speedX = dir.x / remaining;
                        speedY = dir.y / remaining;
                        speedZ = dir.z / remaining;

                        //Desplazamiento
                        transform.SetPos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime),
                            transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime),
                            transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));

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
                        transform.SetPos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime),
                            transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime),
                            transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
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
            // The fields reset before the callback runs, so a callback that starts a new travel
            // keeps its target, callback and times.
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
        public static BaseTravel ToPositionWithSpeed(GameObject g, Vector3 pos, float speed, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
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
        public virtual void ToPositionWithSpeed(Vector3 pos, float speed, System.Action endFunction = null)
        {
            onTheMove = true;

            Vector3 dirAux = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            // Turns the fixed speed into a duration; 10 units at speed 5 takes 2 seconds, and the
            // direct-move branch stops when it runs out.
            float totalTime = dirAux.magnitude / speed;

            speedX = speed * dirAux.normalized.x;
            speedY = speed * dirAux.normalized.y;
            speedZ = speed * dirAux.normalized.z;
            this.totalTime = Mathf.Max(totalTime, Mathf.Epsilon);
            currentTime = 0;
            target = null;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento a una posición específica del mundo por un tiempo específico
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="pos>La posición de destino</param>
        /// <param name="time">El tiempo en recorrer el desplazamiento</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel ToPositionInTime(GameObject g, Vector3 pos, float time, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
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
        public virtual void ToPositionInTime(Vector3 pos, float time, System.Action endFunction = null)
        {
            onTheMove = true;

            Vector3 dirAux = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            // Distance over time; 6 units in 3 seconds gives speed 2 along the normalized
            // direction.
            float speed = dirAux.magnitude / time;

            speedX = speed * dirAux.normalized.x;
            speedY = speed * dirAux.normalized.y;
            speedZ = speed * dirAux.normalized.z;
            totalTime = time;
            target = null;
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
        public static BaseTravel WithSpeedInTime(GameObject g, Vector3 dir, float speed, float time, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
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
        public virtual void WithSpeedInTime(Vector3 dir, float speed, float time, System.Action endFunction = null)
        {
            onTheMove = true;

            target = null;

            // Only the direction of dir counts, its length does not; the zero vector normalizes to
            // zero, so the object does not move.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;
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
        public static BaseTravel WithSpeed(GameObject g, Vector2 dir, float speed, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
            }

            // The Vector2 becomes a Vector3 with z 0, so this travel moves only on x and y.
            travel.WithSpeed((Vector3)dir, speed, endFunction);

            return travel;
        }

        /// <summary>
        /// Desplazamiento en una dirección específica del mundo a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="dir">La dirección de desplazamiento</param>
        /// <param name="speed">La velocidad</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public virtual void WithSpeed(Vector3 dir, float speed, System.Action endFunction = null)
        {
            onTheMove = true;

            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;
            totalTime = 0;
            target = null;
            currentTime = 0;

            endFunc = endFunction;
        }

        /// <summary>
        /// Desplazamiento a un objeto de manera contígua a una velocidad constante
        /// </summary>
        /// <param name="g">El objeto a desplazar</param>
        /// <param name="target">El objetivo</param>
        /// <param name="endFunction">Función a llamar al terminar</param>
        public static BaseTravel ToTargetWithSpeed(GameObject g, GameObject target, float speed, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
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
        public static BaseTravel ToTargetInTime(GameObject g, GameObject target, float time, System.Action endFunction = null)
        {
            BaseTravel travel;
            if (!g.TryGetComponent<BaseTravel>(out travel))
            {
                travel = g.AddComponent<BaseTravel>();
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
            // speed is left as it was; the timed target branch works out speed from the time left.
            totalTime = time;
            currentTime = 0 ;

            endFunc = endFunction;
        }
    }
}
