/*
 * Test hooks that load an asset by name through V2ResourceManager and, in the load callback, cast
 * the result to AudioClip and hand it to AudioManager for BGM, sound-effect or voice playback.
 * Playback always happens inside the callback, so each public method returns before anything is
 * heard. voice2 links PlayVoice2 to StopVoice2. PlayVoiceCoroutine turns the callback into a wait
 * by polling a flag each frame.
 */
using AudioSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using V2Load;

public class AudioPlayTest : MonoBehaviour
{
	[SerializeField]
	private string bgmFileName;

	[SerializeField]
	private string seFileName;

	[SerializeField]
	private string voiceFileName;

	/// <summary>
	/// Assigned only inside PlayVoice2's load callback, so StopVoice2 passes null until that
	/// callback has run.
	/// </summary>
	AudioSource voice2;

	[SerializeField]
	private string coutineTestFile;

	public void PlayBgm()
	{
		V2ResourceManager.Instance.GetObject(
			filename: bgmFileName,
			callback: (obj) => AudioManager.Instance.PlayBgm((AudioClip)obj, false),
			loadPerm: true
		);
	}

	public void PlaySe()
	{
		string path = "testSe";
		V2ResourceManager.Instance.GetObject(
			filename: path,
			callback: (obj) => AudioManager.Instance.PlaySe(se: (AudioClip)obj)
		);
	}

	public void PlayVoice()
	{
		string path = "testVoice";
		V2ResourceManager.Instance.GetObject(
			filename: path,
			callback: (obj) => AudioManager.Instance.PlayVoice((AudioClip)obj)
		);
	}

	public void PlayVoice2()
	{
		string path = AudioManager.GetVoiceFileName(200, 1, 2);
		V2ResourceManager.Instance.GetObject(
			filename: path,
			callback: (obj) =>
			{
				voice2 = AudioManager.Instance.PlayVoice((AudioClip)obj, () => Debug.Log("PlayVoice2のコールバックです！"));
			}
		);
	}

	public void StopVoice2()
	{
		AudioManager.Instance.StopVoice(voice2, complete: () => Debug.Log("StopVoice2のコールバックです！"));
	}

	public void BGM_Stop_And_Play_Test()
	{
		V2ResourceManager.Instance.GetObject(
			filename: "heion2_bgm",
			callback: (obj) => AudioManager.Instance.StopBgm(false, () =>
				{
					AudioManager.Instance.PlayBgm((AudioClip)obj, true);
				})
		);
	}

	public void PlayVoiceRandom()
	{
		List<string> paths = new List<string>();

		paths.Add(AudioManager.GetVoiceFileName(100, 1, 1));
		paths.Add(AudioManager.GetVoiceFileName(100, 1, 2));
		paths.Add(AudioManager.GetVoiceFileName(100, 1, 3));
		paths.Add(AudioManager.GetVoiceFileName(200, 1, 1));
		paths.Add(AudioManager.GetVoiceFileName(300, 1, 1));
		paths.Add(AudioManager.GetVoiceFileName(300, 1, 2));

		// Random.Range with int arguments excludes the upper bound, so target falls in 0 to 5 for
		// these six entries.
		int target = Random.Range(0, paths.Count);

		V2ResourceManager.Instance.GetObject(
			filename: paths[target],
			callback: (obj) => AudioManager.Instance.PlayVoice((AudioClip)obj)
		);

	}

	public void PlayVoiceCo()
	{
		StartCoroutine(PlayVoiceCoroutine());
	}

	public IEnumerator PlayVoiceCoroutine()
	{
		// Set by the load callback; WaitUntil checks it once per frame, so the code below runs
		// only after target has been assigned.
		bool isDlFinish = false;

		AudioClip target = null;

		V2ResourceManager.Instance.GetObject(
			filename: coutineTestFile,
			callback: (obj) =>
			{
				target = (AudioClip)obj;
				isDlFinish = true;
			}
		);

		yield return new WaitUntil(() => isDlFinish);

		AudioManager.Instance.PlayVoice(target);

		Debug.Log("ボイスの再生が完了しました");

		yield return null;
	}
}
