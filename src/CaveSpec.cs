/*
 * Designer asset for one cave: its layout, door costs, workers granted, friendliness, shortcut,
 * which situations may occur, mine resources and reactor setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "CaveSpec", menuName = "Spec/Level/Caves/Single")]
    public class CaveSpec : BaseSpec
    {
        [Header("Layout")]
        public CaveLayoutSpec caveLayoutSpec;

        [Header("Values")]
        public List<ResourceSet> doorCosts;
        public int newWorkers = 0;

        /// <summary>
        /// CavesLogic includes only friendly caves when it lists explored caves for its resource
        /// searches and tremors.
        /// </summary>
        public bool friendly;

        public bool hasShortcut = false;
        public Sprite shortcutIcon;

        /// <summary>
        /// DamageWalls leaves a cave untouched unless this is set.
        /// </summary>
        public bool damageWalls;

        [Header("Situations")]
        public bool hasHeist;
        public bool hasSiege;
        public bool hasLava;

        [Header("Mines")]
        public List<ResourceSpec> mines;

        [Header("Reactor Pack")]
        public bool hasDarkReactor;
        public bool hasFriendlyReactor;
        public bool friendlyReactorBuilt;
        public DarkReactorSpec darkReactorSpec;
        public float darkReactorFactor;
    }
}
