/*
 * Stores one input or output group of a structure: the group's resource spec id and one record per
 * container, kept in the same order. Load matches containers by index, not by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_ResourceContainerGroup
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string resourceSpecId = "";
        public List<MatchData_ResourceContainer> containers = new List<MatchData_ResourceContainer> ();

        public bool Save(StructureResourceContainerGroup containerGroup)
        {
            try
            {
                if (containerGroup != null)
                {
                    // A null resourceSpec is stored as "". A container record that fails to save
                    // is left out, which shifts every later container's index down by one.
                    resourceSpecId = containerGroup.resourceSpec != null ? containerGroup.resourceSpec.Id : "";
                    foreach (ResourceContainer container in containerGroup.containers)
                    {
                        MatchData_ResourceContainer containerData = new MatchData_ResourceContainer();
                        if (containerData.Save(container))
                        {
                            containers.Add(containerData);
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_ResourceContainerGroup");
            }
            return false;
        }

        public bool Load(StructureResourceContainerGroup containerGroup)
        {
            try
            {
                if (containerGroup != null)
                {
                    containerGroup.resourceSpec = Hub.resourceSpecs.Get(resourceSpecId);
                    // Records and live containers are paired by position. With 3 records and 2
                    // live containers, only indices 0 and 1 are loaded and the third is dropped. A
                    // live container with no record keeps its current contents.
                    for (int i = 0; i < containers.Count; i++)
                    {
                        if (containerGroup.containers.Count > i)
                        {
                            containers[i].Load(containerGroup.containers[i]);
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_ResourceContainerGroup");
            }
            return false;
        }
    }
}
