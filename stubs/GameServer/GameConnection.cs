// Stand-in for the game server and the client's connection to it (not rebuilt), in process: it
// keeps each request that the client's network code sends, in the order sent, for a run or a test
// to read.
using System.Collections.Generic;

namespace GameServer
{
    public class GameRequest
    {
        public int CmdID;
        public string[] Fields;
    }

    public static class GameConnection
    {
        public static readonly List<GameRequest> Requests = new List<GameRequest>();

        public static void Send(int cmdID, params string[] fields)
        {
            Requests.Add(new GameRequest { CmdID = cmdID, Fields = fields });
        }
    }
}
