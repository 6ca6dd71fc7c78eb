/*
 * Drives a custom shader on the UI Image of the same GameObject through material properties:
 * _ShaderSwitch turns the effect on or off, _StartTime records when it began and _SubTex_1 carries
 * an extra texture. StartAnimeWithStartTime sets the switch to 1. Update pushes each change of the
 * switch to the material and drops it back to 0 once the material reports _ShaderFinish equal to
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Story
{
	public class S3StoryV3ShaderController : MonoBehaviour
	{
    public enum ShaderParameterType
    {
      Float = 0,
      Int,
      Color,
      Colorarray,
    };

		public UnityEngine.UI.Image image;
		
		public UnityEngine.Sprite	Sub_image_1;
		public Texture	Sub_Texture_1;
		
		public int shaderswitch;
		int old_shaderswitch;

		#region StartTime
	
		public void StartAnimeWithStartTime()
		{
			shaderswitch = 1;

			if (null == image) return;
			image.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
			image.material.SetInt("_ShaderSwitch", shaderswitch);
		}
		#endregion

    /// <summary>
    /// Only Float and Int are applied; Color and Colorarray fall through to default and do nothing.
    /// The value is parsed with the current culture, and parsing throws if the text is not a
    /// number.
    /// </summary>
    public void SetParameter(string target , ShaderParameterType type , string value)
    {
      if (null == image) return;

      switch(type)
      {
        case ShaderParameterType.Float:
          {
            image.material.SetFloat(target, float.Parse(value));
            break;
          }
        case ShaderParameterType.Int:
          {
            image.material.SetInt(target, int.Parse(value));
            break;
          }
        default:
          {
            break;
          }
      }
    }

		#region LoadShader
		public void Install_Material(string shadername)
		{
      if (null == image) return;
      image.material = new Material(Shader.Find(shadername));
		}
		/// <summary>
		/// Clears the switch on the material before detaching it; with material set to null, the
		/// Image falls back to its default material.
		/// </summary>
		public void Remove_Material()
		{
			if (null == image) return;

			if (1 == this.shaderswitch)
			{
				this.shaderswitch = 0;
				if (null != image.material) image.material.SetInt("_ShaderSwitch", this.shaderswitch);
			}

			if (null != image.material)
			{
				UnityEngine.Debug.Log("Remove_Material if( null != image.material)");

				image.material = null;
			}
		}
		public void Install_SubTexture_1_by_ResourcePath(string pathname)
		{
			if (null == image) return;
			this.Sub_image_1 = Resources.Load<UnityEngine.Sprite>(pathname);
			this.Sub_Texture_1 = this.Sub_image_1.texture;
			image.material.SetTexture("_SubTex_1", this.Sub_Texture_1);
		}
		#endregion

		/// <summary>
		/// Most methods return early when this GameObject has no Image.
		/// </summary>
		void Awake()
		{
			image = this.GetComponent<UnityEngine.UI.Image>();
			shaderswitch = 0;
			old_shaderswitch = 0;

			if (null != image) image.material.SetInt("_ShaderSwitch", shaderswitch);
		}
		
		void Update()
		{
			if (null == image) return;

			if (old_shaderswitch != shaderswitch)
			{
				old_shaderswitch = shaderswitch;
				image.material.SetInt("_ShaderSwitch", shaderswitch);
			}

			// Resetting here leaves old_shaderswitch at 1, so the next Update sees the change and
			// writes 0 to the material.
			if (1 == shaderswitch) if (null != image.material) if (1 == image.material.GetInt("_ShaderFinish")) shaderswitch = 0;
    }
	}
}
