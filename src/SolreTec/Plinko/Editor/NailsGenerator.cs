/*
 * Declares a component with no members, marked with ExecuteInEditMode so it also runs in the
 * editor.
 */
using UnityEngine;

namespace SolreTec.Plinko.Editor
{
    [ExecuteInEditMode]
    public class NailsGenerator : MonoBehaviour
    {
    }
}
