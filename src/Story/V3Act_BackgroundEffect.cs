/*
 * Runs the story command that starts and stops background effects. Act first waits for every used
 * character to stop moving, then reads an effect value and time from the command. It then either
 * installs a timed shader on the middle background image or starts a long effect on the shared
 * background shader image. Long effects run as coroutines on master and loop while
 * master.Flag_is_BackgroundLongEffect is 1, keeping Flag_is_BackgroundLongEffect_Busy at 1 until
 * they exit. A Stop command clears the first flag, and the loops notice this at their next check.
 * Act holds master.Flag_Story_Busy at 1 until it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using V2Load;
using UnityEngine.UI;

namespace Story
{
	/// <summary>
	/// Command handler tagged with the Type string BackgroundEffect; SetUpShaderPointer and the
	/// shader helpers it calls are inherited.
	/// </summary>
	public class V3Act_BackgroundEffect : V3Act_Effect
	{
        public V3Act_BackgroundEffect(S3StoryV3Manager master) : base(master)
		{
			Type = "BackgroundEffect";
		}

        /// <summary>
        /// Cycles the three sub-images in the order 1, 2, 3, 1 and so on, showing the next one and
        /// hiding the previous after each wait of a third of StoryTimingRate, so with a rate of 1 a
        /// full cycle takes about one second. The stop flag is checked after every wait, so a stop
        /// takes effect within one step. Busy is set again each round and cleared only when the
        /// loop exits.
        /// </summary>
        public IEnumerator BackgroundEmphasizeEffect()
		{
			master.Flag_is_BackgroundLongEffect_Busy = 1;

			// Image 1 is shown before the first wait so that an image is already up while the loop
			// starts.
			master.Objects.BackgroundShader_SubImage_1.SetVisible(false);

			//Board
			while (master.Flag_is_BackgroundLongEffect == 1)
			{
				master.Flag_is_BackgroundLongEffect_Busy = 1;

				yield return new WaitForSeconds(master.StoryTimingRate*0.33f);

				if (master.Flag_is_BackgroundLongEffect == 0)
				{
					break;
				}
				master.Objects.BackgroundShader_SubImage_2.SetVisible(false);
				master.Objects.BackgroundShader_SubImage_1.SetInvisible(false);

				yield return new WaitForSeconds(master.StoryTimingRate*0.33f);

				if (master.Flag_is_BackgroundLongEffect == 0)
				{
					break;
				}

				master.Objects.BackgroundShader_SubImage_3.SetVisible(false);
				master.Objects.BackgroundShader_SubImage_2.SetInvisible(false);

				yield return new WaitForSeconds(master.StoryTimingRate*0.33f);

				if (master.Flag_is_BackgroundLongEffect == 0)
				{
					break;
				}

				master.Objects.BackgroundShader_SubImage_1.SetVisible(false);
				master.Objects.BackgroundShader_SubImage_3.SetInvisible(false);

			}

			master.Flag_is_BackgroundLongEffect_Busy = 0;

			yield break;

		}
        /// <summary>
        /// Fades sub-image 1 partly in, up to 0.787, over StoryTimingRate times MoyaTime; for
        /// example, a rate of 1 and MoyaTime 2 give a two-second fade. It then only polls the stop
        /// flag. The fade itself is not interrupted by the flag, so a stop during the fade is seen
        /// only after it ends.
        /// </summary>
        public IEnumerator BackgroundMoyaEffect(float MoyaTime)
		{

			master.Flag_is_BackgroundLongEffect_Busy = 1;
			//Board
			yield return master.StartCoroutine(master.FadeInPartly(master.Objects.BackgroundShader_SubImage_1.img,(float)0.787,master.StoryTimingRate * MoyaTime));

			while (master.Flag_is_BackgroundLongEffect == 1)
			{
				yield return new WaitForSeconds(master.StoryTimingRate*0.33f);
			}

			master.Flag_is_BackgroundLongEffect_Busy = 0;
			yield break;

		}
        /// <summary>
        /// Pulses sub-image 1 by fading it in and out alternately, each fade lasting a third of
        /// StoryTimingRate, and checks the stop flag after each fade.
        /// </summary>
        public IEnumerator BackgroundYugeEffect()
		{

			master.Flag_is_BackgroundLongEffect_Busy = 1;
			//Board
			while (master.Flag_is_BackgroundLongEffect == 1)
			{
				master.Flag_is_BackgroundLongEffect_Busy = 1;
				yield return master.StartCoroutine(master.FadeIn(master.Objects.BackgroundShader_SubImage_1.img,master.StoryTimingRate * 0.33f));
			
				if (master.Flag_is_BackgroundLongEffect == 0)
				{
					break;
				}
				yield return master.StartCoroutine(master.FadeOut(master.Objects.BackgroundShader_SubImage_1.img,master.StoryTimingRate * 0.33f));

				if (master.Flag_is_BackgroundLongEffect == 0)
				{
					break;
				}
			}

			master.Flag_is_BackgroundLongEffect_Busy = 0;
			yield break;

		}
        /// <summary>
        /// Runs one BackgroundEffect command. Arg[0] selects TimeEffect or LongEffect and Arg[1]
        /// names the shader or the long effect, while Arg[3] and Arg[4] give the effect value and
        /// time. In all paths the switch falls through to clearing Flag_Story_Busy.
        /// </summary>
        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{

			//################################################_Minimum Setting_##################################################//
			master.Flag_Story_Busy = 1;
			DebugPrint(command);

			V3StoryCharacterUnit CharacterUnit = null;
			// Polls every 0.025 of StoryTimingRate until each used character has finished moving,
			// so the effect does not start mid-move; unused units are skipped.
			for (int i = 0; i < master.Objects.Characters.Count; i++)
			{
				CharacterUnit = master.Objects.Characters[i];
				//如果这个Unit没有没有使用的话，不需要进一步动作,直接跳过
				if (CharacterUnit.Flag_Used == 0)
				{
					continue;
				}
				if (Util.isDebug)
				{
					Debug.Log("Commeand Check:" + CharacterUnit.CharaNameID + ", command=" + command.Command + "," + command.Arg[0] + "; Flag=" + CharacterUnit.Flag_Is_Character_Moving);
				}
				//얼굴 이동 명령 Busy라면 완료될때까지 기다린다.
				if (CharacterUnit.Flag_Is_Character_Moving == 1)
				{
					while (CharacterUnit.Flag_Is_Character_Moving == 1)
					{
						yield return new WaitForSeconds(master.StoryTimingRate*0.025f);
					}
				}
			}

			//################################################_Local Parameter Setting_##################################################//
			V3StoryBackgroundUnit Background = null;
			Background = master.Objects.Background_Mid;
			// An empty Arg[3] or Arg[4] gives 0 without parsing; other values go through
			// Parse_Float_Parameter with the bounds and defaults passed here.
			float EffectValue = string.IsNullOrEmpty(command.Arg[3])?0:Parse_Float_Parameter(command.Arg[3], 0.9f, 0.1f, 0.5f, "*");
			float EffectTime = string.IsNullOrEmpty(command.Arg[4])?0: Parse_Float_Parameter(command.Arg[4], 10, 0.1f, 0.5f, "*");
			//逻辑上（灭背景／默认BackgroungShaderImage)
			ImageController BackgroundShaderImage = null;
			// Long effects work on this shared shader image, while TimeEffect works on the middle
			// background's own image.
			BackgroundShaderImage = master.Objects.BackgroundShader;


			//################################################_BackgroundEffect_Part_##################################################//

			switch (command.Arg[0])
			{
			case "TimeEffect":
			
				if(string.IsNullOrEmpty(command.Arg[1]))
				{
					if(Util.isDebug)
					{
						Debug.Log ("<color=\"red\">V3Act_BackgroundEffect: Arg2 no meaning</color>");
					}
					break;
				}
               
                // A nonzero result from SetUpShaderPointer means failure, and the command then
                // ends with no effect.
                if (SetUpShaderPointer(Background.Background_Image) != 0)
                {
                    if (Util.isDebug)
                    {
                        Debug.Log("<color=\"red\">V3Act_BackgroundEffect: SetUpShaderPointer Failed</color>");
                    }
                    break;
                }
                // Waits until the shader named in Arg[1] is installed with the parsed value and
                // time before the command ends.
                yield return shader.StartCoroutine(InstallShaderToImage(command.Arg[1],EffectValue,EffectTime,null));
			

			if (Util.isDebug) {
				Debug.Log("<color=\"red\">TimeEffect:Test Shader Switch"+shader.shaderswitch+"</color>"); }
			
			break;

		case "LongEffect":
				if(string.IsNullOrEmpty(command.Arg[1]))
				{
					if(Util.isDebug)
					{
						Debug.Log ("<color=\"red\">V3Act_BackgroundEffect: Arg2 no meaning</color>");
					}
					break;
				}
				switch(command.Arg[1])
				{
				case "Sakura":
                        if (SetUpShaderPointer(BackgroundShaderImage) != 0)
                        {
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"red\">V3Act_BackgroundEffect: SetUpShaderPointer Failed</color>");
                            }
                            break;
                        }
                    // Sakura and Rain only raise the long-effect flag and activate their particle
                    // object; a later Stop clears the flag.
                    master.Flag_is_BackgroundLongEffect = 1;
						master.Objects.BackgroundEffect_Sakura_3rd.SetActive(true);
						master.Objects.BackgroundEffect_Sakura_3rd.GetComponent<ParticleSystemController>().SetVisible();

					break;
				case "Rain":

                        if (SetUpShaderPointer(BackgroundShaderImage) != 0)
                        {
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"red\">V3Act_BackgroundEffect: SetUpShaderPointer Failed</color>");
                            }
                            break;
                        }
                        master.Flag_is_BackgroundLongEffect = 1;
						master.Objects.BackgroundEffect_Rain_3rd.SetActive(true);
						master.Objects.BackgroundEffect_Rain_3rd.GetComponent<ParticleSystemController>().SetVisible();

					break;
				case "Emphasize":
                        if (SetUpShaderPointer(BackgroundShaderImage) != 0)
                        {
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                            }
                            break;
                        }

                        master.Flag_is_BackgroundLongEffect = 1;

                        // All three images must be loaded before BackgroundEmphasizeEffect starts
                        // cycling them, so each load is awaited in turn.
                        yield return master.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage("concentrate_01", master.Objects.BackgroundShader_SubImage_1.img, 0));
                        yield return master.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage("concentrate_02", master.Objects.BackgroundShader_SubImage_2.img, 0));
                        yield return master.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage("concentrate_03", master.Objects.BackgroundShader_SubImage_3.img, 0));
                        // Started without yield, so Act returns while the cycle keeps running
                        // until Stop.
                        master.StartCoroutine(BackgroundEmphasizeEffect());
                        BackgroundShaderImage.gameObject.SetActive(true);

					break;
				case "WhiteMoya":
                        if (SetUpShaderPointer(BackgroundShaderImage) != 0)
                        {
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                            }
                            break;
                        }

                        master.Flag_is_BackgroundLongEffect = 1;

						if (master.Flag_Low_Quality == 0)
						{
                            BackgroundShaderImage.gameObject.SetActive(true);
                            // The image is loaded into sub-image 1 before the Moya coroutine fades
                            // it, and that coroutine is not awaited.
                            yield return master.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage("low_moya", master.Objects.BackgroundShader_SubImage_1.img, 0));
                            master.StartCoroutine(BackgroundMoyaEffect(EffectTime));
						}
						else
						{
                            BackgroundShaderImage.gameObject.SetActive(true);
                            yield return master.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage("low_moya", master.Objects.BackgroundShader_SubImage_1.img, 0));
                            master.StartCoroutine(BackgroundMoyaEffect(EffectTime));
						}

					break;
					case "Stop":
                        if (SetUpShaderPointer(BackgroundShaderImage) != 0)
                        {
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"red\">V3Act_BackgroundEffect: SetUpShaderPointer Failed</color>");
                            }
                            break;
                        }
                        // The flag is cleared first so that running long-effect loops exit at
                        // their next check; stopping the long effect and removing the shader are
                        // then awaited one after the other.
                        master.Flag_is_BackgroundLongEffect = 0;
                        yield return master.StartCoroutine(StopBackgroundLongEffect());
                        yield return shader.StartCoroutine(StopShaderOnImage());
                        break;
                default:
                    if (Util.isDebug)
                    {
                        Debug.Log("<color=\"red\">V3Act_BackgroundEffect: effect name NO MEANING </color>");
                    }
                    break;
				}

					break;
			// An unknown Arg[0] only logs in debug builds, and the command still ends normally.
			default:
				if (Util.isDebug)
				{
					Debug.Log ("<color=\"red\">V3Act_BackgroundEffect: Arg1 no meaning</color>");
				}
				break;
			}
			//################################################_Master Flag_Setting_##################################################//
			master.Flag_Story_Busy = 0;

			yield break;
		}
	}
}
