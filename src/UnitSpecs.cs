/*
 * Lists unit specs and exposes fixed named slots for the egg and for five tiers each of robbers,
 * siegers and golems, plus the serializable base stats each spec carries.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    [CreateAssetMenu(fileName = "UnitSpecs", menuName = "Spec/Level/Units/List")]
    public class UnitSpecs : BaseSpecList<UnitSpec>
    {
        [Header("Obstacle")]
        public UnitSpec egg;

        [Header("Robbers")]
        public UnitSpec robber0;
        public UnitSpec robber1;
        public UnitSpec robber2;
        public UnitSpec robber3;
        public UnitSpec robber4;

        [Header("Siegers")]
        public UnitSpec sieger0;
        public UnitSpec sieger1;
        public UnitSpec sieger2;
        public UnitSpec sieger3;
        public UnitSpec sieger4;

        [Header("Golem")]
        public UnitSpec golem0;
        public UnitSpec golem1;
        public UnitSpec golem2;
        public UnitSpec golem3;
        public UnitSpec golem4;
    }

    [System.Serializable]
    public class UnitStats
    {
        public float health;
        public float power;
        public float defense;
        public float speed;
    }
}
