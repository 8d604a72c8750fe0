/*
 * Inspector-editable asset, created from the Create menu, holding a dark reactor's level, health,
 * regeneration, damage and charge factors and ReactorSpec, plus turret level, unlocked count,
 * damage and reload factors and TurretSpec list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "DarkReactorSpec", menuName = "Spec/Level/Structures/Reactors/DarkReactor")]
    public class DarkReactorSpec : BaseSpec
    {
        [Header("Dark Reactor")]
        public int reactor_level;
        public float reactor_health;
        public float reactor_regenerate;
        public float reactor_damageFactor;
        public float reactor_chargeFactor;
        public ReactorSpec reactor_reactorSpec;

        [Header("Dark Turrets")]
        public int turret_level;
        public int turret_unlocked;
        public float turret_damageFactor;
        public float turret_reloadTimeFactor;
        public List<TurretSpec> turret_turretSpecs;
    }
}
