// The games of the stand-in server. Each request section of a game gets that game's answer.
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public static class Games
    {
        public static void Play(Server server, PClientRequest request, PClientResponse response)
        {
        }
    }
}
