/*
 * Pool type for OutUIHint items; all behaviour comes from ObjectPool.
 */
using UnityEngine;

namespace SolreTec.Plinko
{
    public class OutUIPool : ObjectPool<OutUIHint>
    {
    }
}
