/*
 * Plays screen-wide story effects. Act first waits for every used character to stop moving, reads
 * an effect strength from Arg[3] and a duration from Arg[5], then dispatches on Arg[0] (TimeEffect
 * or LongEffect) and Arg[1] (the effect name). Short effects such as a full-screen shake or a
 * white flash run inside Act, while long effects start particles, shaders or image loops that
 * outlive it. The loops share two manager flags. Act sets Flag_is_GlobalLongEffect to 1 to run a
 * loop and to 0 on Stop, and a loop holds Flag_is_GlobalLongEffect_Busy at 1 while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using fentaNor;
using V2Load;

namespace Story
{
    public class V3Act_TotalEffect : V3Act_Effect
    {
        public V3Act_TotalEffect(S3StoryV3Manager master)
            : base(master)
        {
            Type = "TotalEffect";
        }

        /// <summary>
        /// Cycles three preloaded images in the order 1, 2, 3, 1 and onward. Each step waits
        /// StoryTimingRate * 0.33 seconds, shows the next image and hides the current one. The run
        /// flag is checked after every wait, so clearing it ends the loop within one step and
        /// leaves whichever image was showing as it is.
        /// </summary>
        public IEnumerator GlobalEmphasizeEffect()
        {
            master.Flag_is_GlobalLongEffect_Busy = 1;
            master.Objects.GlobalShader_ImageOnly.SetActive(true);
            master.Objects.GlobalShader_SubImage_1.SetVisible(false);
            while (master.Flag_is_GlobalLongEffect == 1)
            {
                master.Flag_is_GlobalLongEffect_Busy = 1;
                yield return new WaitForSeconds(master.StoryTimingRate * 0.33f);
                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
                master.Objects.GlobalShader_SubImage_2.SetVisible(false);
                master.Objects.GlobalShader_SubImage_1.SetInvisible();
                yield return new WaitForSeconds(master.StoryTimingRate * 0.33f);
                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
                master.Objects.GlobalShader_SubImage_3.SetVisible(false);
                master.Objects.GlobalShader_SubImage_2.SetInvisible();
                yield return new WaitForSeconds(master.StoryTimingRate * 0.33f);
                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
                master.Objects.GlobalShader_SubImage_1.SetVisible(false);
                master.Objects.GlobalShader_SubImage_3.SetInvisible();
            }
            master.Flag_is_GlobalLongEffect_Busy = 0;
            yield break;
        }

        /// <summary>
        /// Fades the first sub-image partway in, to the fixed target given to FadeInPartly, over
        /// StoryTimingRate * MoyaTime seconds. It then idles in 0.33-step polls until the run flag
        /// is cleared. With MoyaTime 0.5 at rate 1, the fade takes 0.5 seconds and is finished
        /// before the flag is first checked.
        /// </summary>
        public IEnumerator GlobalMoyaEffect(float MoyaTime)
        {
            master.Flag_is_GlobalLongEffect_Busy = 1;
            master.Objects.GlobalShader_ImageOnly.SetActive(true);
            yield return master.StartCoroutine(master.FadeInPartly(master.Objects.GlobalShader_SubImage_1.img, 0.787f, master.StoryTimingRate * MoyaTime));
            while (master.Flag_is_GlobalLongEffect == 1)
            {
                yield return new WaitForSeconds(master.StoryTimingRate * 0.33f);
            }
            master.Flag_is_GlobalLongEffect_Busy = 0;
            yield break;
        }

        /// <summary>
        /// Pulses the first sub-image with a fade in, a hold and a fade out, each lasting
        /// StoryTimingRate * 0.33 seconds. It repeats while the run flag is 1, checking the flag
        /// between phases.
        /// </summary>
        public IEnumerator GlobalYugeEffect()
        {
            master.Flag_is_GlobalLongEffect_Busy = 1;
            master.Objects.GlobalShader_ImageOnly.SetActive(true);
         
            Debug.Log("GlobalYugeEffect Start");
            while (master.Flag_is_GlobalLongEffect == 1)
            {
                master.Flag_is_GlobalLongEffect_Busy = 1;
                yield return master.StartCoroutine(master.FadeIn(master.Objects.GlobalShader_SubImage_1.img, master.StoryTimingRate * 0.33f));
                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
                yield return new WaitForSeconds(master.StoryTimingRate * 0.33f);

                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
                yield return master.StartCoroutine(master.FadeOut(master.Objects.GlobalShader_SubImage_1.img, master.StoryTimingRate * 0.33f));
                if (master.Flag_is_GlobalLongEffect == 0)
                {
                    break;
                }
            }
            Debug.Log("GlobalYugeEffect End");
            master.Flag_is_GlobalLongEffect_Busy = 0;

            yield break;
        }

        /// <summary>
        /// Starts a horizontal shake on every character whose Flag_Used isn't 0, and on the middle
        /// background if its Flag_Used is 1, without waiting on any of them. The background shake
        /// runs on the background image's own component, so it ends if that object is deactivated.
        /// </summary>
        public IEnumerator TotalShakeXOnAllBgAndChara(float ShakeTime)
        {
            V3StoryBackgroundUnit Background = null;
            V3StoryCharacterUnit Character = null;

            for (int i = 0; i < master.Objects.Characters.Count; i++ )
            {
                Character = master.Objects.Characters[i];
                if (Character.Flag_Used == 0)
                {
                    continue;
                }

                master.StartCoroutine(Character.ShakeX(ShakeTime));

            }
            Background = master.Objects.Background_Mid;
            if (Background.Flag_Used == 1)
            {
                Background.Background_Image.StartCoroutine(master.Shake_X_V2(Background.Background_Image.transform, 0.1f, ShakeTime, 0.15f));
            }
            // A caller that yields on this method resumes after StoryTimingRate * ShakeTime
            // seconds, not when each shake reports it has ended.
            yield return new WaitForSeconds(master.StoryTimingRate * ShakeTime);
            
        }

        public override IEnumerator Act(
            S3StoryV3TableDef_Commands command,
            S3StoryV3TableDef_Commands next_command,
            S3StoryV3TableDef_Commands previous_command)
        {
            // Set first and cleared on the last line, which every branch reaches through break.
            master.Flag_Story_Busy = 1;
            DebugPrint(command);

            {
                V3StoryCharacterUnit CharacterUnit = null;

                {
                    // Blocks until each used character's Flag_Is_Character_Moving drops to 0,
                    // polling every StoryTimingRate * 0.025 seconds, so no effect starts over a
                    // character that is still moving.
                    for (int i = 0; i < master.Objects.Characters.Count; i++ )
                    {
                        CharacterUnit = master.Objects.Characters[i];
                        if (CharacterUnit.Flag_Used == 0)
                        {
                            continue;
                        }
                        
                        if (Util.isDebug)
                        {
                            Debug.Log("Commeand Check:" + CharacterUnit.CharaNameID + ", command=" + command.Command + "," + command.Arg[0] + "; Flag=" + CharacterUnit.Flag_Is_Character_Moving);
                        }
                        if (CharacterUnit.Flag_Is_Character_Moving == 1)
                        {
                            while (CharacterUnit.Flag_Is_Character_Moving == 1)
                            {
                                yield return new WaitForSeconds(master.StoryTimingRate*0.025f);
                            }
                        }
                    }
                }
            }

            ImageController GlobalShaderImage = null;
            GlobalShaderImage = master.Objects.GlobalShader;
            // An empty Arg[3] gives strength 0 and an empty Arg[5] gives duration 0.5; otherwise
            // both go through Parse_Float_Parameter. EffectTime feeds ShortShake, DVD and
            // WhiteMoya, while EffectValue is read only by DVD and Spotlight, and Spotlight
            // overwrites it.
            float EffectValue = 
                (string.IsNullOrEmpty(command.Arg[3])) ? 0.0f :  
                Parse_Float_Parameter(command.Arg[3], 10.0f, 0.1f, 0.5f);
            float EffectTime =
                (string.IsNullOrEmpty(command.Arg[5])) ? 0.5f :
                Parse_Float_Parameter(command.Arg[5], 30.0f, 0.1f, 0.5f);



            switch (command.Arg[0])
            {
                //CASE TimeEffect
                case "TimeEffect":
                    // An empty effect name only logs. The break leaves the outer switch, and Act
                    // still clears the busy flag.
                    if (string.IsNullOrEmpty(command.Arg[1]))
                    {
                        Debug.Log("<color=\"red\">V3Act_TotalEffect: Arg2 no meaning</color>");
                        break;
                    }
                    switch (command.Arg[1])
                    {
                        case "ShortShake":
                            {
                                int FlagContinue = 1;
                                // Arg[4] decides whether Act waits for the shake: a missing or
                                // non-numeric value gives 1, and any integer other than 1 gives 0.
                                // With 1 the shake is started and Act returns at once. With 0 Act
                                // waits StoryTimingRate * EffectTime seconds, so Arg[4]="2" with a
                                // 0.5 duration at rate 1 holds the story for 0.5 seconds.
                                if (!int.TryParse(command.Arg[4], out FlagContinue))
                                {
                                    FlagContinue = 1;
                                }
                                if (FlagContinue != 1)
                                {
                                    FlagContinue = 0;
                                }
                                Debug.Log("Now short shake FlagContinue =" + FlagContinue + ",Effect Time =" + EffectTime);

                                if (FlagContinue == 1)
                                {
                                    master.StartCoroutine(TotalShakeXOnAllBgAndChara(EffectTime));
                                }
                                else
                                {
                                    yield return master.StartCoroutine(TotalShakeXOnAllBgAndChara(EffectTime));
                                }
                                break;
                            }
                        case "FlashLight":
                            // The cover layer is recolored white instantly and shown for
                            // StoryTimingRate * 0.1 seconds. It is then faded out over 0.2, which
                            // is passed directly rather than multiplied by StoryTimingRate as the
                            // wait is, and finally hidden and deactivated.
                            master.Objects.Background_Cover.Object_Total.SetActive(true);
                            yield return master.StartCoroutine(master.Effect_ReColor(master.Objects.Background_Cover.Background_Image.img, Color.white, 0.0f));
                            master.Objects.Background_Cover.Background_Image.SetVisible(false);
                            yield return new WaitForSeconds(master.StoryTimingRate * 0.1f);
                            yield return master.StartCoroutine(master.FadeOut(master.Objects.Background_Cover.Background_Image.img, 0.2f));
                            master.Objects.Background_Cover.Background_Image.SetInvisible();
                            master.Objects.Background_Cover.Object_Total.SetActive(false);
                            break;

                        default:
                            Debug.Log("<color=\"red\">V3Act_TotalEffect: Unknown Effect Name</color>");
                            break;	
                    }
                    break;

                //CASE LongEffect
                case "LongEffect":
                    if (string.IsNullOrEmpty(command.Arg[1]))
                    {
                        Debug.Log("<color=\"red\">V3Act_TotalEffect: Arg2 no meaning</color>");
                        break;
                    }

                    switch (command.Arg[1])
                    {
                        case "Stop":
                            {
                                // Smoke is turned off before the setup check, so it goes away even
                                // if setup fails. Clearing the run flag lets the image loops exit.
                                // Act then waits on StopGlobalLongEffect, hides the global shader
                                // image and waits on StopShaderOnImage.
                                master.Objects.SmokeEffect.SetActive(false);
                                // Each shader-based case starts with SetUpShaderPointer on the
                                // global shader image; a nonzero result logs and skips the rest of
                                // that case.
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }

                                
                                {
                                    master.Flag_is_GlobalLongEffect = 0;
                                    yield return master.StartCoroutine(StopGlobalLongEffect());
                                }
                                GlobalShaderImage.SetInvisible();
                                yield return shader.StartCoroutine(StopShaderOnImage());
                                break;	
                            }
                        case "Rain":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                // Rain, like Sakura, only activates its particle object and calls
                                // SetVisible on its controller, and nothing here waits for it.
                                master.Objects.GlobalEffect_Rain_3rd.SetActive(true);
                                master.Objects.GlobalEffect_Rain_3rd.GetComponent<ParticleSystemController>().SetVisible();
                                break;	
                            }
                        case "Emphasize":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                {
                                    // The run flag goes up before the three concentrate images
                                    // load. The loop starts only after all three loads finish and
                                    // is not awaited, so Act ends while it keeps running.
                                    master.Flag_is_GlobalLongEffect = 1;
                                    yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("concentrate_01", master.Objects.GlobalShader_SubImage_1.img, 0));
                                }
                                yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("concentrate_02", master.Objects.GlobalShader_SubImage_2.img, 0));
                                yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("concentrate_03", master.Objects.GlobalShader_SubImage_3.img, 0));
                                master.StartCoroutine(GlobalEmphasizeEffect());
                                break;	
                            }
                        case "Yuge":
                            // Needs no shader setup: it only activates the smoke object that the
                            // Stop case deactivates.
                            master.Objects.SmokeEffect.SetActive(true);
                            break;	
                        case "DVD":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                // In normal quality, when the next command is a Background
                                // command, Total_Yuge is installed without waiting; otherwise Act
                                // waits for Total_DVD to install. In low quality no shader is
                                // installed and the global image stays hidden. next_command is
                                // dereferenced here, so this case needs a following command.
                                if (master.Flag_Low_Quality == 0)
                                {
                                    if (String.Compare("Background", next_command.Command) == 0)
                                    {
                                        shader.StartCoroutine(InstallShaderToImage(
                                            "Total_Yuge",
                                            EffectValue,
                                            EffectTime
                                          ));
                                    }
                                    else
                                    {
                                        yield return shader.StartCoroutine(InstallShaderToImage(
                                            "Total_DVD",
                                            EffectValue,
                                            EffectTime
                                          ));
                                        
                                    }
                                    GlobalShaderImage.SetVisible(false);
                                }
                                else
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: Now Low Quality DVD dont call shader</color>");
                                }

                                
                            }
                            // Reached only when setup succeeded, because the break inside the
                            // block above leaves the whole switch. The DVD frame is loaded and
                            // shown, CurrentDVDCount restarts at 0, and TotalDVDCount is taken
                            // from master.GetDVDChatCountFromCurrent.
                            yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("movie_bg2", master.Objects.GlobalEffect_DVD_Box.img, 0));
                            master.Objects.GlobalEffect_DVD_Box.gameObject.SetActive(true);
                            master.Objects.CurrentDVDCount = 0;
                            master.Objects.TotalDVDCount = master.GetDVDChatCountFromCurrent();
                            if (Util.isDebug)
                            {
                                Debug.Log("<color=\"yellow\">Start DVD! Total DVD Chat=:" + master.Objects.TotalDVDCount + "</color>");
                            }
                            break;

                        case "Sakura":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                master.Objects.GlobalEffect_Sakura_3rd.SetActive(true);
                                master.Objects.GlobalEffect_Sakura_3rd.GetComponent<ParticleSystemController>().SetVisible();
                            }
                            break;
                        case "WhiteMoya":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                if (master.Flag_Low_Quality == 0)
                                {
                                    // Raises the run flag, waits for low_moya to load into the
                                    // first sub-image, then starts GlobalMoyaEffect without
                                    // waiting. With Arg[5] empty, EffectTime 0.5 makes the fade
                                    // last StoryTimingRate * 0.5 seconds.
                                    master.Flag_is_GlobalLongEffect = 1;
                                    yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("low_moya", master.Objects.GlobalShader_SubImage_1.img, 0));
                                    master.StartCoroutine(GlobalMoyaEffect(EffectTime));
                                }
                                else
                                {
                                    master.Flag_is_GlobalLongEffect = 1;
                                    yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage("low_moya", master.Objects.GlobalShader_SubImage_1.img, 0));
                                    master.StartCoroutine(GlobalMoyaEffect(EffectTime));
                                }
                            }
                            break;


                            case "Spotlight":
                            {
                                int result = SetUpShaderPointer(GlobalShaderImage);
                                if (result != 0)
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: SetUpShaderPointer Failed</color>");
                                    break;
                                }
                                // Needs a position name in Arg[2] that exists in
                                // master.Tables.Positions. A missing name or entry logs and skips
                                // the case, including the trailing pause. The position's PosX
                                // replaces EffectValue and is handed to OpenSpotLight.
                                if (string.IsNullOrEmpty(command.Arg[2]))
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: Spotlight: Position not input </color>");
                                    break;
                                }
                                S3StoryV3TableDef_Position Position = null;
                                if (!master.Tables.Positions.TryGetValue(command.Arg[2], out Position))
                                {
                                    Debug.Log("<color=\"red\">V3Act_TotalEffect: Spotlight: Position name not found </color>");
                                    break;
                                }
                                EffectValue = Position.PosX;
                                // The opening lasts 0.4, or 0.04 in fast mode. Act waits for it,
                                // then pauses another StoryTimingRate * 0.15 seconds.
                                float ShowTime = 0.4f;
                                if (master.Flag_Story_Fast_Mode == 1)
                                {
                                    ShowTime = 0.04f;
                                }
                                yield return master.StartCoroutine(OpenSpotLight(EffectValue,ShowTime));
                            }
                            
                            yield return new WaitForSeconds(master.StoryTimingRate * 0.15f);
                            break;	
                        default:
                            Debug.Log("<color=\"red\">V3Act_TotalEffect: Unknown Effect Name</color>");
                            break;	
                    }
                    break;
                default:
                    Debug.Log("<color=\"red\">V3Act_TotalEffect: Arg1 no meaning</color>");
                    break;
            }

			// Every break in both switches leads here and releases the busy flag.
			master.Flag_Story_Busy = 0;
		}
	}
}
