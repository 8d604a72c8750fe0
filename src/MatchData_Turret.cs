/*
 * Records a turret: the shared structure fields through MatchData_Structure, its turret spec id,
 * ammo, cooldown and overcharge timers. Load applies them to an existing Turret, which
 * MatchData_Cave finds by name.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Turret : MatchData_Structure
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string turretSpecId = "";
        public float ammoReloadTime = 0f;
        public float cooldown = 0f;
        public int ammoCount = 0;
        public float overchargeTime = 0f;
        public float overchargeCooldown = 0f;

        public bool Save(Turret turret)
        {
            try
            {
                if (turret != null)
                {
                    base.Save(turret);
                    // A null turretSpec is saved as the empty spec's Id.
                    turretSpecId = turret.turretSpec != null ? turret.turretSpec.Id : Hub.turretSpecs.empty.Id;
                    ammoReloadTime = turret.ammoReloadTime;
                    cooldown = turret.cooldown;
                    ammoCount = turret.ammoCount;
                    overchargeTime = turret.overchargeTime;
                    overchargeCooldown = turret.overchargeCooldown;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Turret");
            }
            return false;
        }

        public bool Load(Turret turret)
        {
            try
            {
                if (turret != null)
                {
                    // The base fields and the turret spec are applied before ammo and timers. That
                    // way, those saved values are written after ChangeTurret and are the final
                    // ones.
                    base.Load(turret);
                    turret.ChangeTurret(Hub.turretSpecs.Get(turretSpecId));
                    turret.ammoReloadTime = ammoReloadTime;
                    turret.cooldown = cooldown;
                    turret.ammoCount = ammoCount;
                    turret.overchargeTime = overchargeTime;
                    turret.overchargeCooldown = overchargeCooldown;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Turret");
            }
            return false;
        }
    }
}
