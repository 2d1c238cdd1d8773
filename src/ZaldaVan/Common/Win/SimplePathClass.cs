/*
 * Base for classes that own an optional CPath and advance it by the given time; a null path is
 * skipped.
 */
using org.ElvoMex.Core.Path;

namespace ZaldaVan.Common.Win
{
    public abstract class SimplePathClass
    {
        protected CPath path;

        public void UpdateThis(float time)
        {
            path?.DoUpdate(time);
        }
    }
}
