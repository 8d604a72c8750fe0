/*
 * Abstract component for a slot that holds one resource type with a quantity and belongs to a
 * Cave. Init, the property setters, PlaceResource and ClearResource all end the same way: they
 * register the container in cave.data if it now holds something, then call the subclass's
 * UpdateContainer to refresh it. Init must set cave before any change that leaves a resource in
 * place, because registration dereferences cave.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public abstract class ResourceContainer : MonoBehaviour
    {
        public bool canBeGrabbed;
        public bool canBeStealed;
        public bool canBeRefilled = true;
        [HideInInspector] public int importance;
        [HideInInspector] public bool claimed;
        [HideInInspector] public Cave cave;
        protected ResourceSpec resourceSpec;
        [SerializeField] private Transform receivePosition;
        protected int quantity;

        /// <summary>
        /// Falls back to the container's own transform when no receive point is assigned.
        /// </summary>
        public Transform ReceivePosition => receivePosition != null ? receivePosition : transform;

        public ResourceSpec ResourceSpec
        {
            get => resourceSpec;
            set
            {
                resourceSpec = value;
                UpdateResourceOnCave();
                UpdateContainer();
            }
        }

        public int Quantity
        {
            get => quantity;
            set
            {
                quantity = value;
                // A negative value is stored as 0 and also drops the resource type, so the
                // container reads as empty. Setting exactly 0 keeps the type, although
                // HasAnyResource is then false.
                if (quantity < 0)
                {
                    quantity = 0;
                    resourceSpec = null;
                }

                UpdateResourceOnCave();
                UpdateContainer();
            }
        }

        public virtual void Init(Cave cave)
        {
            this.cave = cave;
            claimed = false;
            transform.SetRotationZ(0);
            UpdateResourceOnCave();
            UpdateContainer();
        }

        public bool HasResource(ResourceSpec resourceSpec)
        {
            // Matches only when the quantity is positive; passing null matches a container that
            // has a null type and a positive count.
            return this.resourceSpec == resourceSpec && quantity > 0;
        }

        public bool HasAnyResource()
        {
            return resourceSpec != null && quantity > 0;
        }

        public void PlaceResource(ResourceSpec resourceSpec, int quantity = 1)
        {
            if (quantity < 0)
                quantity = 0;
            this.resourceSpec = resourceSpec;
            this.quantity = quantity;
            UpdateResourceOnCave();
            UpdateContainer();
        }

        public void ClearResource()
        {
            resourceSpec = null;
            quantity = 0;
            UpdateResourceOnCave();
            UpdateContainer();
        }

        /// <summary>
        /// Only adds the container to the cave's lookup; nothing here removes it when the container
        /// empties.
        /// </summary>
        protected void UpdateResourceOnCave()
        {
            if (HasAnyResource())
            {
                cave.data.AddToContainersWithResource(ResourceSpec, this);
            }
        }

        /// <summary>
        /// Subclasses refresh their own state here after every change to the resource or quantity.
        /// </summary>
        public abstract void UpdateContainer();
    }
}
