namespace FenneLia.Components
{
    /// <summary>
    /// An object that ObjPool hands out and takes back. IsUsed marks it as taken, and the pool
    /// calls Reused when it hands it out and Released when it takes it back.
    /// </summary>
    public interface IPoolable
    {
        bool IsUsed { get; }
        void Reused();
        void Released();
    }
}
