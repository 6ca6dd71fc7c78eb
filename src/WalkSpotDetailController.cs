/*
 * Runs LINQ queries over a fixed list and logs the results as errors, builds a two-element array
 * of a generic type, and waits on a condition that already holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using fentaNor;
using UnityEngine;
using UnityEngine.UI;

public class WalkSpotDetailController : MonoBehaviour
{
	private void Start()
	{
	}

	public void QueryTest()
	{
		List<int> List = new List<int> { 1, 84, 95, 95, 40, 6 };
		IEnumerable<int> ListShow = List.Where(x => x % 2 == 0)
			.OrderBy(x => x)
			.Select(x => x * 3);
		
		IEnumerable<int> ListShow2 = List.Where(x => x % 2 == 0)
			.OrderBy(x => x)
			.Select(x => x * 3);
		
		// With the list 1, 84, 95, 95, 40, 6, these log True, False and True.
		Debug.LogError($"message:{List.All(x => x < 100)}", this);
		Debug.LogError($"message:{List.Any(x => x < 0)}", this);
		Debug.LogError($"message:{List.Contains(40)}", this);
		Debug.LogError($"this is line ************************:");

		List<object> LOb = List.Cast<object>().ToList();
		IEnumerable<int> distinct = List.Distinct();
		IEnumerable<int> ints = List.Intersect(ListShow);
	
		// Descending order reversed gives ascending order, so 1, 6, 40, 84, 95, 95 are logged in
		// turn.
		foreach (int i in List.OrderByDescending(x => x).Reverse())
		{
			Debug.LogError($"message:{i}", this);;
		}
	}

	public void FakeClass()
	{
		var array = new fakeclass<string, int, int>[]
		{
			new fakeclass<string, int, int>("りんご", 300, 13), 
			new fakeclass<string, int, int>("バナナ", 300, 0), 
		};
	}

	IEnumerator Test()
	{
		bool ifFlag = false;
		// The predicate is true from the start, so the wait ends at its first check.
		yield return new WaitUntil(() =>
		{
			return !ifFlag;
		});
	}

}
