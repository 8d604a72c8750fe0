/*
 * Named entries in the turret spec list. Turret code treats empty as "no ammo chosen" and loads
 * ammo on auto-build.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "TurretSpecs", menuName = "Spec/Level/Structures/Turrets/List")]
    public class TurretSpecs : BaseSpecList<TurretSpec>
    {
        public TurretSpec empty;
        public TurretSpec ammo;
        public TurretSpec bomb;
        public TurretSpec iceBomb;
        public TurretSpec bullet;
        public TurretSpec flamethrower;
        public TurretSpec cannonBall;
        public TurretSpec laser;
    }
}
