/*
 * Moves the first two app entries from the common table to the side table for the horizontal
 * layout.
 */
using UnityEngine;

namespace Crosspromo
{
    public class HorizontalLayoutHack : MonoBehaviour
    {
        public GameObject CommonAppsTable;
        public GameObject SideAppsTable;

        public void MoveTwoAppsToSideTable()
        {
            if (CommonAppsTable.transform.childCount >= 2)
            {
                // Index 0 is used twice because after the first move the former second child
                // becomes index 0. With fewer than two children nothing moves.
                CommonAppsTable.transform.GetChild(0).SetParent(SideAppsTable.transform);
                CommonAppsTable.transform.GetChild(0).SetParent(SideAppsTable.transform);
            }
        }
    }
}
