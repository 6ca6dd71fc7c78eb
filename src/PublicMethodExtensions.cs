using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The GameObject helpers of PublicMethodForAll and PublicMethodStory in the form their callers
/// write them: obj.SetActiveIfExists(...), obj.GetNextOnly().
/// </summary>
public static class PublicMethodExtensions
{
    public static void SetActiveIfExists(this GameObject Obj, bool Status)
    {
        PublicMethodForAll.SetActiveIfExists(Obj, Status);
    }

    public static List<GameObject> GetNextOnly(this GameObject obj)
    {
        return PublicMethodStory.GetNextOnly(obj);
    }
}
