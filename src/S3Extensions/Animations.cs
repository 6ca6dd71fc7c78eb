/*
 * Plays UI show and hide transitions on a RectTransform through DOTween and tracks which objects
 * are mid-transition. UiAnim registers the object's instance ID in a static list and waits
 * args.waitTime. It then finds the camera of the nearest ScreenSpaceCamera canvas above the rect
 * and derives off-screen limits from that camera's viewport corners. It starts the tweens chosen
 * by args.type; each completion handler or early exit removes the ID again and invokes
 * args.callback. IsExistMovingList lets callers ask whether a rect is still in that list, and
 * EffectArgs carries the settings for one call.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;
using System;
using System.Linq;

namespace S3Extensions
{
    /// <summary>
    /// Extension methods on RectTransform; their only state is the static MovingObjList below,
    /// shared by every caller.
    /// </summary>
    public static class Animations
    {
        /// <summary>
        /// Yields for a single frame and then ends; it reads neither rect nor args.
        /// </summary>
        public static IEnumerator UiAnimCo(this RectTransform rect, EffectArgs args)
        {
            yield return null;
        }

        /// <summary>
        /// Only one step runs synchronously: the rect is added to the moving list at once, so
        /// IsExistMovingList is already true during the wait. Everything else runs later inside the
        /// delayed call, and each branch that finishes the animation removes the rect again.
        /// </summary>
        public static void UiAnim(this RectTransform rect, EffectArgs args, RectTransform coroutineRect = null)
        {
            MovingList_TryAdd(rect);
            // Position, scale and size are read when the delay ends, not when UiAnim is called, so
            // changes made during waitTime become the values the rect returns to.
            DOVirtual.DelayedCall(args.waitTime, () =>
            {

                // Viewport (0.5, 0.5) is the centre of the camera's view; ViewportToWorldPoint
                // treats the z of 0.5 as the distance from the camera.
                Vector3 worldVect = new Vector3(0.5f, 0.5f, 0.5f);
                var cameraObj = DispCamera(rect);
                // With no ScreenSpaceCamera canvas above the rect, types that need the camera do
                // not animate; the rect is removed from the moving list and the callback runs.
                // Other types animate as usual.
                if (cameraObj == null && NeedsCamera(args.type))  //カメラの情報が含まれていない場合はreturn
                {
                    MovingList_TryDelete(rect);
                    if (args.callback != null) args.callback.Invoke();
                    return;
                }
                // Only camera-dependent types read the corner points; for other types with no
                // camera they stay Vector3.zero and the limits derived from them go unused.
                bool hasCamera = cameraObj != null;
                var tmp_cameraCenter = hasCamera ? cameraObj.ViewportToWorldPoint(worldVect) : Vector3.zero;
                // Viewport (1,1) is the top-right corner of the view and (0,0) the bottom-left,
                // whatever the variable names say; the top and right limits below both come from
                // (1,1), the bottom and left ones from (0,0).
                var tmp_cameraLeftUp = hasCamera ? cameraObj.ViewportToWorldPoint(Vector3.one) : Vector3.zero;         //カメラの表示領域の右上
                var tmp_cameraLeftDown = hasCamera ? cameraObj.ViewportToWorldPoint(Vector3.zero) : Vector3.zero;      //カメラの表示領域の左下
                var tmp_cameraRightDown = hasCamera ? cameraObj.ViewportToWorldPoint(Vector3.zero) : Vector3.zero;     //カメラの表示領域の下端                
                var tmp_cameraRightTop = hasCamera ? cameraObj.ViewportToWorldPoint(Vector3.one) : Vector3.zero;      //カメラの表示領域の右端

                // Original local position, scale and size; the hide branches restore the ones they
                // change after deactivating, so the next show starts from the same layout.
                var localPos = rect.localPosition;                              //対象オブジェクトのローカル
                var VisiblePos_localSacle = rect.localScale;                    //指定オブジェクトの元の大きさ
                float sizeY = rect.sizeDelta.y;                                 //対象オブジェクトの元の高さ
                float sizeX = rect.sizeDelta.x;                                 //対象オブジェクトの元の幅

                //画面外に隠れた遷移時に使用するための変数（カメラの表示範囲を加味しての方向の限界値）
                float max_Y = rect.localPosition.y + rect.InverseTransformPoint(tmp_cameraLeftUp).y + (sizeY / 2);
                // InverseTransformPoint gives the camera corner relative to the rect, and adding
                // localPosition offsets it by the rect's current place; half the height pushes the
                // rect fully past the edge. Example: localPosition.y 100, top corner at 440
                // relative to the rect, height 200 give max_Y = 100 + 440 + 100 = 640. min_Y
                // mirrors this with the bottom-left corner and minus half the height.
                float min_Y = rect.localPosition.y + rect.InverseTransformPoint(tmp_cameraLeftDown).y - (sizeY / 2);

                // Only logs a warning; the animation still runs with stretched anchors.
                Rect_AncorCheck(rect); //対象のアンカー情報チェック。アンカーが一点指定でなければ警告を出す

                //一時的な格納先。
                bool isHadCanvas = false;


                // isHadCanvas, declared above, is captured by the fade completion handlers to
                // decide whether the CanvasGroup they used was added temporarily and must be
                // destroyed.
                switch (args.type)
                {
                    // Activate and Deactivate switch the object at once, with no tween, and finish
                    // right after the delay.
                    case AnimType.Activate:
                        if (!rect.gameObject.activeSelf)
                            rect.gameObject.SetActive(true);

                        MovingList_TryDelete(rect);
                        //コールバックアクションがあるなら実行
                        if (args.callback != null) args.callback.Invoke();
                        break;
                    case AnimType.Deactivate:
                        if (rect.gameObject.activeSelf)
                            rect.gameObject.SetActive(false);
                        MovingList_TryDelete(rect);
                        //コールバックアクションがあるなら実行
                        if (args.callback != null) args.callback.Invoke();
                        break;
                    case AnimType.PopUpCenter:
                        if (cameraObj == null) return;
                        // A zero-duration tween snaps the scale to zero and activates the object
                        // when it completes, so it does not show at full size before growing.
                        rect.DOScale(Vector3.zero, 0).OnComplete(() => rect.gameObject.SetActive(true));
                        // Shifting by the camera centre's offset relative to the rect places it at
                        // the view centre; the two tweens below move it back to localPos while
                        // growing to its original scale, so it pops out of the screen centre.
                        rect.localPosition += rect.InverseTransformPoint(tmp_cameraCenter);
                        rect.DOLocalMove(localPos, args.duration).SetEase(args.ease);
                        rect.DOScale(VisiblePos_localSacle, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.PopUpCenter_OFF:
                        if (cameraObj == null) return;
                        // Position and scale are saved before the tweens so the completion handler
                        // can put the hidden object back where it was and at its former size.
                        var PoPCenterOFF = VisiblePos_localSacle;
                        var PoPCenterOFF_localPos = rect.localPosition;
                        Vector3 localPos_PopUpOff = rect.localPosition + rect.InverseTransformPoint(tmp_cameraCenter);
                        rect.DOLocalMove(localPos_PopUpOff, args.duration).SetEase(args.ease);
                        rect.DOScale(0, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            rect.gameObject.SetActive(false);
                            rect.localPosition = PoPCenterOFF_localPos;
                            rect.localScale = PoPCenterOFF;
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.PopUpFromObj:
                        //対象のなんちゃらから出現する、ポップアップ演出
                        rect.DOScale(Vector3.zero, 0).OnComplete(() => rect.gameObject.SetActive(true));
                        // Needs args.ifPopUpFromObj_obj; the rect jumps to that object's world
                        // position, then tweens back to its saved local position while growing.
                        rect.position = args.ifPopUpFromObj_obj.position;
                        rect.DOLocalMove(localPos, args.duration).SetEase(args.ease);
                        rect.DOScale(VisiblePos_localSacle, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Moves in world space toward ifPopUpFromObj_obj while shrinking to zero; on
                    // completion it is deactivated and its local position and scale are reset.
                    case AnimType.PopUpFromObj_OFF:
                        //対象のなんちゃらへ戻って消える、ポップアップ演出
                        rect.DOMove(args.ifPopUpFromObj_obj.position, args.duration).SetEase(args.ease);
                        rect.DOScale(0, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            rect.gameObject.SetActive(false);
                            rect.localPosition = localPos;
                            rect.localScale = VisiblePos_localSacle;
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Starts at max_Y, just above the top edge, and slides down to the original y;
                    // x and z stay unchanged.
                    case AnimType.MoveFromTop:
                        //対象オブジェクトの上から出現する遷移
                        rect.DOLocalMove(new Vector3(localPos.x, max_Y, localPos.z), 0).OnComplete(() => rect.gameObject.SetActive(true));
                        rect.DOLocalMoveY(localPos.y, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.MoveToTop:
                        //max_Yは、画面上外の座標。
                        //対象オブジェクトの上に移動するアニメーション
                        var tmp_max_Y = localPos.y + rect.transform.InverseTransformPoint(tmp_cameraLeftUp).y + (sizeY / 2);
                        // tmp_max_Y above uses the same formula as max_Y, since localPos.y equals
                        // the current local y here. The object is activated first so the slide is
                        // visible even if it was hidden.
                        rect.gameObject.SetActive(true);

                        rect.DOLocalMoveY(tmp_max_Y, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            // Restoring localPos after deactivation leaves the hidden object at
                            // its layout position for the next show.
                            rect.localPosition = localPos;
                            if (args.callback != null) args.callback.Invoke();
                        });

                        break;
                    // Mirror of MoveFromTop: starts at min_Y, just below the bottom edge, and
                    // slides up to the original y.
                    case AnimType.MoveFromUnder:
                        //対象オブジェクトの下位置から出現する
                        rect.DOLocalMove(new Vector3(localPos.x, min_Y, localPos.z), 0).OnComplete(() => rect.gameObject.SetActive(true));
                        rect.DOLocalMoveY(localPos.y, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Slides down to min_Y, then hides and restores the original position.
                    case AnimType.MoveToUnder:
                        rect.gameObject.SetActive(true);
                        rect.DOLocalMoveY(min_Y, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            rect.localPosition = localPos;
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Starts half its width beyond the left view edge, computed like min_Y but on
                    // x, and slides right to the original x.
                    case AnimType.MoveFromLeft:
                        //画面左から出現するUI
                        float tmp_min_X = rect.localPosition.x + rect.InverseTransformPoint(tmp_cameraLeftDown).x - (sizeX / 2);
                        rect.DOLocalMove(new Vector3(tmp_min_X, localPos.y, localPos.z), 0).OnComplete(() => rect.gameObject.SetActive(true));
                        rect.DOLocalMoveX(localPos.x, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });

                        break;
                    case AnimType.MoveToLeft:
                        // Same target as MoveFromLeft's start: (sizeX / 2) * (-1) is just -sizeX /
                        // 2.
                        float tmp_min_X_OFF = rect.localPosition.x + rect.transform.InverseTransformPoint(tmp_cameraLeftDown).x + (sizeX / 2) * (-1);
                        rect.gameObject.SetActive(true);
                        rect.DOLocalMoveX(tmp_min_X_OFF, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            rect.localPosition = localPos;
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.MoveFromRight:
                        // Right limit from viewport (1,1) plus half the width; example: local x 0,
                        // right corner 540 relative to the rect, width 300 give 0 + 540 + 150 =
                        // 690.
                        float tmp_max_X = rect.localPosition.x + rect.InverseTransformPoint(tmp_cameraRightTop).x + (sizeX / 2);
                        rect.DOLocalMove(new Vector3(tmp_max_X, localPos.y, localPos.z), 0).OnComplete(() => rect.gameObject.SetActive(true));
                        rect.DOLocalMoveX(localPos.x, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });

                        break;
                    // Slides out to the same right limit, then hides and returns to localPos.
                    case AnimType.MoveToRight:
                        float tmp_max_X_OFF = rect.localPosition.x + rect.InverseTransformPoint(tmp_cameraRightTop).x + (sizeX / 2);
                        rect.gameObject.SetActive(true);
                        rect.DOLocalMoveX(tmp_max_X_OFF, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            rect.localPosition = localPos;
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.Extend_Vertical:
                        // The y scale is set to zero directly rather than by a tween, so the
                        // object is already flat when it becomes active.
                        rect.localScale = new Vector3(rect.localScale.x, 0, rect.localScale.z);
                        rect.gameObject.SetActive(true);
                        rect.DOScaleY(VisiblePos_localSacle.y, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.Shrink_Vertical:
                        rect.gameObject.SetActive(true);
                        rect.DOScaleY(0, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            // Only the y scale is restored after hiding; x and z keep whatever
                            // values they have at that moment.
                            rect.localScale = new Vector3(rect.localScale.x, VisiblePos_localSacle.y, rect.localScale.z);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Horizontal counterpart of Extend_Vertical, working on the x scale.
                    case AnimType.Extend_Horizontal:
                        rect.localScale = new Vector3(0, rect.localScale.y, rect.localScale.z);
                        rect.gameObject.SetActive(true);
                        rect.DOScaleX(VisiblePos_localSacle.x, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    // Horizontal counterpart of Shrink_Vertical; only the x scale is restored.
                    case AnimType.Shrink_Horizontal:
                        rect.gameObject.SetActive(true);
                        rect.DOScaleX(0, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            rect.gameObject.SetActive(false);
                            rect.localScale = new Vector3(VisiblePos_localSacle.x, rect.localScale.y, rect.localScale.z);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.FadeIn:
                        // Switch sections share one scope, so this variable is also used by
                        // FadeOut, which assigns it before reading it.
                        CanvasGroup tmp_CanvasGroup;
                        if (rect.GetComponent<CanvasGroup>() != null)
                        {
                            tmp_CanvasGroup = rect.gameObject.GetComponent<CanvasGroup>();
                            isHadCanvas = true;
                        }
                        else
                        {
                            // A CanvasGroup added here is temporary and is destroyed when the fade
                            // ends; an existing one is kept.
                            tmp_CanvasGroup = rect.gameObject.AddComponent<CanvasGroup>();
                        }

                        // Alpha is zeroed before activation so the object appears from fully
                        // transparent.
                        tmp_CanvasGroup.alpha = 0;
                        rect.gameObject.SetActive(true);
                        tmp_CanvasGroup.interactable = true;
                        tmp_CanvasGroup.DOFade(1, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            if (!isHadCanvas) UnityEngine.Object.DestroyImmediate(tmp_CanvasGroup);
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.FadeOut:
                        if (rect.GetComponent<CanvasGroup>() != null)
                        {
                            tmp_CanvasGroup = rect.gameObject.GetComponent<CanvasGroup>();
                            isHadCanvas = true;
                        }
                        else
                        {
                            tmp_CanvasGroup = rect.gameObject.AddComponent<CanvasGroup>();
                        }
                        // Input is blocked while fading out and re-enabled after hiding; an
                        // existing CanvasGroup is left at alpha 0, which FadeIn resets before
                        // fading up.
                        tmp_CanvasGroup.interactable = false;
                        tmp_CanvasGroup.DOFade(0, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            rect.gameObject.SetActive(false);
                            tmp_CanvasGroup.interactable = true;
                            if (!isHadCanvas) UnityEngine.Object.DestroyImmediate(tmp_CanvasGroup);
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.ScaleDown:
                        float scale_x = rect.localScale.x;
                        float scale_y = rect.localScale.y;
                        // Snaps to three times the current x and y scale, then shrinks back;
                        // example: scale 1 jumps to 3 and tweens back to 1. The z scale stays
                        // unchanged.
                        rect.DOScale(new Vector3(scale_x * 3, scale_y * 3, rect.localScale.z), 0).OnComplete(delegate ()
                        {
                            rect.gameObject.SetActive(true);
                        });
                        rect.DOScale(new Vector3(scale_x, scale_y, rect.localScale.z), args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.MoveFrom_obj:
                        // Like PopUpFromObj without scaling: jumps to the source object's world
                        // position and slides back to localPos.
                        rect.DOMove(args.ifPopUpFromObj_obj.position, 0).OnComplete(delegate
                        {
                            rect.gameObject.SetActive(true);
                        });
                        rect.DOLocalMove(localPos, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            MovingList_TryDelete(rect);
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    case AnimType.MoveTo_obj:
                        // Moves in world space onto ifPopUpFromObj_obj, then hides and restores
                        // position and scale.
                        rect.DOMove(args.ifPopUpFromObj_obj.position, args.duration).SetEase(args.ease).OnComplete(delegate ()
                        {
                            rect.gameObject.SetActive(false);
                            //ローカルポジションを、オリジナル状態に戻す
                            rect.localPosition = localPos;
                            rect.localScale = VisiblePos_localSacle;
                            MovingList_TryDelete(rect);
                            //コールバックアクションがあるなら実行
                            if (args.callback != null) args.callback.Invoke();
                        });
                        break;
                    default:
                        // An unhandled type only logs; the rect stays in the moving list and the
                        // callback is not invoked.
                        Debug.LogError("表示されるはずない。アニメーションのタイプが指定されてません");
                        break;
                }
            });
        }

        /// <summary>
        /// Instance IDs of GameObjects whose UiAnim is pending or running; static, so shared across
        /// every rect and caller.
        /// </summary>
        private static List<int> MovingObjList = new List<int>();

        private static void MovingList_TryAdd(RectTransform rect)
        {
            // An ID is stored at most once; a second UiAnim on an object already listed adds
            // nothing, and the first removal clears it.
            if (!MovingObjList.Contains(rect.gameObject.GetInstanceID()))
            {
                MovingObjList.Add(rect.gameObject.GetInstanceID());
            }
            else
                return;
        }

        private static void MovingList_TryDelete(RectTransform rect)
        {
            // Removing an ID that is not listed only logs a warning; nothing is thrown.
            if (MovingObjList.Contains(rect.gameObject.GetInstanceID()))
            {
                MovingObjList.Remove(rect.gameObject.GetInstanceID());
            }
            else
                Debug.LogWarning(" instanceIDを削除しようとしましたが、リストにありません ");
        }

        public static bool IsExistMovingList(this RectTransform rect)
        {
            // True from the moment UiAnim is called until a completion handler or early exit
            // removes the ID.
            if (MovingObjList.Contains(rect.gameObject.GetInstanceID()))
                return true;
            else
                return false;
        }

        private static Camera DispCamera(Transform obj)
        {
            Canvas canvas;
            // Walks from obj up through its parents; a Canvas with another render mode is skipped
            // and the search goes on upward, so the first ScreenSpaceCamera canvas found wins.
            for (Transform temp = obj; temp != null; temp = temp.parent)
            {
                canvas = temp.GetComponent<Canvas>();
                if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceCamera)
                {
                    // The canvas's worldCamera may itself be null if none is assigned.
                    return canvas.worldCamera;
                }
            }
            // Reached only when no ancestor qualifies; the null result makes UiAnim finish
            // camera-dependent types at once.
            Debug.LogError(" RenderMode: ScreenSpaceCameraのキャンバスが見つかりません ");
            return null;
        }

        private static bool NeedsCamera(AnimType type)
        {
            // True for the types that use the view centre or edges: the two centre pop-ups and the
            // eight edge slides.
            switch (type)
            {
                case AnimType.PopUpCenter:
                case AnimType.PopUpCenter_OFF:
                case AnimType.MoveFromTop:
                case AnimType.MoveToTop:
                case AnimType.MoveFromUnder:
                case AnimType.MoveToUnder:
                case AnimType.MoveFromLeft:
                case AnimType.MoveToLeft:
                case AnimType.MoveFromRight:
                case AnimType.MoveToRight:
                    return true;
                default:
                    return false;
            }
        }

        private static void Rect_AncorCheck(RectTransform rect)
        {
            // A nonzero difference on either axis means the anchors are stretched.
            float anchorDis_x = rect.anchorMax.x - rect.anchorMin.x;
            float anchorDis_y = rect.anchorMax.y - rect.anchorMin.y;
            if (anchorDis_x != 0 || anchorDis_y != 0)
            {
                Debug.LogWarning("画面端から出てくる遷移は、対象のRecttransformのAnchorの位置を一点で指定してください（stretch不可）");
            }
        }
    }

    /// <summary>
    /// Settings for one UiAnim call; Serializable so Unity can show and save it in the inspector.
    /// </summary>
    [System.Serializable]
    public class EffectArgs
    {
        /// <summary>
        /// Seconds to wait before anything is read or animated.
        /// </summary>
        public float waitTime;
        public AnimType type;
        /// <summary>
        /// Tween length in seconds, shaped by ease.
        /// </summary>
        public float duration;
        public Ease ease;
        /// <summary>
        /// Source or target object for PopUpFromObj, PopUpFromObj_OFF, MoveFrom_obj and MoveTo_obj;
        /// other types ignore it.
        /// </summary>
        public Transform ifPopUpFromObj_obj;
        /// <summary>
        /// Invoked when the animation ends, and also when a camera-dependent type finds no camera;
        /// may be null.
        /// </summary>
        public UnityEngine.Events.UnityEvent callback;
    }
}
