/*
 * Drives story visual effects as Unity coroutines started on the shared manager in master. It
 * fades out and tears down the background and global effect layers, swings six spotlights,
 * installs materials on one image through the shader field, and plays body motions and head marks
 * on a character unit. Most durations scale with master.StoryTimingRate, and many drop to zero
 * when master.Flag_Story_Fast_Mode is 1. Head marks cancel each other through the unit's
 * Flag_Is_Playing_HeadMark_Now and Flag_To_Stop_Playing_HeadMark handshake, and
 * Flag_Is_Character_Moving marks a running motion. SetUpShaderPointer must succeed before the
 * shader methods run, because they use the shader field without checking it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Story
{
    /// <summary>
    /// Effect actor for the story manager. Act does nothing, so all of its work comes from the
    /// public coroutines that other code starts. Almost every animation is scheduled with
    /// master.StartCoroutine, so these coroutines run on the manager. The shader methods are the
    /// exception: they are scheduled on the shader component itself.
    /// </summary>
    public class V3Act_Effect : V3Actor
    {
        /// <summary>
        /// Shader controller used by InstallShaderToImage, ResetShaderOnImage and
        /// StopShaderOnImage. Only SetUpShaderPointer assigns it, and it stays null until that call
        /// finds a controller.
        /// </summary>
        protected S3StoryV3ShaderController shader;

        /// <summary>
        /// Hands the manager to the base class, which exposes it as master to every method here,
        /// and sets this actor's Type to Effect.
        /// </summary>
        public V3Act_Effect(S3StoryV3Manager master) : base(master)
        {
            Type = "Effect";
        }

        /// <summary>
        /// Command entry point required by V3Actor. It ends on its first step without reading any
        /// of the three commands, so running an effect command through Act changes nothing on
        /// screen.
        /// </summary>
        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command,
            S3StoryV3TableDef_Commands previous_command)
        {
            yield break;
        }
        /// <summary>
        /// Tears down the background long effect in a fixed order. It stops the running effect,
        /// fades the three background sub images one after another, resets the base background
        /// shader, then fades and disables the rain and sakura particle objects. Every fade is
        /// awaited, so the teardown is strictly sequential. With StoryTimingRate 1 and every layer
        /// visible it lasts five fades of 0.55 s, 2.75 s in total, plus the polling wait.
        /// </summary>
        public IEnumerator StopBackgroundLongEffect()
        {
            // Stop request loop. While the busy flag reads 1, it writes 0 to
            // Flag_is_BackgroundLongEffect and checks again every 0.1 × StoryTimingRate seconds,
            // so no fade below starts while the busy flag still reads 1. If the busy flag stays at
            // 1, this coroutine keeps waiting.
            while (master.Flag_is_BackgroundLongEffect_Busy == 1)
            {
                master.Flag_is_BackgroundLongEffect = 0;
                if (Util.isDebug)
                    Debug.Log("Stop Here: ");
                // The poll interval is a tenth of StoryTimingRate, so with rate 1 the loop
                // rechecks every 0.1 s. It logs each pass when Util.isDebug is set.
                yield return new WaitForSeconds(master.StoryTimingRate * 0.1f);
            }
            // One duration shared by every fade in this teardown; for example, StoryTimingRate 2
            // gives 1.1 s per fade.
            float FadeTime = master.StoryTimingRate * 0.55f;

            // A layer whose GetTrans value is 0.05 or lower skips its fade and goes straight to
            // the reset, which avoids a full FadeTime wait on a layer that is already nearly
            // transparent.
            if (master.Objects.BackgroundShader_SubImage_1.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.BackgroundShader_SubImage_1.img,
                        FadeTime));
            // SetInvisible(false) and ResetImage run whether or not the fade ran, so each sub
            // image leaves this method in the same reset state.
            master.Objects.BackgroundShader_SubImage_1.SetInvisible(false);
            master.Objects.BackgroundShader_SubImage_1.ResetImage();
            if (master.Objects.BackgroundShader_SubImage_2.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.BackgroundShader_SubImage_2.img,
                        FadeTime));
            master.Objects.BackgroundShader_SubImage_2.SetInvisible(false);
            master.Objects.BackgroundShader_SubImage_2.ResetImage();
            if (master.Objects.BackgroundShader_SubImage_3.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.BackgroundShader_SubImage_3.img,
                        FadeTime));
            master.Objects.BackgroundShader_SubImage_3.SetInvisible(false);
            master.Objects.BackgroundShader_SubImage_3.ResetImage();

            // The base background shader object is switched back on and reset, not disabled, while
            // its three sub images are cleared above.
            master.Objects.BackgroundShader.gameObject.SetActive(true);
            master.Objects.BackgroundShader.ResetImage();

            // Particle layers are checked with activeSelf, so a disabled layer costs no time. An
            // active layer waits for its controller's fade before it is deactivated.
            if (master.Objects.BackgroundEffect_Rain_3rd.activeSelf)
            {
                // The fade comes from the particle object's own ParticleSystemController, fetched
                // with GetComponent at the moment of the call. The object is deactivated only
                // after that fade has been awaited.
                yield return
                    master.StartCoroutine(
                        master.Objects.BackgroundEffect_Rain_3rd.GetComponent<ParticleSystemController>()
                            .FadeOutFromCurrent(FadeTime));
                master.Objects.BackgroundEffect_Rain_3rd.SetActive(false);
            }
            if (master.Objects.BackgroundEffect_Sakura_3rd.activeSelf)
            {
                yield return
                    master.StartCoroutine(
                        master.Objects.BackgroundEffect_Sakura_3rd.GetComponent<ParticleSystemController>()
                            .FadeOutFromCurrent(FadeTime));

                master.Objects.BackgroundEffect_Sakura_3rd.SetActive(false);
            }
        }

        /// <summary>
        /// Global counterpart of StopBackgroundLongEffect, using a 0.5 × StoryTimingRate fade and
        /// no busy-flag wait. It fades and resets the global shader and its three sub images in
        /// order, deactivates GlobalShader_ImageOnly, and fades out the rain and sakura particle
        /// objects. It then closes the spotlights if their box is active and finally hides the DVD
        /// box. Each step is awaited, so a later layer starts only after the earlier ones finish.
        /// </summary>
        public IEnumerator StopGlobalLongEffect()
        {
            float FadeTime = master.StoryTimingRate * 0.5f;

            // Uses the same 0.05 threshold as the background layers, so a faint global image is
            // reset without spending FadeTime on it.
            if (master.Objects.GlobalShader.GetTrans() > 0.05f)
                yield return master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.GlobalShader.img, FadeTime));
            master.Objects.GlobalShader.SetInvisible(false);
            master.Objects.GlobalShader.ResetImage();
            if (master.Objects.GlobalShader_SubImage_1.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.GlobalShader_SubImage_1.img,
                        FadeTime));
            master.Objects.GlobalShader_SubImage_1.SetInvisible(false);
            master.Objects.GlobalShader_SubImage_1.ResetImage();
            if (master.Objects.GlobalShader_SubImage_2.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.GlobalShader_SubImage_2.img,
                        FadeTime));
            master.Objects.GlobalShader_SubImage_2.SetInvisible(false);
            master.Objects.GlobalShader_SubImage_2.ResetImage();
            if (master.Objects.GlobalShader_SubImage_3.GetTrans() > 0.05f)
                yield return
                    master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.GlobalShader_SubImage_3.img,
                        FadeTime));
            master.Objects.GlobalShader_SubImage_3.SetInvisible(false);
            master.Objects.GlobalShader_SubImage_3.ResetImage();
            // Deactivated unconditionally once the sub images are reset, with no fade of its own.
            master.Objects.GlobalShader_ImageOnly.SetActive(false);

            if (master.Objects.GlobalEffect_Rain_3rd.activeSelf)
            {
                yield return
                    master.StartCoroutine(
                        master.Objects.GlobalEffect_Rain_3rd.GetComponent<ParticleSystemController>()
                            .FadeOutFromCurrent(FadeTime));
                master.Objects.GlobalEffect_Rain_3rd.SetActive(false);
            }
            if (master.Objects.GlobalEffect_Sakura_3rd.activeSelf)
            {
                yield return
                    master.StartCoroutine(
                        master.Objects.GlobalEffect_Sakura_3rd.GetComponent<ParticleSystemController>()
                            .FadeOutFromCurrent(FadeTime));
                master.Objects.GlobalEffect_Sakura_3rd.SetActive(false);
            }

            // The spotlights are closed only when their box is active, because CloseSpotLight
            // works from the angles OpenSpotLight stored. The call is awaited, so the DVD box is
            // hidden only after the lights are closed.
            if (master.Objects.GlobalEffect_Spotlight_Box.activeSelf)
            {
                yield return master.StartCoroutine(CloseSpotLight());
            }
            // Deactivated whether or not it was showing, which makes it the last step of every
            // global teardown.
            master.Objects.GlobalEffect_DVD_Box.gameObject.SetActive(false);
        }

        /// <summary>
        /// Closes the six spotlights one at a time. For each index it passes the negated angle
        /// stored in GlobalEffect_Spotlights_Angle to Effect_Rotate with duration 0, waits for that
        /// call, then applies SetTrans(0). For example, a stored angle of 30 leads to a rotate call
        /// with -30. It depends on OpenSpotLight having filled the angle array.
        /// </summary>
        public IEnumerator CloseSpotLight()
        {
            // Lights are handled strictly in index order. Each rotate call is awaited before the
            // next light starts, even though its duration is 0.
            for (int i = 0; i < 6; i++)
            {
                yield return
                    master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[i].rt,
                        -master.Objects.GlobalEffect_Spotlights_Angle[i], 0));
                // Transparency goes to 0 right after the light's rotate call and before the next
                // light is touched.
                master.Objects.GlobalEffect_Spotlights[i].SetTrans(0.0f, false);

            }
            // The box becomes inactive last. This is the activeSelf state that
            // StopGlobalLongEffect checks to decide whether closing is needed.
            master.Objects.GlobalEffect_Spotlight_Box.SetActive(false);
        }

        /// <summary>
        /// Shows the six spotlights aimed at TargetPivotX, swings them back and forth, then settles
        /// them on the computed angles. ShowTime multiplies StoryTimingRate: with rate 1 and
        /// ShowTime 0.2, each swing step lasts about 0.2 s, the eight steps take about 1.6 s, and
        /// the final settle waits 0.4 s on the last light. The angles are stored in
        /// master.Objects.GlobalEffect_Spotlights_Angle, where CloseSpotLight reads them later.
        /// </summary>
        public IEnumerator OpenSpotLight(float TargetPivotX, float ShowTime)
        {
            //始めに全てのスポットライトを見える状態にして、それぞれ照らす角度を変える
            master.Objects.GlobalEffect_Spotlight_Box.SetActive(true);
            // Each light gets the same SetTrans value and its own angle from ComputeAngle. Indices
            // 0 to 5 match the SourcePivotX table in ComputeAngle, so lights farther from the
            // target get larger angles.
            for (int i2 = 0; i2 < 6; i2++)
            {
                // All six lights receive this same SetTrans value; CloseSpotLight later sets it to
                // 0.
                master.Objects.GlobalEffect_Spotlights[i2].SetTrans(0.4087f, false);
                master.Objects.GlobalEffect_Spotlights_Angle[i2] = ComputeAngle(i2, TargetPivotX);
            }

            //Go rotate
            for (int j = 0; j < 2; j++)
            {
                // Each swing step starts five rotations without waiting and then awaits the sixth
                // light. The sixth uses StoryTimingRate × (ShowTime + 0.01), so the step waits on
                // the call with the longest duration. Even and odd indices always get opposite
                // signs, so neighbouring lights swing in opposite directions. The two-pass loop
                // around these four steps gives eight steps in total.
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[0].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[1].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[2].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[3].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[4].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                yield return master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[5].rt,
                    -45.0f, master.StoryTimingRate * (ShowTime + 0.01f)));

                // This second step reverses the signs of the first. The third step repeats the
                // second, and the fourth returns to the first step's signs. Light 0 therefore gets
                // +45, -45, -45, +45 per pass, and light 1 the opposite.
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[0].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[1].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[2].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[3].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[4].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                yield return master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[5].rt,
                    45.0f, master.StoryTimingRate * (ShowTime + 0.01f)));

                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[0].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[1].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[2].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[3].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[4].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                yield return master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[5].rt,
                    45.0f, master.StoryTimingRate * (ShowTime + 0.01f)));

                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[0].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[1].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[2].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[3].rt, -45.0f,
                    master.StoryTimingRate * ShowTime));
                master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[4].rt, 45.0f,
                    master.StoryTimingRate * ShowTime));
                yield return master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[5].rt,
                    -45.0f, master.StoryTimingRate * (ShowTime + 0.01f)));
            }

            //角度を戻す
            master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[0].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[0], master.StoryTimingRate * ShowTime * 1.5f));
            // Settle phase: each stored angle is passed with a duration of StoryTimingRate ×
            // ShowTime × 1.5. Only the sixth light is awaited, and it uses 2.0 instead of 1.5, so
            // the coroutine ends after its slowest call. With rate 1 and ShowTime 0.2, the first
            // five take 0.3 s and the awaited one 0.4 s.
            master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[1].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[1], master.StoryTimingRate * ShowTime * 1.5f));
            master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[2].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[2], master.StoryTimingRate * ShowTime * 1.5f));
            master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[3].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[3], master.StoryTimingRate * ShowTime * 1.5f));
            master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[4].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[4], master.StoryTimingRate * ShowTime * 1.5f));
            yield return master.StartCoroutine(master.Effect_Rotate(master.Objects.GlobalEffect_Spotlights[5].rt,
                master.Objects.GlobalEffect_Spotlights_Angle[5], master.StoryTimingRate * ShowTime * 2.0f));
        }

        /// <summary>
        /// Returns the angle in degrees from one of six fixed source points to a target.
        /// TargetPivotX is mapped by (TargetPivotX - 0.5) × 2560 × 0.9, so 0 maps to -1152, 0.5 to
        /// 0 and 1 to 1152. The result is atan(Div_X / Div_Y) converted with 180 / 3.1415926.
        /// Example: light 0 at -500 aimed at 0.5 gives Div_X 500 and Div_Y 413.13, and atan(1.2103)
        /// is about 50.4 degrees. Light 5 aimed at 1.0 gives Div_X 652 and about 57.6 degrees.
        /// </summary>
        public float ComputeAngle(int SourceLight, float TargetPivotX)
        {
            double SourcePivotX;
            // Source points are 200 apart and symmetric around 0, from -500 for index 0 to 500 for
            // index 5. Any other index uses 0, the midpoint between lights 2 and 3.
            switch (SourceLight)
            {
                case 0:
                    SourcePivotX = -500;
                    break;
                case 1:
                    SourcePivotX = -300;
                    break;
                case 2:
                    SourcePivotX = -100;
                    break;
                case 3:
                    SourcePivotX = 100;
                    break;
                case 4:
                    SourcePivotX = 300;
                    break;
                case 5:
                    SourcePivotX = 500;
                    break;
                default:
                    SourcePivotX = 0;
                    break;
            }
            double SourcePivotY = 415;

            // Worked mapping: TargetPivotX 0.25 gives (0.25 - 0.5) × 2560 × 0.9 = -576. Light 2 at
            // -100 then gets Div_X -476 and an angle of about -49.0 degrees.
            double TargetPosX = (TargetPivotX - 0.5) * 2560.0 * 0.9;
            double Root = 1.87;

            double Div_X = TargetPosX - SourcePivotX;
            // Div_Y is 415 - 1.87 = 413.13 for every light, so only Div_X decides the angle. A
            // target to the right of the source gives a positive result, and a target to the left
            // gives a negative one.
            double Div_Y = (SourcePivotY - Root);

            // The guard returns 0 when Div_Y is 0.1 or less, which keeps the division away from a
            // near-zero denominator.
            double Ret = (0.1 >= Div_Y) ? 0 : System.Math.Atan(Div_X / Div_Y) * 180 / 3.1415926;

            // The degree value is narrowed to float, the type used by the rotate calls and by the
            // shared angle array.
            return (float)Ret;
        }

        /// <summary>
        /// Points the shader field at the S3StoryV3ShaderController on IC's GameObject and returns
        /// 0 on success or 1 on failure. The field is cleared first, so a failed call leaves shader
        /// null instead of keeping the previous controller. Callers should check the result,
        /// because the other shader methods dereference the field without a check.
        /// </summary>
        public int SetUpShaderPointer(ImageController IC = null)
        {
            shader = null;

            // A null IC returns 1 before any component lookup, with shader already cleared.
            if (null == IC)
                return 1;
            // GetComponent returns null when the GameObject has no such component, and the return
            // expression reports that case as 1.
            shader = IC.gameObject.GetComponent<S3StoryV3ShaderController>();
            return (null == shader) ? 1 : 0;
        }

        /// <summary>
        /// Removes whatever material is installed and waits for that to finish. It needs an earlier
        /// successful SetUpShaderPointer.
        /// </summary>
        public IEnumerator ResetShaderOnImage()
        {
            // Started through shader.StartCoroutine, so the removal runs on the shader component's
            // own scheduler, not on master.
            yield return shader.StartCoroutine(StopShaderOnImage());

            yield break;
        }

        /// <summary>
        /// Installs a named effect material on the current shader controller, first stopping any
        /// effect marked by a nonzero shaderswitch. Each known name ends inside its own case, so
        /// only a null name or an unmatched one reaches the no-match log at the end. Names that set
        /// shaderswitch to 1 mark the shader as running, and the next call then stops it before
        /// installing. Emphasize and Total_WhiteMoya also wait for a limited time before returning.
        /// </summary>
        public IEnumerator InstallShaderToImage(string ShaderName, float Val1 = 0.0f, float Val2 = 0.0f,
            S3StoryV3ShaderController SubShader = null)
        {
            // A null or empty name only logs here, when Util.isDebug is set, and execution
            // continues. Null skips the switch and an empty string matches no case, so both end at
            // the no-match log.
            if (string.IsNullOrEmpty(ShaderName))
            {
                if (Util.isDebug)
                    Debug.Log("<color=\"red\">InstallShaderToImage: ShaderName NULL</color>");
            }
            // Removes the previous material before a new one is installed. When shaderswitch is 0,
            // nothing is removed.
            if (shader.shaderswitch != 0)
            {
                // Runs on the shader component's scheduler and is awaited, so the install below
                // starts only after the removal.
                yield return shader.StartCoroutine(StopShaderOnImage());
            }

            if (Util.isDebug)
                Debug.Log("<color=\"red\">InstallShaderToImage: " + ShaderName + "</color>");
            if (ShaderName != null)
                switch (ShaderName)
                {
                    // Y_Curve swaps only the material and sets shaderswitch to 1, without a sub
                    // texture or an animation start, then returns at once.
                    case "Y_Curve":
                        ///////////////////////////////////////////////////////////////////////
                        //Y Curve. New Nov/1/2014
                        shader.Install_Material("StoryShader/StoryShader_Chara_YCurve");
                        shader.shaderswitch = 1;
                        Debug.Log("<color=\"green\">go into Y curve</color>");
                        yield break;

                    // Emphasize loads a sub texture by Resources path and starts the shader
                    // animation before it waits.
                    case "Emphasize":
                        ///////////////////////////////////////////////////////////////////////
                        //Emphasize
                        shader.Install_Material("StoryShader/StoryShader_Emphasize");
                        shader.Install_SubTexture_1_by_ResourcePath("Scenario/effect/concentrate_01");
                        shader.StartAnimeWithStartTime();

                        {
                            int ShaderWaitCount = 0;
                            // Waits in steps of 0.5 × StoryTimingRate while shaderswitch stays 1,
                            // for at most 4 steps. With rate 1 that caps the wait at 2 s, and the
                            // loop ends early once shaderswitch holds any other value.
                            while (shader.shaderswitch == 1 && ShaderWaitCount < 4)
                            {
                                yield return
                                    new WaitForSeconds(master.StoryTimingRate * 0.5f);
                                ShaderWaitCount++;
                            }
                            yield break;
                        }

                    // Light_1 installs its material and sub texture and starts the animation, then
                    // returns without waiting and without writing shaderswitch.
                    case "Light_1":
                        ///////////////////////////////////////////////////////////////////////
                        //Light_1
                        shader.Install_Material("StoryShader/StoryShader_Light_1");
                        shader.Install_SubTexture_1_by_ResourcePath("Story/StoryShader_Light1");
                        shader.StartAnimeWithStartTime();
                        yield break;
                    //following not complete yet
                    /////////////////////////////////
                    //other shaders
                    case "OpenEye":
                        // OpenEye and CloseEye are accepted names that only log and return, so
                        // they install nothing and never reach the no-match message.
                        if (Util.isDebug) Debug.Log("<color=\"red\">InstallShaderToImage: OpenEye NOT INSTALL yet</color>");
                        yield break;
                    case "CloseEye":
                        if (Util.isDebug) Debug.Log("<color=\"red\">InstallShaderToImage: OpenEye NOT INSTALL yet</color>");
                        yield break;
                    // Total_WhiteMoya installs its material and starts the animation with no sub
                    // texture.
                    case "Total_WhiteMoya":
                        shader.Install_Material("StoryShader/StoryShader_TotalShader_WhiteMoya");
                        shader.StartAnimeWithStartTime();

                        {
                            int ShaderWaitCount = 0;
                            // Up to 5 steps of 0.5 × StoryTimingRate while shaderswitch stays 1,
                            // so with rate 1 the wait is capped at 2.5 s.
                            while (shader.shaderswitch == 1 && ShaderWaitCount < 5)
                            {
                                yield return
                                    new WaitForSeconds(master.StoryTimingRate * 0.5f);
                                ShaderWaitCount++;
                            }
                            yield break;
                        }

                    // Total_Yuge and Total_DVD set shaderswitch to 1 without starting the
                    // animation, so the next install call stops them first.
                    case "Total_Yuge":
                        shader.Install_Material("StoryShader/StoryShader_TotalShader_Yuge2");
                        shader.Install_SubTexture_1_by_ResourcePath("Scenario/effect/steam");
                        shader.shaderswitch = 1;
                        yield break;

                    case "Total_DVD":
                        shader.Install_Material("StoryShader/StoryShader_TotalShader_DVD");
                        shader.shaderswitch = 1;
                        yield break;

                    // Stop removes the material through StopShaderOnImage. When shaderswitch was
                    // nonzero, the removal already ran once above, and this second run repeats the
                    // same two writes.
                    case "Stop":
                        yield return shader.StartCoroutine(StopShaderOnImage());
                        yield break;
                }
            // Reached only by a null name or one that matches no case, since every case returns.
            Debug.Log("<color=\"red\">InstallShaderToImage: ShaderName NO MATCH</color>");

            yield break;
        }

        /// <summary>
        /// Removes the installed material and sets shaderswitch to 0, the state
        /// InstallShaderToImage treats as nothing to stop. Both writes happen before its first
        /// yield.
        /// </summary>
        public IEnumerator StopShaderOnImage()
        {
            shader.Remove_Material();
            shader.shaderswitch = 0;

            yield break;
        }

        /// <summary>
        /// Plays a short body motion by moving CharacterUnit's pivot with MoveByInput. Jump and
        /// Shake always finish on the pivot recorded at the start. Flag_Is_Character_Moving works
        /// as both a status and a cancel signal: it is set to 1 at the start and checked between
        /// steps, and any step that finds it at 0 snaps the unit back and ends.
        /// Flag_DontReset_MovingFlag 1 leaves the flag at 1 for the caller to clear.
        /// Flag_DontSetUpAndReset_MovingFlag 1 neither sets nor clears it.
        /// </summary>
        public IEnumerator CharacterBodyNormalEffect(
            V3StoryCharacterUnit CharacterUnit,
            string EffectName,
            float EffectValue = 0.0f,
            float EffectTime = 0.0f,
            int Flag_DontReset_MovingFlag = 0,
            int Flag_DontSetUpAndReset_MovingFlag = 0)
        {
            if (Util.isDebug)
                Debug.Log("Check CharacterBodyNormalEffect [" + EffectName + "]time[" + EffectTime + "]" +
                          Flag_DontSetUpAndReset_MovingFlag + ",");
            // When Flag_DontSetUpAndReset_MovingFlag is 1, the flag keeps whatever value the
            // caller left. If that value is 0, Jump stops after its first move and Shake before
            // its first move.
            if (Flag_DontSetUpAndReset_MovingFlag != 1)
                CharacterUnit.Flag_Is_Character_Moving = 1;
            switch (EffectName)
            {
                case "Jump":
                    //////////////////////////////////////////////
                    //normal jump
                    {
                        // Durations of the jump steps, in units of StoryTimingRate; the fourth
                        // step reuses the first entry. With rate 1 the four steps take 0.042 +
                        // 0.046 + 0.04687 + 0.042 ≈ 0.177 s.
                        float[] TimeLength = new float[3]
                        {
                            0.042f,
                            0.046f,
                            0.04687f
                        };

                        // Fast mode zeroes every duration, so the jump finishes with instant moves
                        // but still ends on the recorded pivot.
                        if (master.Flag_Story_Fast_Mode == 1)
                        {
                            // The array is zeroed in place, so every later step, including the
                            // reused first entry, runs instantly.
                            for (int i = 0; i < TimeLength.Length; i++)
                                TimeLength[i] = 0;
                        }

                        // The original pivot is saved before moving. Every exit path returns to it
                        // with a zero-time move, so the relative steps cannot leave the unit
                        // displaced.
                        float ori_X = CharacterUnit.Rect_Total.pivot.x;
                        float ori_Y = CharacterUnit.Rect_Total.pivot.y;
                        // The steps are relative to the current pivot: up 0.045, up 0.045, down
                        // 0.045, down 0.045. Starting from pivot y 0.5, that gives 0.545, 0.59,
                        // 0.545 and 0.5, followed by the snap back to the saved 0.5.
                        yield return master.StartCoroutine(CharacterUnit.MoveByInput(CharacterUnit.Rect_Total.pivot.x,
                            CharacterUnit.Rect_Total.pivot.y + 0.045f, master.StoryTimingRate * TimeLength[0]));
                        // Cancel check after each of the first three steps. Its break leaves the
                        // whole switch, so a cancelled jump skips the remaining steps and goes
                        // straight to the flag reset at the end.
                        if (CharacterUnit.Flag_Is_Character_Moving == 0)
                        {
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                            break;
                        }
                        yield return master.StartCoroutine(CharacterUnit.MoveByInput(CharacterUnit.Rect_Total.pivot.x,
                            CharacterUnit.Rect_Total.pivot.y + 0.045f, master.StoryTimingRate * TimeLength[1]));
                        if (CharacterUnit.Flag_Is_Character_Moving == 0)
                        {
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                            break;
                        }
                        yield return master.StartCoroutine(CharacterUnit.MoveByInput(CharacterUnit.Rect_Total.pivot.x,
                            CharacterUnit.Rect_Total.pivot.y - 0.045f, master.StoryTimingRate * TimeLength[2]));
                        if (CharacterUnit.Flag_Is_Character_Moving == 0)
                        {
                            yield return master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                            break;
                        }
                        // The landing step reuses TimeLength[0], the same duration as the first
                        // rise.
                        yield return master.StartCoroutine(CharacterUnit.MoveByInput(CharacterUnit.Rect_Total.pivot.x,
                            CharacterUnit.Rect_Total.pivot.y - 0.045f, master.StoryTimingRate * TimeLength[0]));
                        // A final zero-time move to the saved pivot cancels any drift left by the
                        // four relative steps.
                        yield return
                            master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                        break;
                    }
                case "Shake":
                    //////////////////////////////////////////////
                    //normal shake
                    {
                        // One step duration for all eight moves; with rate 1 a full shake takes 8
                        // × 0.0317 = 0.2536 s.
                        float[] TimeLength = new float[1]
                        {
                            0.0317f
                        };
                        // Fast mode zeroes the single duration, turning the eight moves into
                        // instant ones that still end on the saved pivot.
                        if (master.Flag_Story_Fast_Mode == 1)
                        {
                            for (int i = 0; i < TimeLength.Length; i++)
                                TimeLength[i] = 0;
                        }

                        float ori_X = CharacterUnit.Rect_Total.pivot.x;
                        float ori_Y = CharacterUnit.Rect_Total.pivot.y;
                        // Horizontal offset per step. Each pass moves +DistClip, -DistClip,
                        // -DistClip, +DistClip, so x goes to x0+0.00487, x0, x0-0.00487 and back
                        // to x0. Two passes leave the unit where it started.
                        float DistClip = 0.00487f;
                        for (int i = 0; i < 2; i++)
                        {
                            // A cancel check comes before each move, so a flag that is already 0
                            // on entry produces no motion. Here break exits only the for loop, so
                            // the final snap after the loop still runs.
                            if (CharacterUnit.Flag_Is_Character_Moving == 0)
                            {
                                yield return
                                    master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                                if (Util.isDebug)
                                    Debug.Log("Check CharacterBodyNormalEffect shake stop");

                                break;
                            }
                            // Each move is relative to the current pivot and is awaited, so every
                            // offset starts from where the previous move ended.
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(
                                    CharacterUnit.Rect_Total.pivot.x + DistClip, CharacterUnit.Rect_Total.pivot.y,
                                    master.StoryTimingRate * TimeLength[0]));
                            if (CharacterUnit.Flag_Is_Character_Moving == 0)
                            {
                                yield return
                                    master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                                if (Util.isDebug)
                                    Debug.Log("Check CharacterBodyNormalEffect shake stop");

                                break;
                            }
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(
                                    CharacterUnit.Rect_Total.pivot.x - DistClip, CharacterUnit.Rect_Total.pivot.y,
                                    master.StoryTimingRate * TimeLength[0]));
                            if (CharacterUnit.Flag_Is_Character_Moving == 0)
                            {
                                yield return
                                    master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                                if (Util.isDebug)
                                    Debug.Log("Check CharacterBodyNormalEffect shake stop");

                                break;
                            }
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(
                                    CharacterUnit.Rect_Total.pivot.x - DistClip, CharacterUnit.Rect_Total.pivot.y,
                                    master.StoryTimingRate * TimeLength[0]));
                            if (CharacterUnit.Flag_Is_Character_Moving == 0)
                            {
                                yield return
                                    master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                                if (Util.isDebug)
                                    Debug.Log("Check CharacterBodyNormalEffect shake stop");

                                break;
                            }
                            yield return
                                master.StartCoroutine(CharacterUnit.MoveByInput(
                                    CharacterUnit.Rect_Total.pivot.x + DistClip, CharacterUnit.Rect_Total.pivot.y,
                                    master.StoryTimingRate * TimeLength[0]));
                        }
                        // Snaps to the saved pivot after both completed and cancelled shakes.
                        yield return master.StartCoroutine(CharacterUnit.MoveByInput(ori_X, ori_Y, 0.0f));
                        break;
                    }
                // Shine is an accepted name that moves nothing, so only the moving-flag setup and
                // reset take effect.
                case "Shine":
                    {
                        break;
                    }
                default:
                    // Unknown names only log; the moving flag is still set and reset as it is for
                    // any other name.
                    if (Util.isDebug)
                        Debug.Log("<color=\"red\">CharacterBodyNormalEffect: Unknow EffectName</color>");
                    break;
            }
            // The flag is cleared only when neither opt-out flag is 1. Cancelled motions also
            // reach this point, because their break leaves the switch.
            if (Flag_DontReset_MovingFlag != 1 && Flag_DontSetUpAndReset_MovingFlag != 1)
            {
                if (Util.isDebug)
                    Debug.Log("Check CharacterBodyNormalEffect  end");
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                CharacterUnit.Flag_Is_Character_Moving = 0;
            }
        }

        /// <summary>
        /// Validates a head mark request, cancels any mark already playing on the unit, then passes
        /// every known name to CharacterBodyHeadEffect_new, started on master without waiting. This
        /// coroutine therefore ends as soon as the old mark is reset, and the new mark plays on by
        /// itself. Unknown names only log.
        /// </summary>
        public IEnumerator CharacterBodyHeadEffect(
            V3StoryCharacterUnit CharacterUnit,
            string EffectName,
            int FlagContinue,
            int FlagStay)
        {

            // EffectName is checked before CharacterUnit, so a request missing both logs only the
            // name message.
            if (string.IsNullOrEmpty(EffectName))
            {
                Debug.Log("<color=\"red\">CharacterBodyHeadEffect: NULL EffectName</color>");
                yield break;
            }
            if (CharacterUnit == null)
            {
                Debug.Log("<color=\"red\">CharacterBodyHeadEffect: NULL CharacterUnit</color>");
                yield break;
            }

            // Cancellation handshake: setting Flag_To_Stop_Playing_HeadMark makes the running
            // CharacterBodyHeadEffect_new exit at its next checkpoint. This coroutine then waits
            // for CharacterUnit.ResetHeadMarksForNewEffect before starting the new mark.
            if (CharacterUnit.Flag_Is_Playing_HeadMark_Now == 1)
            {
                // The flag is set before the wait, so the old coroutine sees it at whichever
                // checkpoint it reaches next.
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 1;
                Debug.Log("<color=\"yellow\">CharacterBodyHeadEffect: [" + CharacterUnit.CharaNameID + ":" + EffectName + "] Want to Kill OLD Effect </color>");
                // Awaited, so the new mark starts only after the unit's head marks have been
                // reset.
                yield return master.StartCoroutine(CharacterUnit.ResetHeadMarksForNewEffect());
            }

            
            switch (EffectName)
            {
                // Every known case, Stop included, starts the same coroutine with the same
                // arguments, and the name is interpreted there. The call is not awaited, so the
                // caller is not held for the length of the mark.
                case "Head_Bikuri":

                    ///////////////////////////////////////////////////////////////////
                    //Bikuri
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Angry":

                    ///////////////////////////////////////////////////////////////////
                    //Angry
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Question":

                    ///////////////////////////////////////////////////////////////////
                    //Question
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Question_Old":
                    ///////////////////////////////////////////////////////////////////
                    //Question_old
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Kiduki":

                    ///////////////////////////////////////////////////////////////////
                    //Hirameki
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Tameiki":

                    ///////////////////////////////////////////////////////////////////
                    //Sigh
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Ase":

                    ///////////////////////////////////////////////////////////////////
                    //Bidase
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Ooase":
                    /////////////////////////////////////////////////////////////////////
                    //Badly sweat
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;


                case "Head_Shock":

                    ///////////////////////////////////////////////////////////////////
                    //Shock
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Musicmark":

                    ///////////////////////////////////////////////////////////////////
                    //Musicmark
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Head_Kirakira":

                    ///////////////////////////////////////////////////////////////////
                    //Star
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    yield break;

                case "Stop":

                    ///////////////////////////////////////////////////////////////////
                    //Cancel the current Head Mark Animation
                    master.StartCoroutine(CharacterBodyHeadEffect_new(CharacterUnit, EffectName, FlagContinue, FlagStay));
                    // Stop launches the same coroutine. There it loads no sprite and has no
                    // animation case, so it runs only the ending.
                    yield break;

                case "":
                    {
                        Debug.Log("<color=\"red\">CharacterBodyHeadEffect: NULL EffectName</color>");
                        yield break;
                    }

                default:
                    break;
            }

            // Reached only by names that match no case; no mark is started.
            Debug.Log("<color=\"red\">CharacterBodyHeadEffect: Unknow EffectName now no reaction</color>");

            yield break;
        }


        /// <summary>
        /// Plays one head mark. It claims the unit's flags, hides the three mark images and picks
        /// sprites. It then resets both mark images to a base pose and runs the named animation. At
        /// the end it either leaves the mark showing when FlagStay is 1, or restores the base pose
        /// and hides the images. Between steps it polls Flag_To_Stop_Playing_HeadMark; when the
        /// flag is set, it clears that flag and the status flags and exits, leaving the images
        /// where they are.
        /// </summary>
        public IEnumerator CharacterBodyHeadEffect_new(
            V3StoryCharacterUnit CharacterUnit,
            string EffectName,
            int FlagContinue,
            int FlagStay)
        {
            // The unit is claimed before any checks, so every early exit below has to clear these
            // flags again.
            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 1;
            // Body motions cancel when this flag reads 0. A head mark that clears it while a Jump
            // or Shake is running therefore stops that motion at its next check.
            CharacterUnit.Flag_Is_Character_Moving = 1;
            if (Util.isDebug)
                Debug.Log("<color=\"red\">CharacterBodyHeadEffect_new: Character = " +
                          CharacterUnit.CharaNameID + ", EffectName = " + EffectName + "</color>");

            CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_1.SetInvisible(true);

            // If a stop request is already pending when this run begins, the run ends here with
            // its flags cleared and no mark posed.
            if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
            {
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                if (Util.isDebug)
                    Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName + "]Stop by next effect");
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                CharacterUnit.Flag_Is_Character_Moving = 0;
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                yield break;
            }

            // Null or empty names end here with all three flags cleared.
            if (string.IsNullOrEmpty(EffectName))
            {
                if (Util.isDebug)
                    Debug.Log("<color=\"red\">CharacterBodyHeadEffect: NULL EffectName</color>");
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                CharacterUnit.Flag_Is_Character_Moving = 0;
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                yield break;
            }

            // Two slots, one per mark image: index 0 for Chara_Image_Effect_Head_0 and index 1 for
            // Chara_Image_Effect_Head_1. Both hold the same base pose, position (0.15, 0.675) and
            // size (0.1, 0.1). This pose resets the images before and after the animation.
            int HeadCount = 2;

            float[] ori_pos_X = new float[HeadCount];
            float[] ori_pos_Y = new float[HeadCount];
            float[] ori_size_X = new float[HeadCount];
            float[] ori_size_Y = new float[HeadCount];
            V2Data.CharaStableData StoryRefChara = null;
            // Character data from the MemberDataManager singleton supplies Height and Direction. A
            // failed lookup only logs, and the defaults below take over.
            StoryRefChara = CharacterUnit == null
                ? null
                : V2Data.MemberDataManager.Instance.Get_CharaStableData_By_Catching_String(CharacterUnit.CharaNameID);
            if (StoryRefChara == null)
            {
                if (Util.isDebug)
                    Debug.Log("<color=\"red\">CharacterBodyHeadEffect: Failed to get StoryRefChara!!</color>");
            }

            // Height becomes the face centre used by every mark position. Without data it defaults
            // to 0.8, and Direction defaults to 0.
            float FaceCenterPos_Y = (StoryRefChara == null)
                ? 0.8f
                : StoryRefChara.Height;
            int Direction = 0;
            // Direction affects only the Head_Tameiki sprite and its mirrored positions.
            Direction = (StoryRefChara == null)
                ? 0
                : StoryRefChara.Direction;

            // The face centre is capped at 0.88, so marks placed above it start from at most 0.88;
            // a Height of 0.95 is treated as 0.88.
            FaceCenterPos_Y = (FaceCenterPos_Y > 0.88f) ? 0.88f : FaceCenterPos_Y;
            // Ceiling for the Y positions of Question, Question_Old, Ase, Ooase, Shock, and the
            // upper image of Musicmark and Kirakira. Bikuri and Angry cap at 0.955 and Kiduki at
            // 0.98. Positions below the face centre are not capped.
            float UpperLimit = 0.965f;
            // Both slots receive the same base pose, so the two images share one resting state.
            for (int i = 0; i < HeadCount; i++)
            {
                ori_pos_X[i] = 0.15f;
                ori_pos_Y[i] = 0.675f;
                ori_size_X[i] = 0.1f;
                ori_size_Y[i] = 0.1f;
            }

            // Second checkpoint, after the data lookup.
            if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
            {
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                if (Util.isDebug)
                    Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName + "]Stop by next effect");
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                CharacterUnit.Flag_Is_Character_Moving = 0;
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                yield break;
            }
            CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_1.SetInvisible(true);
            // This first switch only chooses sprites, loading them from Resources by path. Stop
            // loads nothing and continues, so it reaches the ending: there it hides the images, or
            // only clears the flags when FlagStay is 1.
            switch (EffectName)
            {
                case "Head_Bikuri":

                    // Bikuri through Shock set a sprite only on Head_0, and their animations never
                    // activate or pose Head_1 beyond the base reset.
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/surprised"));
                    break;

                case "Head_Angry":

                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/angry"));
                    break;

                case "Head_Question":

                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/question"));
                    break;

                case "Head_Question_Old":

                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/question"));
                    break;

                case "Head_Kiduki":

                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/notice"));
                    break;

                case "Head_Tameiki":

                    // Direction 0 uses the sigh sprite and any other value uses sigh_L, matching
                    // the mirrored X positions in the Head_Tameiki animation.
                    if (Direction == 0)
                        CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                            Resources.Load<Sprite>("Scenario/4_emotion/sigh"));
                    else
                        CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                            Resources.Load<Sprite>("Scenario/4_emotion/sigh_L"));

                    break;

                case "Head_Ase":
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/sweat"));

                    break;

                case "Head_Ooase":
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_1"));

                    break;

                case "Head_Shock":

                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/shock"));
                    break;

                case "Head_Musicmark":
                    // Musicmark and Kirakira put the same sprite on both images and animate the
                    // two independently.
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/happy"));
                    CharacterUnit.Chara_Image_Effect_Head_1.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/happy"));

                    break;

                case "Head_Kirakira":
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/star"));
                    CharacterUnit.Chara_Image_Effect_Head_1.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/star"));

                    break;

                case "Stop":
                    break;

                default:
                    // Names outside the list clear the stop and playing flags and end without
                    // posing anything.
                    if (Util.isDebug)
                        Debug.Log("CharacterBodyHeadEffect_new ERROR: Unsupport EffectName!");
                    CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                    CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                    yield break;
            }

            // Checkpoint between sprite loading and the base pose reset.
            if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
            {
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                if (Util.isDebug)
                    Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName + "]Stop by next effect");
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                yield break;
            }

            // The base pose is applied with zero durations, then both angles are reset and the
            // images are passed SetInvisible(true) again. Each animation therefore starts from the
            // same state, whatever the previous mark left behind.
            master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                new Vector2(ori_pos_X[0], ori_pos_Y[0]), 0));
            master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                new Vector2(ori_pos_X[1], ori_pos_Y[1]), 0));
            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                new Vector2(ori_size_X[0], ori_size_Y[0]), 0));
            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                new Vector2(ori_size_X[1], ori_size_Y[1]), 0));
            CharacterUnit.Chara_Image_Effect_Head_0.Effect_ResetAngle();
            CharacterUnit.Chara_Image_Effect_Head_1.Effect_ResetAngle();

            CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_1.SetInvisible(true);

            // This second switch runs the animation. Positions are fractions offset from
            // FaceCenterPos_Y, and durations come from each case's TimeLength array, which fast
            // mode zeroes. Durations passed to Effect_ReColor, Effect_ReSize, Effect_Rotate and
            // Effect_RePosition_SR are used as given, while WaitForSeconds calls multiply by
            // StoryTimingRate. Stop has no case here and falls straight through to the ending.
            switch (EffectName)
            {
                case "Head_Bikuri":
                {
                    // Fade-in, grow and settle durations. The settle resize reuses TimeLength[1],
                    // and TimeLength[2] drives only the little jump.
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.3f,
                            0.11f
                    };
                    // Fast mode zeroes all three entries, and the little jump below is skipped in
                    // that mode.
                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    //Mid
                    float Runtime_Pos_X_0 = 0.3712f;
                        // Bikuri sits 0.1087 above the face centre, capped at 0.955. The default
                        // centre 0.8 puts it at 0.9087, while a capped centre of 0.88 gives
                        // 0.9887, which is cut to 0.955.
                        float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.108694494f;
                    float Runtime_Size_X_0 = 0.055f;
                    float Runtime_Size_Y_0 = 0.055f;
                    if (Runtime_Pos_Y_0 > 0.955f)
                        Runtime_Pos_Y_0 = 0.955f;

                    // Sequence: instant pose at size 0.055, Effect_ReColor to white with alpha 1,
                    // grow to 0.099, then settle at 0.092. Outside fast mode, the unit also does a
                    // little jump during the settle.
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    // The colour change over TimeLength[0] is awaited. The instant move and resize
                    // just before it are started without waiting.
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    // Grow step to 0.099 over TimeLength[1], awaited, with a checkpoint after it.
                    Runtime_Size_X_0 = 0.099f;
                    Runtime_Size_Y_0 = 0.099f;
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    Runtime_Size_X_0 = 0.092f;
                    Runtime_Size_Y_0 = 0.092f;
                    // LittleJump runs only outside fast mode and is started without waiting, so it
                    // runs in parallel with the settle resize.
                    if (master.Flag_Story_Fast_Mode == 0)
                        master.StartCoroutine(CharacterUnit.LittleJump(master, TimeLength[2]));

                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                }
                    break;

                case "Head_Angry":
                {
                    //////////////////////////////////////////////////////////
                    //怒り
                    float[] TimeLength = new float[2]
                    {
                            0.01f,
                            0.3f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // Angry sits 0.1082 above the face centre, capped at 0.955. Its size then
                    // pulses 0.06, 0.1, 0.05, 0.105, each step over TimeLength[1] = 0.3, with a
                    // checkpoint after each awaited step except the last.
                    float Runtime_Pos_X_0 = 0.37856f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.108228f;
                    if (Runtime_Pos_Y_0 > 0.955f)
                        Runtime_Pos_Y_0 = 0.955f;

                    float Runtime_Size_X_0 = 0.06f;
                    float Runtime_Size_Y_0 = 0.06f;

                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    Runtime_Size_X_0 = 0.1f;
                    Runtime_Size_Y_0 = 0.1f;
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    Runtime_Size_X_0 = 0.05f;
                    Runtime_Size_Y_0 = 0.05f;
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    Runtime_Size_X_0 = 0.105f;
                    Runtime_Size_Y_0 = 0.105f;
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                }
                    break;

                case "Head_Question":
                {
                    ///////////////////////////////////////////
                    //question mark
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.15f,
                            0.04f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // The starting X is set to 0.4034 and then replaced by 0.4264, so the mark
                    // starts at 0.4264, the same X each swing returns to.
                    float Runtime_Pos_X_0 = 0.4034f;
                    Runtime_Pos_X_0 = 0.4264f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.116624996f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;

                    float Runtime_Size_X_0 = 0.09f;
                    float Runtime_Size_Y_0 = 0.09f;

                    // The rotate calls alternate between -15 and +15 as the mark moves between its
                    // two points.
                    float RotateAngle = 15f;
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        yield break;
                    }

                    //Animation
                    master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        0.0f - RotateAngle, 0));
                    // The rotate call to -15 has duration 0. Size and position go to their start
                    // values over TimeLength[0], alongside the awaited colour change.
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[0]));
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[0]));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    // Here the image is activated after the colour change, whereas the other marks
                    // activate it before.
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    // Three swings, each made of two moves over TimeLength[1]. The first goes to
                    // (0.385, face + 0.112) with a rotate call of +15, the second back to (0.4264,
                    // face + 0.1166) with -15. At 0.15 per move the loop takes 0.9 s. The
                    // checkpoint sits only at the start of each swing, and these exits do not log.
                    for (int i = 0; i < 3; i++)
                    {
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            yield break;
                        }
                        // The far point is recomputed on each pass from the same face centre, so
                        // the values repeat every swing.
                        Runtime_Pos_X_0 = 0.385f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.11196f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;

                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            RotateAngle, TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));

                        Runtime_Pos_X_0 = 0.4264f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.116624996f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;

                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            0.0f - RotateAngle, TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));
                    }
                }
                    break;

                case "Head_Question_Old":
                {
                    //////////////////////////////////
                    //Question_old
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.1f,
                            0.04f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // Question_Old traces four points per cycle for three cycles: (0.4034,
                    // +0.126), (0.4264, +0.105), (0.4034, +0.126), (0.3758, +0.119) relative to
                    // the face centre. Each move takes TimeLength[1] = 0.1 and has a checkpoint
                    // after it. The rotate calls use -15 for the first two moves and +15 for the
                    // last two, over the shorter TimeLength[2] = 0.04.
                    float Runtime_Pos_X_0 = 0.37579998f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.12129f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;

                    float Runtime_Size_X_0 = 0.09f;
                    float Runtime_Size_Y_0 = 0.09f;

                    float RotateAngle = 15f;
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    //Animation
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));

                    for (int i = 0; i < 3; i++)
                    {
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }

                        Runtime_Pos_X_0 = 0.4034f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.125955f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;
                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            0.0f - RotateAngle, TimeLength[2]));

                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }
                        Runtime_Pos_X_0 = 0.4264f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.1052424f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;

                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            0.0f - RotateAngle, TimeLength[2]));

                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }
                        Runtime_Pos_X_0 = 0.4034f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.125955f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;

                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            RotateAngle, TimeLength[2]));

                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }

                        Runtime_Pos_X_0 = 0.37579998f;
                        Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.119424f;
                        if (Runtime_Pos_Y_0 > UpperLimit)
                            Runtime_Pos_Y_0 = UpperLimit;

                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            RotateAngle, TimeLength[2]));

                        yield return
                            master.StartCoroutine(master.Effect_RePosition_SR(
                                CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));
                    }
                }
                    break;

                case "Head_Kiduki":
                {
                    /////////////////////////////////////////////////
                    //Notice
                    float[] TimeLength = new float[2]
                    {
                            0.01f,
                            0.3f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // Kiduki sits 0.1148 above the face centre under its own 0.98 ceiling. It is
                    // sized 0.115 by 0.105 and given a rotate call of -7.5 with duration 0 before
                    // its colour change.
                    float Runtime_Pos_X_0 = 0.3896f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.114759f;
                    if (Runtime_Pos_Y_0 > 0.98f)
                        Runtime_Pos_Y_0 = 0.98f;
                    float Runtime_Size_X_0 = 0.115f;
                    float Runtime_Size_Y_0 = 0.105f;
                    float RotateAngle = -7.5f;

                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt, RotateAngle,
                        0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));

                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    // Blinks twice. Each blink waits 0.3 × StoryTimingRate, sets alpha 0 with
                    // duration 0, waits 0.65 of that, then sets alpha 1. With rate 1 each blink
                    // takes 0.3 + 0.195 = 0.495 s, about 0.99 s for both. In fast mode both waits
                    // are 0.
                    for (int i = 0; i < 2; i++)
                    {
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }
                        // The waits are scaled by StoryTimingRate while the colour changes use
                        // duration 0, so the blink rhythm comes entirely from these two waits.
                        yield return new WaitForSeconds(master.StoryTimingRate * TimeLength[1]);
                        CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                        yield return
                            master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                                new Color(1, 1, 1, 0), 0));
                        yield return new WaitForSeconds(master.StoryTimingRate * TimeLength[1] * 0.65f);
                        yield return
                            master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                                new Color(1, 1, 1, 1), 0));
                    }
                }
                    break;

                case "Head_Tameiki":
                {
                    //////////////////////////////////////////////////////////
                    //Sigh
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.4f,
                            0.1f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }
                    // InvPart mirrors the sigh across X = 0.5: Direction 0 gives +1 and any other
                    // value gives -1. With +1 the mark moves through X 0.5759, 0.638, 0.661; with
                    // -1 through 0.4241, 0.362, 0.339. Y falls from 0.049 to 0.063 to 0.070 below
                    // the face centre, uncapped.
                    float InvPart;
                    if (Direction == 0)
                        InvPart = 1f;
                    else
                        InvPart = -1f;

                    float Runtime_Pos_X_0 = 0.5f + 0.075899996f * InvPart;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y - 0.048982497f;

                    float Runtime_Size_X_0 = 0.085f;
                    float Runtime_Size_Y_0 = 0.085f;

                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    Runtime_Pos_X_0 = 0.5f + 0.138f * InvPart;
                    Runtime_Pos_Y_0 = FaceCenterPos_Y - 0.0629775f;

                    yield return
                        master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));

                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    Runtime_Pos_X_0 = 0.5f + 0.161f * InvPart;
                    Runtime_Pos_Y_0 = FaceCenterPos_Y - 0.069975f;
                    yield return
                        master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[2]));
                }
                    break;

                case "Head_Ase":
                {
                    //////////////////////////////////////////////////////////
                    //Sweat
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.4f,
                            0.5f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // The sweat starts 0.1026 above the face centre, slides to 0.0653 above it
                    // over TimeLength[1], then holds. With the default centre 0.8 the drop runs
                    // from 0.9026 to 0.8653.
                    float Runtime_Pos_X_0 = 0.4264f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.102630004f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;

                    float Runtime_Size_X_0 = 0.06f;
                    float Runtime_Size_Y_0 = 0.06f;

                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    Runtime_Pos_X_0 = 0.4264f;
                    Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.06531f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;

                    yield return
                        master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), TimeLength[1]));

                    // Hold of 0.5 × StoryTimingRate at the lower point before the ending resets
                    // the pose.
                    yield return new WaitForSeconds(master.StoryTimingRate * TimeLength[2]);
                }
                    break;

                case "Head_Ooase":
                {
                    /////////////////////////////////////////////////
                    //Badly sweat
                    float[] TimeLength = new float[2]
                    {
                            0.01f,
                            0.1f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // The badly-sweat mark alternates two images. Head_0 shows impatience_1 from
                    // the sprite switch, then Head_0_C gets impatience_2, Head_0 impatience_3 and
                    // Head_0_C impatience_4, and the sequence of 1 to 4 repeats once. Each swap
                    // brings the image to alpha 1 over TimeLength[1] = 0.1, with a checkpoint
                    // after it.
                    float Runtime_Pos_X_0 = 0.3712f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.104496f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;

                    float Runtime_Size_X_0 = 0.11f;
                    float Runtime_Size_Y_0 = 0.11f;

                    // Head_0 is posed and brought to alpha 1 first, using the impatience_1 sprite
                    // chosen by the sprite switch.
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    // Head_0_C gets SetInvisible(false) and is activated before its sprite is set.
                    // This method never sets its position or size.
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_2"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0_C.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_3"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_4"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0_C.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_1"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_2"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0_C.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_3"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(false);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0_C.SetImage(
                        Resources.Load<Sprite>("Scenario/4_emotion/impatience_4"));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0_C.img,
                            new Color(1, 1, 1, 1), TimeLength[1]));
                }
                    break;

                case "Head_Shock":
                {
                    //////////////////////////////////////////////////////////
                    //Shock
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.5f,
                            0.5f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // Shock starts at size 0.1 by 0.0001 with a rotate call of 0.5, then its
                    // height goes to 0.1 over TimeLength[1] = 0.5, followed by a hold.
                    float Runtime_Pos_X_0 = 0.4264f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.0933f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;
                    float Runtime_Size_X_0 = 0.1f;
                    float Runtime_Size_Y_0 = 0.0001f;
                    float RotateAngle = 0.5f;

                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt, RotateAngle,
                        0));
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    Runtime_Size_X_0 = 0.1f;
                    Runtime_Size_Y_0 = 0.1f;
                    // The resize is awaited and then the scaled hold runs. There is no checkpoint
                    // between them, so a stop request is only noticed after the hold.
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    yield return new WaitForSeconds(master.StoryTimingRate * TimeLength[2]);
                }
                    break;

                case "Head_Musicmark":
                {
                    /////////////////////////////////////////////////
                    //Musicmark
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.1f,
                            0.1f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    //Mid
                    float Runtime_Pos_X_0 = 0.3896f;
                    // Two notes: Head_0 above the face at (0.3896, +0.104, capped) and Head_1 to
                    // the right at (0.5966, -0.0467), uncapped. Both are posed instantly with a
                    // rotate call of 5, then brought to alpha 1 together.
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y + 0.1040295f;
                    if (Runtime_Pos_Y_0 > UpperLimit)
                        Runtime_Pos_Y_0 = UpperLimit;
                    float Runtime_Size_X_0 = 0.06f;
                    float Runtime_Size_Y_0 = 0.06f;

                    //Above R1
                    float Runtime_Pos_X_1 = 0.5966f;
                    float Runtime_Pos_Y_1 = FaceCenterPos_Y - 0.04665f;
                    float Runtime_Size_X_1 = 0.04f;
                    float Runtime_Size_Y_1 = 0.04f;
                    float RotateAngle_1 = 5f;
                    float RotateAngle_2 = -5f;

                    CharacterUnit.Chara_Image_Effect_Head_1.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt, RotateAngle_1,
                        0));
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Pos_X_1, Runtime_Pos_Y_1), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), 0));
                    master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_1.rt, RotateAngle_1,
                        0));
                    // Head_0's colour change is started without waiting; Head_1's change, with the
                    // same duration, is the one awaited.
                    master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                        yield return
                            master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_1.img,
                                new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    // Four beats, each of two half-steps over TimeLength[1]. First Head_0 shrinks
                    // to 0.045 while Head_1 grows to 0.055, with rotate calls of +15 and -15. Then
                    // Head_0 returns to 0.06 and Head_1 to 0.04, with the angles reversed. Only
                    // Head_0's resize is awaited, and at 0.1 per half-step the loop takes 0.8 s.
                    // The checkpoint follows only the first half-step.
                    for (int i = 0; i < 4; i++)
                    {
                        //Mid
                        Runtime_Size_X_0 = 0.045f;
                        Runtime_Size_Y_0 = 0.045f;

                        //Above R1
                        Runtime_Size_X_1 = 0.055f;
                        Runtime_Size_Y_1 = 0.055f;
                        RotateAngle_1 = 15f;
                        RotateAngle_2 = -15f;

                        CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);

                        //Note animation
                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            RotateAngle_1, TimeLength[1]));
                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            RotateAngle_2, TimeLength[1]));
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }

                        //mid
                        Runtime_Size_X_0 = 0.06f;
                        Runtime_Size_Y_0 = 0.06f;
                        //Above R1
                        Runtime_Size_X_1 = 0.04f;
                        Runtime_Size_Y_1 = 0.04f;
                        RotateAngle_1 = -15f;
                        RotateAngle_2 = 15f;
                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            RotateAngle_1, TimeLength[1]));
                        master.StartCoroutine(master.Effect_Rotate(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            RotateAngle_2, TimeLength[1]));
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    }
                    // Checkpoint after all four beats, before the final resize.
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    // Final sizes of 0.065 and 0.045 over TimeLength[2]. These are the sizes left
                    // showing when FlagStay is 1.
                    Runtime_Size_X_0 = 0.065f;
                    Runtime_Size_Y_0 = 0.065f;
                    Runtime_Size_X_1 = 0.045f;
                    Runtime_Size_Y_1 = 0.045f;
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[2]));
                    yield return
                            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[2]));

                }
                    break;

                case "Head_Kirakira":
                {
                    /////////////////////////////////////////////////
                    //Star
                    float[] TimeLength = new float[3]
                    {
                            0.01f,
                            0.1f,
                            0.1f
                    };

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        for (int i = 0; i < TimeLength.Length; i++)
                            TimeLength[i] = 0;
                    }

                    // Star Head_0 sits left of centre, slightly below the face centre and
                    // uncapped. Head_1 sits to the right, 0.0886 above the face centre and capped
                    // at UpperLimit.
                    float Runtime_Pos_X_0 = 0.3804f;
                    float Runtime_Pos_Y_0 = FaceCenterPos_Y - 0.03732f;
                    float Runtime_Size_X_0 = 0.06f;
                    float Runtime_Size_Y_0 = 0.06f;

                    float Runtime_Pos_X_1 = 0.6196f;
                    float Runtime_Pos_Y_1 = FaceCenterPos_Y + 0.088635f;
                    if (Runtime_Pos_Y_1 > UpperLimit)
                        Runtime_Pos_Y_1 = UpperLimit;
                    float Runtime_Size_X_1 = 0.035f;
                    float Runtime_Size_Y_1 = 0.035f;

                    // Head_1 is activated before Head_0. Both are posed with zero durations and
                    // brought to alpha 1 together, and only Head_0's change is awaited.
                    CharacterUnit.Chara_Image_Effect_Head_1.gameObject.SetActive(true);
                    CharacterUnit.Chara_Image_Effect_Head_0.gameObject.SetActive(true);
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Pos_X_0, Runtime_Pos_Y_0), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                        new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), 0));
                    master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Pos_X_1, Runtime_Pos_Y_1), 0));
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), 0));
                    master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_1.img,
                        new Color(1, 1, 1, 1), TimeLength[0]));
                    yield return
                        master.StartCoroutine(master.Effect_ReColor(CharacterUnit.Chara_Image_Effect_Head_0.img,
                            new Color(1, 1, 1, 1), TimeLength[0]));
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }

                    // Four twinkles: grow to 0.085 and 0.07, then shrink to 0.04 and 0.03, each
                    // over TimeLength[1], which takes 0.8 s with the default timings. The final
                    // sizes after the loop are 0.07 and 0.05 over TimeLength[2].
                    for (int i = 0; i < 4; i++)
                    {
                        //Grow
                        Runtime_Size_X_0 = 0.085f;
                        Runtime_Size_Y_0 = 0.085f;
                        Runtime_Size_X_1 = 0.07f;
                        Runtime_Size_Y_1 = 0.07f;
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                        if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                        {
                            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                            if (Util.isDebug)
                                Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                          "]Stop by next effect");
                            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                            CharacterUnit.Flag_Is_Character_Moving = 0;
                            if (Util.isDebug)
                                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                            yield break;
                        }

                        //Shrink
                        Runtime_Size_X_0 = 0.04f;
                        Runtime_Size_Y_0 = 0.04f;
                        Runtime_Size_X_1 = 0.03f;
                        Runtime_Size_Y_1 = 0.03f;
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                            new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[1]));
                        yield return
                            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                                new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[1]));
                    }
                    // Checkpoint after the twinkles, before the final resize.
                    if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
                    {
                        CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                        if (Util.isDebug)
                            Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName +
                                      "]Stop by next effect");
                        CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                        CharacterUnit.Flag_Is_Character_Moving = 0;
                        if (Util.isDebug)
                            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                        yield break;
                    }
                    Runtime_Size_X_0 = 0.07f;
                    Runtime_Size_Y_0 = 0.07f;
                    Runtime_Size_X_1 = 0.05f;
                    Runtime_Size_Y_1 = 0.05f;
                    master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                        new Vector2(Runtime_Size_X_1, Runtime_Size_Y_1), TimeLength[2]));
                    yield return
                        master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                            new Vector2(Runtime_Size_X_0, Runtime_Size_Y_0), TimeLength[2]));
                }
                    break;
            }



            // FlagStay 1 leaves the mark at its final pose and only releases the flags. This check
            // comes before the stop check, so a pending stop flag is cleared here too. The next
            // mark still runs SetInvisible(true) on all three images when it starts.
            if (FlagStay == 1)
            {
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                CharacterUnit.Flag_Is_Character_Moving = 0;
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                yield break;
            }
            // A stop request that arrived during the last step ends the run without restoring the
            // base pose; the new mark resets the pose when it starts.
            if (CharacterUnit.Flag_To_Stop_Playing_HeadMark == 1)
            {
                CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
                if (Util.isDebug)
                    Debug.Log("HeadEffect[" + CharacterUnit.CharaNameID + ":" + EffectName + "]Stop by next effect");
                CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
                CharacterUnit.Flag_Is_Character_Moving = 0;
                if (Util.isDebug)
                    Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                yield break;
            }
            // Normal ending: base pose with zero durations, SetInvisible(true) on all three
            // images, and all three flags cleared, which frees the unit for the next motion or
            // mark.
            master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                new Vector2(ori_pos_X[0], ori_pos_Y[0]), 0));
            master.StartCoroutine(master.Effect_RePosition_SR(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                new Vector2(ori_pos_X[1], ori_pos_Y[1]), 0));
            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_0.rt,
                new Vector2(ori_size_X[0], ori_size_Y[0]), 0));
            master.StartCoroutine(master.Effect_ReSize(CharacterUnit.Chara_Image_Effect_Head_1.rt,
                new Vector2(ori_size_X[1], ori_size_Y[1]), 0));
            CharacterUnit.Chara_Image_Effect_Head_0.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_0_C.SetInvisible(true);
            CharacterUnit.Chara_Image_Effect_Head_1.SetInvisible(true);
            CharacterUnit.Flag_To_Stop_Playing_HeadMark = 0;
            CharacterUnit.Flag_Is_Playing_HeadMark_Now = 0;
            CharacterUnit.Flag_Is_Character_Moving = 0;
            if (Util.isDebug)
                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
        }
    }
}
