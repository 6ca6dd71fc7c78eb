/*
 * Base for mission endpoints; it adds no parsing of its own, only the UID header.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

using Data;
using fentaNor;

namespace Network
{
	public class MissionBaseAPI : BaseAPI
	{
		public MissionBaseAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
		}

	}
}
