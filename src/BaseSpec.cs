/*
 * Base asset for specs, each identified by a serialized string id that SetId can overwrite.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public abstract class BaseSpec : ScriptableObject
    {
        [SerializeField]
        protected string id = "";
        public string Id { get { return id; } }

        public void SetId(string id)
        {
            this.id = id;
        }
    }
}
