/*
 * Holds a sector's angle, which PlinkoWheel subtracts from the spin's final rotation.
 */
using UnityEngine;

namespace SolreTec.Plinko
{
    public class WheelSector: MonoBehaviour
    {
        public float Angle;
    }
}
