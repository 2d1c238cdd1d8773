/*
 * Pool of PlinkoBall items; GameLogic draws balls from it with GetItem.
 */
using org.ElvoMex.Core;

namespace SolreTec.Plinko
{
    public class BallsPool : ObjectPool<PlinkoBall>
    {
    }
}
