using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;

namespace org.ElvoMex.Tools.Anims.AnimCore
{
    /// <summary>
    /// An animation that can be played, stopped and reset, running on its Path.
    /// </summary>
    public abstract class AxAnim : MonoBehaviourTool
    {
        public abstract void Play();
        public abstract void Stop();
        public abstract void ResetThis();

        protected CPath CPathCreate() => CPath.Create();
    }
}
