/*
 * Pool type for BGScrollObjectT items; it adds no members to ObjectPool.
 */
namespace SolreTec.Tower
{
    public class BGScrollObjectPoolT : ObjectPool<BGScrollObjectT>
    {
    }
}
