using SolreTec;

namespace org.ElvoMex.Core.Cfg
{
    public static class GameCfg
    {
        /// <summary>
        /// This build is the mini-games cabinet.
        /// </summary>
        public static EGameType GameType => EGameType.MiniApps;
    }
}
