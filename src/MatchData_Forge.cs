/*
 * Records a forge, its shared structure fields through MatchData_Structure plus the marker it
 * stands on, its forge spec, its production state and the resource it holds. Load does not look
 * for an existing forge. It instantiates a new one from the saved structure spec at its marker,
 * registers it with the cave, and then restores the saved state.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Forge : MatchData_Structure
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string forgeMarkerId = "";
        public string forgeSpecId = "";
        public bool producing = false;
        public float producingTime = 0f;
        public string holdingResourceSpecId = "";

        /// <summary>
        /// A null forgeSpec is saved as the empty spec's Id and a null holding as "", so every
        /// saved id field has a value.
        /// </summary>
        public bool Save(Forge forge)
        {
            try
            {
                if (forge != null)
                {
                    base.Save(forge);
                    forgeMarkerId = forge.forgeMarker.name;
                    forgeSpecId = forge.forgeSpec != null ? forge.forgeSpec.Id : Hub.forgeSpecs.empty.Id;
                    producing = forge.producing;
                    producingTime = forge.productionTime;
                    holdingResourceSpecId = forge.holding != null ? forge.holding.Id : "";
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Forge");
            }
            return false;
        }

        public bool Load(ForgeMarker forgeMarker)
        {
            try
            {
                if (forgeMarker != null)
                {
                    // Builds the prefab of the saved structure spec (structureSpecId, set by
                    // base.Load's counterpart in Save) under the cave's structures layer. It then
                    // places the new forge at the marker's XY position with a scale of one.
                    Forge forge = GameObject.Instantiate(Hub.structureSpecs.Get(structureSpecId).structurePrefab, forgeMarker.cave.tileMap.layout.structuresLayer.transform).GetComponent<Forge>();
                    forge.transform.SetPosXY(forgeMarker.transform.GetPosXY());
                    forge.transform.SetLocalScaleXY(Vector2.one);
                    forge.Init(forgeMarker);
                    // The forge is added to the cave's structure list and built on its marker
                    // before its state is loaded, so it is already registered when the saved
                    // values arrive.
                    forgeMarker.cave.data.structures.Add(forge);
                    forgeMarker.BuildForge(forge);
                    // Passing the Forge resolves to the inherited Load(Structure), which restores
                    // level, spec, resource groups and runes.
                    Load(forge);
                    forge.ChangeForge(Hub.forgeSpecs.Get(forgeSpecId));
                    // Production state is written after ChangeForge, so these saved values are the
                    // last ones set on the forge.
                    forge.producing = producing;
                    forge.productionTime = producingTime;
                    forge.holding = Hub.resourceSpecs.Get(holdingResourceSpecId);
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Forge");
            }
            return false;
        }
    }
}
