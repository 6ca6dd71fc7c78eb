/*
 * Wraps a list of character IDs, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// ユニットキャラクターID
	/// </summary>
	public class UnitCharacterID
	{
		public List<int> CharacterID;

		public UnitCharacterID()
		{
			CharacterID = new List<int>();
		}
	}
}
