/*
 * Fades a ParticleSystem by setting the main module's start colour to white with a chosen alpha,
 * so only particles emitted after a change take the new alpha. Effect_ReTrans performs the stepped
 * fade, and the two Fade coroutines run it with a fixed target and wait for it to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemController : BaseObjectController {

    public ParticleSystem ps;

    const float time_clip_effect = 0.01f;

	// Use this for initialization
	void Awake () {
        ps = this.GetComponent<ParticleSystem>();
	}



    public void SetInvisible(){
        var main = ps.main;
        main.startColor = new Color(1, 1, 1, 0);
    }


    public void SetVisible(){
        var main = ps.main;
        main.startColor = new Color(1, 1, 1, 1);
    }

    public void SetTrans(float Target){
        var main = ps.main;
        main.startColor = new Color(1, 1, 1, Target);
    }



    public IEnumerator FadeInPartly(float target, float fadetime = 1f)
    {
        yield return StartCoroutine(Effect_ReTrans(target, fadetime));
    }

    public IEnumerator FadeOutFromCurrent(float fadetime = 1f)
    {
        yield return StartCoroutine(Effect_ReTrans(0f, fadetime));
    }


    public IEnumerator Effect_ReTrans(float Target, float Time = 0f)
    {
        var main = ps.main;
        // Steps last about 0.01 seconds of requested time, so a 1-second fade is split into
        // roughly 100 equal alpha increments.
        int num_clip = (int)(Time / time_clip_effect);

        if (num_clip < 1) num_clip = 1;

        // Zero time sets the alpha at once; the floor of 1 step above matters only for positive
        // times shorter than one step.
        if (0f == Time)
        {
            main.startColor = new Color(1f, 1f, 1f, Target);
            yield break;
        }

        float a_clip = (Target - main.startColor.color.a) / (num_clip);
        for(int i=0;i<num_clip;i++)
        {
            main.startColor = new Color(1, 1, 1, main.startColor.color.a + a_clip);
            // WaitForSeconds resumes on a later frame, so each step lasts at least one frame and
            // the real duration grows with the step count.
            yield return new WaitForSeconds(0.001f);
        }

        // The last write sets Target exactly, discarding any rounding left by the increments.
        main.startColor = new Color(1f, 1, 1, Target);
    }
}
