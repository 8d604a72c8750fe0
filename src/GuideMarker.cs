/*
 * Tags an object with a string id that guide steps search for.
 */
using UnityEngine;

namespace Game
{
  public class GuideMarker : MonoBehaviour
  {
    public string id = "";
  }
}
