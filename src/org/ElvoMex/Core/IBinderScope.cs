using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// Something that owns a model of its own, such as one player's seat.
    /// </summary>
    public interface IBinderScope
    {
        DynamicModel Model { get; }
    }
}
