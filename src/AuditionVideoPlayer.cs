/*
 * Selects one of three AuditionSpecialMoviePlayer instances by type and forwards prepare, one-shot
 * and loop calls to it. Start prepares the player for the type set at that moment, so a type
 * chosen later with SetType is only prepared if Prepare is called again. Stopping does not depend
 * on type: StopLoop stops the loops of all three players.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class AuditionVideoPlayer : MonoBehaviour
{
    public enum Type
    {
        Steady      = 1,
        Groovy      = 2,
        Stardust    = 3,
        /// <summary>
        /// The fever names are aliases with the same values as the base names, so the switches
        /// below handle them too; UNKNOWN matches no case, and every type-based call then does
        /// nothing.
        /// </summary>
        UNKNOWN         = 0,            // 連勝フィーバーなし
        STEADY_FEVER    = Steady,
        GROOVY_FEVER    = Groovy,
        STARDUST_FEVER  = Stardust,
    }

    [SerializeField] private Type type;

  	[Header("Video Clips Groovy")]
	[SerializeField] private AuditionSpecialMoviePlayer groovy;

	[Header("Video Clips Stardust")]
	[SerializeField] private AuditionSpecialMoviePlayer stardust;

	[Header("Video Clips Steady")]
	[SerializeField] private AuditionSpecialMoviePlayer steady;

    // Use this for initialization
    void Start()
    {
        Init();
    }

  public void SetType(Type t)
  {
    this.type = t;
  }
    
	[ContextMenu("PlaySequence")]
	public void PlaySequence()
	{
		switch (type)
		{
			case Type.Groovy:
				{
					groovy.PlayOneShot();
                    groovy.PlayLoop();
                }
				break;
			case Type.Stardust:
				{
					stardust.PlayOneShot();
                    stardust.PlayLoop();
                }
				break;
			case Type.Steady:
				{
					steady.PlayOneShot();
                    steady.PlayLoop();
                }
				break;
		}
	}

    [ContextMenu("Init")]
    void Init()
    {
        Prepare();
    }

    [ContextMenu("Play")]
    void Play()
    {
		switch (type)
		{
			case Type.Groovy:
				{
					groovy.PlayOneShot();
				}
				break;
			case Type.Stardust:
				{
					stardust.PlayOneShot();
				}
				break;
			case Type.Steady:
				{
					steady.PlayOneShot();
				}
				break;
		}
    }

    public void PlayLoop()
    {
		switch (type)
		{
			case Type.Groovy:
				{
					groovy.PlayLoop();
				}
				break;
			case Type.Stardust:
				{
					stardust.PlayLoop();
				}
				break;
			case Type.Steady:
				{
					steady.PlayLoop();
				}
				break;
		}

	}



  public void Prepare()
  {
		switch (type)
		{
			case Type.Groovy:
				{
					groovy.Prepare();
				}
				break;
			case Type.Stardust:
				{
					stardust.Prepare();
				}
				break;
			case Type.Steady:
				{
					steady.Prepare();
				}
				break;
		}
	}

	[ContextMenu("StopLoop")]
	public void StopLoop()
	{
		groovy.StopLoop();
		stardust.StopLoop();
		steady.StopLoop();
	}

    [ContextMenu("StopAll")]
    public void StopAll()
    {
		StopLoop();
	}

  /// <summary>
  /// Builds a 32-bit ARGB render texture of the given size, names it and allocates it with Create.
  /// </summary>
  private RenderTexture CreateRenderTexure(string texture_name, int width, int height)
  {
    RenderTexture rt = null;
    rt = new RenderTexture(width, height, -1, RenderTextureFormat.ARGB32);
    if (rt) {
      rt.name = texture_name;
      rt.Create();
    }
    return rt;
  }

  /// <summary>
  /// Detaches the rendered texture from the RawImage on the same object and from the VideoPlayer;
  /// the texture itself is destroyed only when destroy_image is true, otherwise just the references
  /// are cleared.
  /// </summary>
  private void DestroyVideoPlayerRender(VideoPlayer vp, bool destroy_image=false)
  {
    if (vp != null) {
      RawImage img = vp.GetComponent<RawImage>();
      if (img) {
        if (destroy_image && img.texture != null) {
          Destroy(img.texture);
        }
        img.texture = null;
      }
      vp.targetTexture = null;
    }
  }
}
