/*
 * Records a reactor: the shared structure fields through MatchData_Structure, its reactor spec id,
 * and its health, consume and recharge timers. Load applies them to an existing Reactor, which
 * MatchData_Cave finds by name.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Reactor : MatchData_Structure
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string reactorSpecId = "";
        public float health = 0f;
        public bool consuming = false;
        public float consumeTime = 0f;
        public float rechargeTime = 0f;

        public bool Save(Reactor reactor)
        {
            try
            {
                if (reactor != null)
                {
                    base.Save(reactor);
                    // A null reactorSpec is saved as the empty spec's Id.
                    reactorSpecId = reactor.reactorSpec != null ? reactor.reactorSpec.Id : Hub.reactorSpecs.empty.Id;
                    health = reactor.health;
                    consuming = reactor.consuming;
                    consumeTime = reactor.consumeTime;
                    rechargeTime = reactor.rechargeTime;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Reactor");
            }
            return false;
        }

        public bool Load(Reactor reactor)
        {
            try
            {
                if (reactor != null)
                {
                    // The base fields and the reactor spec are applied before the saved health and
                    // timers. That way, those saved values are the last ones written, after
                    // ChangeReactor.
                    base.Load(reactor);
                    reactor.ChangeReactor(Hub.reactorSpecs.Get(reactorSpecId));
                    reactor.health = health;
                    reactor.consuming = consuming;
                    reactor.consumeTime = consumeTime;
                    reactor.rechargeTime = rechargeTime;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Reactor");
            }
            return false;
        }
    }
}
