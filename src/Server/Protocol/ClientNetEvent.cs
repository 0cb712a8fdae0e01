namespace Server.Protocol
{
    /// <summary>
    /// The commands that the client sends to the game server.
    /// </summary>
    public enum ClientNetEvent
    {
        CMD_SPR_CHAT = 157,
        CMD_SPR_ENTER_HUANYING = 1200,
    }
}
