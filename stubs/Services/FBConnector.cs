// Stand-in for the game's Facebook share service (Facebook SDK, which isn't here): nothing is shared.
using UnityEngine;

public class FBConnector
{
	static FBConnector theInstance;
	public static FBConnector instance { get { return theInstance ?? (theInstance = new FBConnector()); } }

	public void FBShareGame() { Debug.Log("FBConnector.FBShareGame: no Facebook here, nothing shared"); }
}
