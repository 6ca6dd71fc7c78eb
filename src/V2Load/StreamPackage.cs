/*
 * A coroutine waits frame by frame for a WWW download, then on success copies the bytes into the
 * caller's StreamPackage; on error the package is left unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace V2Load
{
	public class StreamPackage
	{
		public byte[] FileStream;

		public StreamPackage()
		{
			FileStream = null;
		}
	}
	
	public static class OnlineFileSupport
	{
		public static IEnumerator ReadFileStreambyWWW(string filepath, StreamPackage streamPackage)
		{
			var www = new WWW(filepath);

			while (!www.isDone)
			{
				yield return 0;
			}

			if (string.IsNullOrEmpty(www.error) && www.isDone)
			{
				streamPackage.FileStream = www.bytes;
				yield return www.bytes;
				// This runs only if the coroutine is resumed after the yield above.
				www.Dispose();
				yield break;
			}
		}
	}
}
