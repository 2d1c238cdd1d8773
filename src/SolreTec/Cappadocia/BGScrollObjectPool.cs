/*
 * Closes ObjectPool over BGScrollObject, giving BGObjectsLayer.Pools a non-generic type.
 */
using org.ElvoMex.Core;

namespace SolreTec.Cappadocia
{
    public class BGScrollObjectPool : ObjectPool<BGScrollObject>
    {
    }
}
