/*
 * Adds no behaviour and keeps the inherited keyword switching unchanged.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    {
    }
}
