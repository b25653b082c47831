// Stand-in for Photon PUN, the online game server: the room is local. Joining puts the player in a
// room with one opponent, whose score and "Dead" property change only when the host or a test sets
// them (the other player's part). A plain replacement written for this project from its calls.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Custom properties; a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public class PhotonPlayer
{
	public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props, ExitGames.Client.Photon.Hashtable expected = null, bool webForward = false)
	{
		foreach (var p in props) CustomProperties[p.Key] = p.Value;
	}

	public void SetScore(int score) { CustomProperties["score"] = score; }
	public int GetScore() { return CustomProperties["score"] is int s ? s : 0; }
}

public class Room { }

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer();
	public static PhotonPlayer[] otherPlayers = new PhotonPlayer[0];
	public static Room room;
	public static bool connected;

	public static bool ConnectUsingSettings(string gameVersion)
	{
		connected = true;
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!connected) return false;
		room = new Room();
		PhotonPlayer opponent = new PhotonPlayer();
		opponent.CustomProperties["Dead"] = "false";
		opponent.SetScore(0);
		otherPlayers = new[] { opponent };
		return true;
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		room = null;
		otherPlayers = new PhotonPlayer[0];
		return true;
	}
}
