/*
 * Opens the white background, shows the skill banner for four seconds, then hides it; a version
 * counter lets CloseFlow or a newer OpenFlow stop an earlier run at its next resume point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AuditionSkillBgWindow : MonoBehaviour
{
	[SerializeField]
	private S3UIChild whiteBg;
	[SerializeField]
	private GameObject skillObi_par;

	/// <summary>
	/// Raised by each OpenFlow and CloseFlow call; a running OpenFlow that finds a different value
	/// returns.
	/// </summary>
	private int openFlowVersion;


	public IEnumerator OpenFlow()
	{
		int version = ++openFlowVersion;
		yield return StartCoroutine(whiteBg.OpenCoroutine());
		if (version != openFlowVersion) yield break;

		skillObi_par.gameObject.SetActive(true);
		yield return new WaitForSeconds(4.0f);
		if (version != openFlowVersion) yield break;
		skillObi_par.gameObject.SetActive(false);

		yield return null;
	}

	public IEnumerator CloseFlow()
	{
		openFlowVersion++;
		skillObi_par.gameObject.SetActive(false);
		yield return null;
	}

	public void ClosewhiteBg()
	{
		whiteBg.Close();
	}

	public void OnSkipTap()
	{

	}

}
