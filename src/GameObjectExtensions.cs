using UnityEngine;

/// <summary>
/// PublicMethodStory.SetActiveIfExists in the extension form that PlayerRankController calls.
/// </summary>
public static class GameObjectExtensions
{
	public static void SetActiveIfExists(this GameObject Obj, bool Status)
	{
		PublicMethodStory.SetActiveIfExists(Obj, Status);
	}
}
