/*
 * Stores one resource container as a spec id and a quantity. An empty container is recorded as ""
 * and 0, and loading that record clears the container.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_ResourceContainer
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string resourceSpecId = "";
        public int quantity = 0;

        /// <summary>
        /// A container with no spec or a quantity of 0 or less still returns true, but leaves
        /// resourceSpecId "" and quantity 0. For example, a quantity of 0 saves as empty and later
        /// loads as ClearResource.
        /// </summary>
        public bool Save(ResourceContainer container)
        {
            try
            {
                if (container != null)
                {
                    if (container.ResourceSpec != null && container.Quantity > 0)
                    {
                        resourceSpecId = container.ResourceSpec.Id;
                        quantity = container.Quantity;
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_ResourceContainer");
            }
            return false;
        }

        public bool Load(ResourceContainer container)
        {
            try
            {
                if (container != null)
                {
                    // Matches the save rule: "" or zero means the container was saved empty, so it
                    // is emptied, also of what the map generated in it.
                    if (resourceSpecId != "" && quantity > 0)
                    {
                        // Replaces the container's contents with the saved spec and quantity, as
                        // looked up through the hub's resource specs.
                        container.PlaceResource(Hub.resourceSpecs.Get(resourceSpecId), quantity);
                    }
                    else
                    {
                        container.ClearResource();
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_ResourceContainer");
            }
            return false;
        }
    }
}
