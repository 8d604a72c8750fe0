/*
 * A list of resource and quantity pairs that works as a map keyed by ResourceSpec, searched
 * linearly. Get creates a zero entry on a miss, so Set, Add, Substract, Mult and Clamp also insert
 * missing resources, while GetQuantity does not. The arithmetic methods change the set in place
 * and return this for chaining; Copy gives an independent set. HasAvailable decides affordability
 * and lets everything pass when the level's freeResources flag is on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class ResourceSet
    {
        private LevelHub Hub => LevelHub.Instance;

        [SerializeField] private List<ResourceSetElement> resources = new List<ResourceSetElement>();

        /// <summary>
        /// A null spec is never stored; null is returned instead.
        /// </summary>
        private ResourceSetElement Insert(ResourceSpec resourceSpec, int quantity)
        {
            if (resourceSpec != null)
            {
                var resourceSetElement = new ResourceSetElement(resourceSpec, quantity);
                resources.Add(resourceSetElement);
                return resourceSetElement;
            }

            return null;
        }

        public int GetQuantity(ResourceSpec toGet)
        {
            foreach (var r in resources)
            {
                if (r.ResourceSpec == toGet)
                {
                    return r.Quantity;
                }
            }

            return 0;
        }

        /// <summary>
        /// A miss appends a zero-quantity entry and returns it; for a null spec the result is null.
        /// </summary>
        public ResourceSetElement Get(ResourceSpec toGet)
        {
            foreach (var r in resources)
            {
                if (r.ResourceSpec == toGet)
                {
                    return r;
                }
            }

            return Insert(toGet, 0);
        }

        /// <summary>
        /// Returns the live list, so callers that change it change this set.
        /// </summary>
        public List<ResourceSetElement> GetAll()
        {
            return resources;
        }

        public ResourceSetElement Set(ResourceSpec toSet, int quantity)
        {
            var r = Get(toSet);
            // r is null only for a null spec, in which case Insert below also returns null.
            if (r != null)
            {
                r.Quantity = quantity;
                return r;
            }

            return Insert(toSet, quantity);
        }

        public ResourceSet Copy()
        {
            var copy = new ResourceSet();
            foreach (var r in resources)
            {
                copy.resources.Add(r.Copy());
            }

            return copy;
        }

        public ResourceSetElement Add(ResourceSpec toAdd, int quantity = 1)
        {
            var r = Get(toAdd);
            if (r != null)
            {
                r.Quantity += quantity;
                return r;
            }

            return Insert(toAdd, quantity);
        }

        public ResourceSet Add(ResourceSet toAdd)
        {
            foreach (var r in toAdd.resources)
            {
                Add(r.ResourceSpec, r.Quantity);
            }

            return this;
        }

        public ResourceSetElement Substract(ResourceSpec toSubstract, int quantity = 1)
        {
            var r = Get(toSubstract);
            if (r != null)
            {
                // Subtracts with no floor in this method.
                r.Quantity -= quantity;
                return r;
            }

            return Insert(toSubstract, 0);
        }

        public ResourceSet Substract(ResourceSet toSubstract)
        {
            foreach (var r in toSubstract.resources)
            {
                Substract(r.ResourceSpec, r.Quantity);
            }

            return this;
        }

        public ResourceSetElement Mult(ResourceSpec toMult, float factor)
        {
            var r = Get(toMult);
            if (r != null)
            {
                // Mathf.RoundToInt sends halves to the even integer: 3 × 1.5 = 4.5 becomes 4, and
                // 5 × 1.5 = 7.5 becomes 8.
                r.Quantity = Mathf.RoundToInt(r.Quantity * factor);
                return r;
            }

            return Insert(toMult, 0);
        }

        public ResourceSet Mult(float factor)
        {
            // Every element already exists, so the inner Get finds it and the list is not extended
            // during the loop.
            foreach (var r in resources)
            {
                Mult(r.ResourceSpec, factor);
            }

            return this;
        }

        /// <summary>
        /// Rebuilds the list with fresh elements, dropping entries with a null spec or a quantity
        /// of zero or less.
        /// </summary>
        public ResourceSet Trim()
        {
            var trimJunk = new List<ResourceSetElement>();
            foreach (var r in resources)
            {
                if (r.ResourceSpec != null && r.Quantity > 0)
                {
                    var newE = new ResourceSetElement(r.ResourceSpec, r.Quantity);
                    trimJunk.Add(newE);
                }
            }

            resources = trimJunk;
            return this;
        }

        public bool HasAvailable(ResourceSet cost)
        {
            if (Hub.levelLogic.freeResources)
            {
                return true;
            }

            // Cost entries of zero or less are ignored. The first stock entry with the same spec
            // decides, and a resource missing from stock fails the check.
            foreach (var c in cost.resources)
            {
                if (c.Quantity > 0)
                {
                    bool hasQuantityInStock = false;
                    foreach (var r in resources)
                    {
                        if (c.ResourceSpec == r.ResourceSpec)
                        {
                            if (c.Quantity <= r.Quantity)
                            {
                                hasQuantityInStock = true;
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    if (!hasQuantityInStock)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public string GetResourceString(bool showZeros = false, ResourceSet checkAvailable = null)
        {
            string s = "";
            foreach (var r in resources)
            {
                // Uses a non-short-circuit | on two booleans; the result is the same as with ||.
                if (r.Quantity > 0 | showZeros)
                {
                    if (checkAvailable != null)
                    {
                        var f = false;
                        // Appends once for each matching entry in checkAvailable, so duplicate
                        // specs there repeat the text.
                        foreach (var r2 in checkAvailable.resources)
                        {
                            if (r2.ResourceSpec == r.ResourceSpec)
                            {
                                s += r.GetString(showZeros, r2);
                                f = true;
                            }
                        }

                        if (!f)
                        {
                            s += r.GetString(showZeros, null);
                        }
                    }
                    else
                    {
                        s += r.GetString(showZeros, null);
                    }
                }
            }

            // Trims whitespace from both ends of the joined text.
            return s.Trim();
        }

        public ResourceSet Clamp(ResourceSet clampTo)
        {
            foreach (var e in resources)
            {
                var refToQuantCheck = clampTo.Get(e.ResourceSpec);
                // Limits each quantity to the one found in clampTo, inserting zero entries into
                // clampTo for missing resources.
                e.Clamp(refToQuantCheck.Quantity);
            }

            return this;
        }

        public bool HasSomething()
        {
            foreach (var r in resources)
            {
                if (r.Quantity > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the spec of every element; AddUnique is used to collect them.
        /// </summary>
        public List<ResourceSpec> GetResourceSpecs()
        {
            var specs = new List<ResourceSpec>();
            foreach (var r in resources)
            {
                specs.AddUnique(r.ResourceSpec);
            }

            return specs;
        }
    }
}
