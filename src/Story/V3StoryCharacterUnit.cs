/*
 * Holds one on-stage character's images, table keys and state flags, and runs its movement and
 * head-mark effects through coroutines started on the story manager. Moves animate the root rect's
 * pivot with DOTween, so the pivot serves as the character's place on screen. The 0/1 flags
 * coordinate coroutines: the movement flags mark a move in progress, and the head-mark flags let a
 * refresh wait until a playing head effect has stopped. Refresh returns the unit to a blank
 * reusable state, so the manager and every image field must be set before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
namespace Story
{
    public class V3StoryCharacterUnit : V3StoryBaseUIUnit
    {
        /// <summary>
        /// Set by the constructor. ResetHeadMarks and ShakeX use it to start coroutines, so a unit
        /// built with a null manager fails on Refresh.
        /// </summary>
        private S3StoryV3Manager master = null;

        public V3StoryCharacterUnit(S3StoryV3Manager Manager, int ID)
        {
            master = Manager;
            this.UnitID = ID;

            return;
        }

        public int UnitID;

        public GameObject Object_Total;
        public RectTransform Rect_Total;

        public GameObject Body_Mask;
        public ImageController Chara_Image_Body_Shadow;    // body shadow
        public ImageController Chara_Image_Body;           // body
        public ImageController Chara_Image_Effect_Head_0;     // Head 0
        public ImageController Chara_Image_Effect_Head_0_C;   // Head 0 Const
        public ImageController Chara_Image_Effect_Head_1;     // Head 1

        public int Flag_New_HeadMark;
        public int Flag_Is_Playing_HeadMark_Now;
        public int Flag_To_Stop_Playing_HeadMark;

        public int Flag_Is_Character_Moving;
        public int Flag_To_Stop_Character_Movement;

        public IEnumerator ResetHeadMarksForNewEffect()
        {
            // Checks about once per 60 Hz frame and ends only when other code sets the stop flag
            // away from 1.
            while (this.Flag_To_Stop_Playing_HeadMark == 1)
            {
                yield return new WaitForSeconds(0.0166f);
            }
            this.ResetHeadMarks();
        }


        public void SetAllInvisible()
        {
            this.Chara_Image_Body_Shadow.SetInvisible(true);
            // SetInvisible(false) leaves the body visible while the shadow is hidden.
            this.Chara_Image_Body.SetInvisible(false);
        }

        public void ResetHeadMarks()
        {
            this.Chara_Image_Effect_Head_0.SetInvisible(true);
            this.Chara_Image_Effect_Head_1.SetInvisible(true);
            this.Chara_Image_Effect_Head_0_C.SetInvisible(true);

            this.Chara_Image_Effect_Head_0.img.sprite = null;
            this.Chara_Image_Effect_Head_1.img.sprite = null;
            this.Chara_Image_Effect_Head_0_C.img.sprite = null;
            // Both animated head marks go back to a small (0.1, 0.1) box at offset (0.15, 0.675),
            // each with a 0.00 duration argument. The constant mark is hidden and cleared but not
            // moved.
            Vector2 EffectOffestB = new Vector2(0.15f, 0.675f);
            Vector2 EffectSizeB = new Vector2(0.10f, 0.10f);

            this.master.StartCoroutine(this.master.Effect_RePosition_SR(this.Chara_Image_Effect_Head_0.rt, EffectOffestB, 0.00f));
            this.master.StartCoroutine(this.master.Effect_RePosition_SR(this.Chara_Image_Effect_Head_1.rt, EffectOffestB, 0.00f));
            this.master.StartCoroutine(this.master.Effect_ReSize(this.Chara_Image_Effect_Head_0.rt, EffectSizeB, 0.00f));
            this.master.StartCoroutine(this.master.Effect_ReSize(this.Chara_Image_Effect_Head_1.rt, EffectSizeB, 0.00f));
            return;
        }


        public IEnumerator RefreshDelayed()
        {
            // If a head effect is playing, the stop flag is raised and the refresh waits for the
            // reset coroutine. The unit is never cleared under a running effect.
            if (this.Flag_Is_Playing_HeadMark_Now == 1)
            {
                this.Flag_To_Stop_Playing_HeadMark = 1;
                yield return this.master.StartCoroutine(this.ResetHeadMarksForNewEffect());
            }
            this.Refresh();
        }

        public string PreviousMovementCommand = string.Empty;

        public override void Refresh()
        {
            base.Refresh();

            this.CharaNameID = null;
            this.CharaFaceID = null;
            this.PositionID = null;

            this.FacePositionX = 0.5f;
            this.FacePositionY = 0.85f;

            this.FaceSize = 1.00f;

            this.SetAllInvisible();
            this.Chara_Image_Body_Shadow.ResetImage();
            this.Chara_Image_Body.ResetImage();
            // A pivot of (-0.010, 0) is the rest position that later moves tween away from.
            this.Rect_Total.pivot = new Vector2(-0.010f, 0.000f);
            this.ResetHeadMarks();
            this.ForceRebuildLayout();

            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
            // Refresh zeroes every movement and head-mark flag, so a coroutine still waiting on
            // one of them sees the unit as idle.
            this.Flag_Is_Character_Moving = 0;
            this.Flag_To_Stop_Character_Movement = 0;

            this.Flag_Is_Playing_HeadMark_Now = 0;
            this.Flag_To_Stop_Playing_HeadMark = 0;

        }

        public IEnumerator LittleJump(MonoBehaviour master, float MoveTime = 0.0f)
        {
            // A jump keeps x and goes up to pivot y 0.125 and back to 0. For example, a MoveTime
            // of 0.4 gives two 0.2 s halves.
            yield return master.StartCoroutine(this.MoveByInput(this.Rect_Total.pivot.x, 0.125f, MoveTime / 2f));
            yield return master.StartCoroutine(this.MoveByInput(this.Rect_Total.pivot.x, 0.000f, MoveTime / 2f));
            yield break;
        }

        public void ForceRebuildLayout()
        {
            return;
        }

        public IEnumerator ShakeX(float ShakeTime)
        {
            // The moving flag stays at 1 for the whole shake and drops to 0 only after the
            // manager's shake coroutine finishes.
            this.Flag_Is_Character_Moving = 1;
            yield return master.StartCoroutine(master.Shake_X_V2(this.Chara_Image_Body.transform, 0.55f, ShakeTime, 0.2f));
            Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
            this.Flag_Is_Character_Moving = 0;
            yield break;
        }

        public IEnumerator MoveByInput(float X, float Y, float MoveTime = 0.0f)
        {
            bool end = false;
            // The caller resumes only after the tween's OnComplete fires, polled once per frame. A
            // MoveTime of 0 still waits at least one frame.
            this.Rect_Total.DOPivot(new Vector2(X, Y), MoveTime).OnComplete(() => { end = true; });
            while (!end)
            {
                yield return null;
            }
            yield break;
        }

        public IEnumerator MoveByPosition(S3StoryV3Manager master, float MoveTime = 0.0f, int FlagAutoGenTime = 0, int Flag_DontResetMoveFlag = 0)
        {
            this.Flag_Is_Character_Moving = 1;
            S3StoryV3TableDef_Position Position;
            // An unknown position ID refreshes the unit instead of moving it, and that refresh
            // also clears the moving flag.
            if (master.Tables.Positions.TryGetValue(this.PositionID, out Position) == false)
            {
                yield return master.StartCoroutine(this.RefreshDelayed());
                yield break;
            }
            if (FlagAutoGenTime == 0)
            {
                yield return master.StartCoroutine(this.MoveByInput(Position.PosX, Position.PosY, MoveTime));
            }
            else
            {
                // Diff sums the absolute x and y distances to the target. From pivot (0.2, 0) to
                // (0.6, 0.1) it comes to 0.5.
                float Diff = 0.00f;
                Diff +=
                    ((
                        (Position.PosX > this.Rect_Total.pivot.x)
                            ? Position.PosX - this.Rect_Total.pivot.x
                            : this.Rect_Total.pivot.x - Position.PosX
                     ));
                Diff +=
                    ((
                        (Position.PosY > this.Rect_Total.pivot.y)
                            ? Position.PosY - this.Rect_Total.pivot.y
                            : this.Rect_Total.pivot.y - Position.PosY
                    ));
                yield return master.StartCoroutine(this.MoveByInput(Position.PosX, Position.PosY, MoveTime));
            }
            // Passing 1 leaves the moving flag at 1 after arrival, so the caller must clear it
            // later.
            if (Flag_DontResetMoveFlag != 1)
            {
                Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
                this.Flag_Is_Character_Moving = 0;
            }

            yield break;
        }


        public string CharaNameID;

        public string CharaFaceID;

        public string PositionID;

        /// <summary>
        /// Refresh sets these to 0.5 and 0.85 and FaceSize to 1.0.
        /// </summary>
        public float FacePositionX;
        public float FacePositionY;

        public float FaceSize;
    }
}
