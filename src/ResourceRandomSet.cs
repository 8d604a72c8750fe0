/*
 * Serializable description of a random resource reward. Each entry in resources is rolled
 * independently, and one entry picked from unique is rolled as well. GetRandom collects the
 * positive rolls into a ResourceSet and rerolls everything until the result is non-empty, unless
 * empty results are allowed. Clamp limits every range in place to the quantities found in another
 * set, and elements roll either uniformly or with the skew chosen by their distribution.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class ResourceRandomSet
    {
        public List<ResourceRandomSetElement> resources = new List<ResourceRandomSetElement>();
        public List<ResourceRandomSetElement> unique = new List<ResourceRandomSetElement>();

        /// <summary>
        /// Copies every element, so Clamp, which changes elements in place, can run on the copy
        /// without touching this set.
        /// </summary>
        public ResourceRandomSet Copy()
        {
            var resourceSet = new ResourceRandomSet();
            foreach (var r in resources)
            {
                resourceSet.resources.Add(r.Copy());
            }

            foreach (var r in unique)
            {
                resourceSet.unique.Add(r.Copy());
            }

            return resourceSet;
        }

        public ResourceRandomSet Clamp(ResourceSet clampTo)
        {
            foreach (var e in resources)
            {
                // Get inserts a zero entry into clampTo for any resource it lacks, so resources
                // missing from clampTo are clamped to 0.
                var refToQuantCheck = clampTo.Get(e.ResourceSpec);
                e.Clamp(refToQuantCheck.Quantity);
            }

            foreach (var e in unique)
            {
                var refToQuantCheck = clampTo.Get(e.ResourceSpec);
                e.Clamp(refToQuantCheck.Quantity);
            }

            return this;
        }

        public ResourceSet GetRandom(bool allowEmpty = false)
        {
            // Sets with no usable range return an empty set at once instead of entering the reroll
            // loop.
            if (HasSomething())
            {
                var set = new ResourceSet();
                // Repeats the whole roll, including the unique pick, while the result is empty and
                // allowEmpty is false.
                do
                {
                    set = new ResourceSet();
                    foreach (var e in resources)
                    {
                        var randomValue = new ResourceSetElement(e.ResourceSpec, e.GetRandom());
                        if (randomValue.Quantity > 0)
                            set.Add(randomValue.ResourceSpec, randomValue.Quantity);
                    }

                    if (unique.Count > 0)
                    {
                        // Only one unique entry is picked per attempt.
                        var e = unique.GetRandomElement();
                        var randomValue = new ResourceSetElement(e.ResourceSpec, e.GetRandom());
                        if (randomValue.Quantity > 0)
                            set.Add(randomValue.ResourceSpec, randomValue.Quantity);
                    }
                } while (!allowEmpty && set.GetAll().Count == 0);

                return set;
            }

            return new ResourceSet();
        }

        public bool HasSomething()
        {
            foreach (var r in resources)
            {
                // A range counts as usable when min is non-negative, max is positive and min does
                // not exceed max.
                if (r.min >= 0 && r.max > 0 && r.min <= r.max)
                    return true;
            }

            foreach (var r in unique)
            {
                if (r.min >= 0 && r.max > 0 && r.min <= r.max)
                    return true;
            }

            return false;
        }
    }

    [System.Serializable]
    public class ResourceRandomSetElement
    {
        [SerializeField] private ResourceSpec resourceSpec;
        public int min;
        public int max;

        public Disribution distribution = Disribution.NORMAL;

        public ResourceSpec ResourceSpec => resourceSpec;

        public enum Disribution
        {
            LOW,
            NORMAL,
            HIGH
        }

        public ResourceRandomSetElement(ResourceSpec resourceSpec, int min, int max)
        {
            this.resourceSpec = resourceSpec;
            this.min = min;
            this.max = max;
        }

        public ResourceRandomSetElement Copy()
        {
            return new ResourceRandomSetElement(resourceSpec, min, max) { distribution = distribution };
        }

        public ResourceRandomSetElement Clamp(int quantity)
        {
            // Both ends are limited to 0..quantity; for example, min 2 and max 8 with quantity 5
            // become 2..5.
            min = Mathf.Clamp(min, 0, quantity);
            max = Mathf.Clamp(max, 0, quantity);

            return this;
        }

        public int GetRandom()
        {
            // A range with max not above min always yields min.
            if (max > min)
            {
                switch (distribution)
                {
                    case Disribution.LOW:
                        return Mathf.RoundToInt(min + BaseRandomizer.GetCummulativeDistributionLow(4) * (max - min));
                    case Disribution.NORMAL:
                        // Random.Range with integers excludes its upper bound, so the +1 makes max
                        // reachable; 2..5 can give 2, 3, 4 or 5.
                        return UnityEngine.Random.Range(min, max + 1);
                    case Disribution.HIGH:
                        return Mathf.RoundToInt(min + BaseRandomizer.GetCummulativeDistributionHigh(4) * (max - min));
                }
            }

            return min;
        }
    }
}
