namespace org.ElvoMex.Core
{
    /// <summary>
    /// Handlers of model and FSM events, by the number of arguments they take.
    /// </summary>
    public delegate void DEventMethod();
    public delegate void DEventMethod<in T>(T arg);
    public delegate void DEventMethod<in T1, in T2>(T1 arg1, T2 arg2);
    public delegate void DEventMethod<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);
}
