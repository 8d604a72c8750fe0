/*
 * Base save record shared by forges, reactors and turrets. It stores a structure's name, built
 * flag, level, friendly flag, structure spec id, input and output resource groups, and rune pack.
 * The derived records call Save and Load here before handling their own fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Structure
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        /// <summary>
        /// Holds structure.name; MatchData_Cave matches reactor and turret records on it. Load does
        /// not write it back.
        /// </summary>
        public string id = "";
        public string structureSpecId = "";
        public bool built = false;
        public int level = 0;
        public bool friendly = false;
        public List<MatchData_ResourceContainerGroup> inputs = new List<MatchData_ResourceContainerGroup> ();
        public List<MatchData_ResourceContainerGroup> outputs = new List<MatchData_ResourceContainerGroup> ();
        public MatchData_RunePack runePack = new MatchData_RunePack();

        /// <summary>
        /// The return value of runePack.Save is ignored, so a rune failure does not change this
        /// method's result. The group lists are appended to, so each save needs a fresh instance.
        /// </summary>
        public bool Save(Structure structure)
        {
            try
            {
                if (structure != null)
                {
                    id = structure.name;
                    built = structure.built;
                    level = structure.level;
                    friendly = structure.friendly;
                    // A null structureSpec is saved as the empty spec's Id. MatchData_Forge.Load
                    // later uses this id to pick the prefab it instantiates.
                    structureSpecId = structure.structureSpec != null ? structure.structureSpec.Id : Hub.structureSpecs.empty.Id;
                    foreach (StructureResourceContainerGroup inputGroup in structure.inputGroups)
                    {
                        MatchData_ResourceContainerGroup inputsData = new MatchData_ResourceContainerGroup();
                        if (inputsData.Save(inputGroup))
                        {
                            inputs.Add(inputsData);
                        }
                    }
                    foreach (StructureResourceContainerGroup outputGroup in structure.outputGroups)
                    {
                        MatchData_ResourceContainerGroup outputsData = new MatchData_ResourceContainerGroup();
                        if (outputsData.Save(outputGroup))
                        {
                            outputs.Add(outputsData);
                        }
                    }
                    runePack.Save(structure.runePack);
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Structure");
            }
            return false;
        }

        public bool Load(Structure structure)
        {
            try
            {
                if (structure != null)
                {
                    structure.built = built;
                    structure.level = level;
                    structure.friendly = friendly;
                    structure.structureSpec = Hub.structureSpecs.Get(structureSpecId);
                    // Input and output groups are applied by index. Saved groups beyond the
                    // structure's current group count are ignored, and live groups without a
                    // record keep their contents.
                    for (int i = 0; i < inputs.Count; i++)
                    {
                        if (structure.inputGroups.Count > i)
                        {
                            inputs[i].Load(structure.inputGroups[i]);
                        }
                    }
                    for (int i = 0; i < outputs.Count; i++)
                    {
                        if (structure.outputGroups.Count > i)
                        {
                            outputs[i].Load(structure.outputGroups[i]);
                        }
                    }
                    runePack.Load(structure.runePack);
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Structure");
            }
            return false;
        }
    }
}
