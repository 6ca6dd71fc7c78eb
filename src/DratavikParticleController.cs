/*
 * Plays the trampoline, glide and landing particle bursts, and before the trampoline and landing
 * bursts picks one of three shared materials from a timing code. PlayTrampolinePSystem and
 * PlayLandPSystem both map timing 0, 1 and 2 to tram_justmat, tram_goodmat and tram_badmat. Any
 * other value leaves the renderers with the material they already had. Start caches the glide
 * system's main module and sets up a single-color gradient. PlayGlidePSystem and StopGlidePsystem
 * start and stop the glide system.
 */
using UnityEngine;
using fentaNor;
using DG.Tweening;
using Data;

public class DratavikParticleController : SingletonMonoBehaviour<DratavikParticleController>
{

	public ParticleSystem TramPSystem_1;
    public ParticleSystem TramPSystem_2;
    public ParticleSystem GlidePSystem;
    public ParticleSystem LandPSystem_1;
    public ParticleSystem LandPSystem_2;
    public ParticleSystem LandPSystem_1_2;
    public ParticleSystem LandPSystem_2_2;

	public Material tram_justmat;
	public Material tram_goodmat;
	public Material tram_badmat;

	/// <summary>
	/// Sequence built by the latest PlayTrampolinePSystem call; each call replaces it with a new
	/// one.
	/// </summary>
	Sequence tramseq;
	Sequence glideseq;

	/// <summary>
	/// Set to single-color mode in Start; PlayGlidePSystem resets its color to white on each play.
	/// </summary>
	ParticleSystem.MinMaxGradient glidePSColor;
	/// <summary>
	/// Copy of the glide system's main module, taken once in Start.
	/// </summary>
	ParticleSystem.MainModule glidePSMain;

	void Start()
	{
		glidePSColor = new ParticleSystem.MinMaxGradient();
		glidePSColor.mode = ParticleSystemGradientMode.Color;
		glidePSMain = GlidePSystem.main;
	}

	/// <summary>
	/// For timing 0 both TramPSystem_1 and TramPSystem_2 play, giving a double burst; for 1 or 2
	/// only TramPSystem_1 plays, with the good or bad material.
	/// </summary>
	public void PlayTrampolinePSystem(int timing)
	{
		switch(timing)
		{
			case 0://jyaat
				TramPSystem_1.GetComponent<Renderer>().material = tram_justmat;
				break;
			case 1://chokusen
				TramPSystem_1.GetComponent<Renderer>().material = tram_goodmat;
				break;
			case 2://naname
				TramPSystem_1.GetComponent<Renderer>().material = tram_badmat;
				break;
		}

        // The Play calls are queued as callbacks on a new DOTween sequence. For timing 0 a second
        // callback is appended, so TramPSystem_2 starts right after TramPSystem_1.
        tramseq = DOTween.Sequence()
            .AppendCallback(() =>
            {
                TramPSystem_1.Play();
            });

        if (timing == 0)//jyaat
        {
            tramseq
                .AppendCallback(() =>
                {
                    TramPSystem_2.Play();
                });
        }
    }

    public void PlayGlidePSystem()
    {
        glidePSColor.color = Color.white;
        GlidePSystem.Play ();
    }

    public void StopGlidePsystem()
    {
       // glideseq is replaced with an empty sequence before the stop. Stop with default arguments
       // ends emission, so particles already emitted live out their lifetime.
       glideseq = DOTween.Sequence ();
       GlidePSystem.Stop ();
    }

    /// <summary>
    /// Uses the same timing-to-material mapping as the trampoline and applies it to all four
    /// landing systems, which then play together. An unmatched timing plays them with whatever
    /// material they last had.
    /// </summary>
    public void PlayLandPSystem(int timing)
    {
        switch(timing)
        {
            case 0://jyaat
                LandPSystem_1.GetComponent<Renderer>().material = tram_justmat;
                LandPSystem_2.GetComponent<Renderer>().material = tram_justmat;
                LandPSystem_1_2.GetComponent<Renderer>().material = tram_justmat;
                LandPSystem_2_2.GetComponent<Renderer>().material = tram_justmat;
                break;
            case 1://chokusen
                LandPSystem_1.GetComponent<Renderer>().material = tram_goodmat;
                LandPSystem_2.GetComponent<Renderer>().material = tram_goodmat;
                LandPSystem_1_2.GetComponent<Renderer>().material = tram_goodmat;
                LandPSystem_2_2.GetComponent<Renderer>().material = tram_goodmat;
                break;

            case 2://naname
                LandPSystem_1.GetComponent<Renderer>().material = tram_badmat;
                LandPSystem_2.GetComponent<Renderer>().material = tram_badmat;
                LandPSystem_1_2.GetComponent<Renderer>().material = tram_badmat;
                LandPSystem_2_2.GetComponent<Renderer>().material = tram_badmat;
                break;
        }

        LandPSystem_1.Play();
        LandPSystem_2.Play();
        LandPSystem_1_2.Play();
        LandPSystem_2_2.Play();
    }

}
