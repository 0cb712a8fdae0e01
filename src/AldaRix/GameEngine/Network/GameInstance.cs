using AldaRix.GameEngine.Logic;
using GameServer;
using Server.Data;
using Server.Protocol;

namespace AldaRix.GameEngine.Network
{
    public static class GameInstance
    {
        public static readonly GameClient Game = new GameClient();
    }

    /// <summary>
    /// The client's requests to the game server, each sent with the role's ID first.
    /// </summary>
    public class GameClient
    {
        public void SpriteSendChat(int index, string toRoleName, string token, string text, ChatType chatType)
        {
            RoleData roleData = Global.Data.roleData;
            GameConnection.Send((int)ClientNetEvent.CMD_SPR_CHAT, roleData.RoleID.ToString(), roleData.RoleName, index.ToString(), toRoleName, token, text, ((int)chatType).ToString());
        }

        /// <summary>
        /// The answer to the cross-server countdown: 0 enter now, 1 later.
        /// </summary>
        public void EnterHuanYing(int choice)
        {
            GameConnection.Send((int)ClientNetEvent.CMD_SPR_ENTER_HUANYING, Global.Data.RoleID.ToString(), choice.ToString());
        }
    }
}
