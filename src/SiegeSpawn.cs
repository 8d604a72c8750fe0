/*
 * Each frame, shows at most one of two portals for a cave. When cave.ShowReactor(true) holds, the
 * golem portal hides and the sieger portal shows only if a current situation in this cave is a
 * siege or mini siege. Otherwise, when cave.ShowReactor(false) holds, only the golem portal shows.
 * If neither holds, both hide.
 */
using UnityEngine;


namespace Game
{
    public class SiegeSpawn : MonoBehaviour
    {
        private Cave cave;

        [SerializeField] private GameObject golemPortal;
        [SerializeField] private GameObject siegerPortal;


        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;


        public void Init(Cave cave)
        {
            this.cave = cave;
        }

        /// <summary>
        /// Runs every frame and dereferences cave, so Init must have been called first.
        /// </summary>
        public void Update()
        {
            if (cave.ShowReactor(true))
            {
                golemPortal.SetActive(false);
                // The first siege or mini-siege situation in this cave ends both the search and
                // the update.
                foreach (SituationBase situationToCheck in Hub.situationsLogic.currentSituations)
                {
                    if (situationToCheck.cave == cave)
                    {
                        if (situationToCheck.situationSpec == Hub.situationSpecs.siege ||
                            situationToCheck.situationSpec == Hub.situationSpecs.miniSiege)
                        {
                            siegerPortal.SetActive(true);
                            return;
                        }
                    }
                }

                siegerPortal.SetActive(false);
                return;
            }

            if (cave.ShowReactor(false))
            {
                golemPortal.SetActive(true);
                siegerPortal.SetActive(false);
                return;
            }

            golemPortal.SetActive(false);
            siegerPortal.SetActive(false);
        }
    }
}
