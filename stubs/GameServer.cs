// Stand-in for the game server's connection: no server is reached. It holds the connection state
// and the room that the battle code reads; a disconnect, through the client or the protobuf server,
// is logged and ends IsConnecting.
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

public enum AvGameStatus { no_play, playing }

public class AvPlayerView
{
    public AvGameStatus game_status;
}

public class AvRoom
{
    public List<AvPlayerView> list_player_view = new List<AvPlayerView>();
}

public class AvClient
{
    public void MakeDisconnect()
    {
        Debug.Log("[Server] client disconnected");
        AvNetworkManager.Instance.IsConnecting = false;
    }
}

public class AvNetworkManager : SingletonMono<AvNetworkManager>
{
    readonly AvClient client = new AvClient();

    public bool enableProtobuf;

    public bool IsConnecting { get; set; }

    public AvRoom Room { get; set; } = new AvRoom();

    public bool IsEnableProtobuf() => enableProtobuf;

    public AvClient Client() => client;
}

public class ProtobufServerManager : SingletonMono<ProtobufServerManager>
{
    public void DisconnectToServer()
    {
        Debug.Log("[Server] protobuf server disconnected");
        AvNetworkManager.Instance.IsConnecting = false;
    }
}
