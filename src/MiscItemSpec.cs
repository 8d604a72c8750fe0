/*
 * Item asset that adds no data or behaviour beyond ItemSpec's label, description, icon and
 * resource link.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "MiscItemSpec", menuName = "Spec/Level/Items/Misc/Single")]
    public class MiscItemSpec : ItemSpec
    {
    }
}
