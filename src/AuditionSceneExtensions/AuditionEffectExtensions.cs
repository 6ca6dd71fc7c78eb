/*
 * Animated entrances and exits for UI panels built on DOTween. Each extension schedules its work
 * with DOVirtual.DelayedCall and records the panel's GameObject instance ID in a static list
 * shared by all panels. It runs its tweens and removes the ID just before invoking the callback.
 * Edge-based moves find the camera of the nearest Screen Space - Camera canvas above the panel and
 * turn a viewport corner into world space, then into the panel's own space, offsetting by half the
 * panel's size so it rests just off screen. Entrances jump to the start pose and tween back to the
 * captured layout; exits tween away, then hide the panel and restore its pose.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AuditionSceneExtensions
{
    /// <summary>
    /// Extension tweens for UI panels. Each one waits waitTime, then works from the panel's current
    /// local position and scale, which it takes to be the resting layout. A closing effect first
    /// completes the tweens still running on the panel, so it starts from the end of an opening
    /// one; an opening effect started on a panel still moving picks up a mid-tween pose.
    /// </summary>
    public static class AuditionEffectExtensions
    {
        public static void PopUpCenter(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.OutCubic, float waitTime = 0, UnityAction callback = null)
        {
            // The final true makes the delay ignore Time.timeScale, so waitTime is counted in real
            // time even when the game is paused or slowed.
            DOVirtual.DelayedCall(waitTime, () =>
            {
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                // With no camera found the effect ends here, leaving the ID in the list, the panel
                // as it was and callback uncalled.
                if (dispCamera == null) return;

                Vector3 endLocalPos = rect.localPosition;
                Vector3 endLocalScale = rect.localScale;

                //画面中央のrecttransfromでViewportは(0.5f, 0.5f)
                Vector3 viewportPoint = new Vector3(0.5f, 0.5f, 0.5f);
                Vector3 centerViewportPos = dispCamera.ViewportToWorldPoint(viewportPoint);

                // A zero-duration tween sets the scale to zero and only activates the panel when
                // it completes, so the panel is not shown at full size before the pop-up begins.
                rect.DOScale(Vector3.zero, 0f).OnComplete(() => rect.gameObject.SetActive(true));

                //親オブジェクトを考慮して座標を補正
                rect.localPosition += rect.InverseTransformPoint(centerViewportPos);

                //動かして↑のcenterPosだったものをvirtualPosをには収まるように戻す
                rect.DOLocalMove(endLocalPos, duration).SetEase(ease);
                // The scale tween alone carries the completion work; it has the same duration and
                // ease as the move, so both finish together.
                rect.DOScale(endLocalScale, duration).SetEase(ease).OnComplete(() => 
                { 
                    MovingList_TryDelete(rect);
                    callback?.Invoke(); 
                });
            }, true);
        }

        public static void PopUpCenter_OFF(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InBack, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                // Passing true completes, rather than just stops, any running tween on the panel,
                // so an interrupted entrance snaps to its final layout and that layout is the pose
                // captured below.
                rect.DOKill(true);
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Vector3 endLocalPos = rect.localPosition;
                Vector3 endLocalScale = rect.localScale;

                //画面中央のrecttransfromでViewportは(0.5f, 0.5f)
                Vector3 viewportPoint = new Vector3(0.5f, 0.5f, 0.5f);
                Vector3 centerViewportPos = dispCamera.ViewportToWorldPoint(viewportPoint);

                //親オブジェクトを考慮して座標を補正
                Vector3 centerPos = rect.localPosition + rect.InverseTransformPoint(centerViewportPos);
                // Moves to the same screen-centre point PopUpCenter starts from while shrinking to
                // zero.
                rect.DOLocalMove(centerPos, duration).SetEase(ease);
                rect.DOScale(0f, duration).SetEase(ease).OnComplete(() => {
                    rect.gameObject.SetActive(false);
                    // Restoring position and scale after hiding leaves the panel in its layout
                    // pose, ready for the next entrance to capture it.
                    rect.localPosition = endLocalPos;
                    rect.localScale = endLocalScale;

                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true);
        }

        /// <summary>
        /// Grows out of moveStartPos, a Transform anywhere in the scene, toward the panel's current
        /// layout position; it needs no camera, so there is no early return.
        /// </summary>
        public static void PopUpFromObj(this RectTransform rect, Transform moveStartPos, float duration = 0.5f, Ease ease = Ease.OutCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                //リスト追加
                MovingList_TryAdd(rect);

                Vector3 endLocalPos = rect.localPosition;
                Vector3 endLocalScale = rect.localScale;

                rect.DOScale(Vector3.zero, 0f).OnComplete(() => rect.gameObject.SetActive(true));
                // Assigning world position puts the panel's pivot on moveStartPos; the local move
                // below then tweens from that point back to the captured local position.
                rect.position = moveStartPos.position;
                rect.DOLocalMove(endLocalPos, duration).SetEase(ease);
                rect.DOScale(endLocalScale, duration).SetEase(ease).OnComplete(() => 
                {
                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true);
        }

        /// <summary>
        /// Shrinks toward moveEndPos and then restores the original pose. Like PopUpFromObj, it uses
        /// no camera.
        /// </summary>
        public static void PopUpFromObj_OFF(this RectTransform rect, Transform moveEndPos, float duration = 0.5f, Ease ease = Ease.InBack, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                rect.DOKill(true);
                MovingList_TryAdd(rect);

                Vector3 startLocalPos = rect.localPosition;
                Vector3 startLocalScale = rect.localScale;

                // DOMove tweens in world space toward moveEndPos.position, read once here as a
                // Vector3 value, so moving moveEndPos later does not redirect the panel.
                rect.DOMove(moveEndPos.position, duration).SetEase(ease);
                rect.DOScale(0f, duration).SetEase(ease).OnComplete(() =>
                {
                    rect.gameObject.SetActive(false);
                    rect.localPosition = startLocalPos;
                    rect.localScale = startLocalScale;

                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true);
        }

        /// <summary>
        /// Slides in from above the screen down to the panel's current local y; x and z stay fixed.
        /// </summary>
        public static void MoveFromTop(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InQuart, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                // Rect_AncorCheck only logs and the effect still runs; it matters because
                // sizeDelta equals the panel's height only when both anchors are one point.
                Rect_AncorCheck(rect);

                Vector3 endLocalPos = rect.localPosition;

                //接続画面の上端をviewportPointとする
                Vector3 viewportPoint = new Vector3(1f, 1f, 1f);
                Vector3 viewportPos = dispCamera.ViewportToWorldPoint(viewportPoint);//画面上端のワールド座標取得=基準にする

                float height = rect.sizeDelta.y;//画面ピクセル
                // Example with unit scale and a centred pivot: localPosition.y 100, screen top 540
                // above the pivot in the panel's space and height 200 give destY = 100 + 540 + 100
                // = 740, so the panel's bottom edge sits on the top edge of the screen.
                float destY = rect.localPosition.y + rect.InverseTransformPoint(viewportPos).y + height / 2;
                // Only x and z of the captured layout are kept; the panel is activated once it has
                // been placed off screen.
                rect.DOLocalMove(new Vector3(endLocalPos.x, destY, endLocalPos.z), 0f).OnComplete(() => { rect.gameObject.SetActive(true); });

                //移動処理
                rect.DOLocalMoveY(endLocalPos.y, duration).SetEase(ease).OnComplete(() => 
                {
                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true); ;
        }

        /// <summary>
        /// Slides the panel up until its bottom edge reaches the top of the screen, then hides it
        /// and restores only its local position; scale is never touched.
        /// </summary>
        public static void MoveToTop(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InBack, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                rect.DOKill(true);
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 startLocalPos = rect.localPosition;

                //接続画面の上端をviewportPointとする
                Vector3 viewportPoint = new Vector3(1, 1, 1);
                Vector3 viewportPos = dispCamera.ViewportToWorldPoint(viewportPoint);//画面上端のワールド座標取得=基準にする

                float height = rect.sizeDelta.y;//画面ピクセル
                float destY = rect.localPosition.y + rect.transform.InverseTransformPoint(viewportPos).y + height / 2;

                // Activated at once, before the slide, so the exit is visible even on a panel that
                // was hidden.
                rect.gameObject.SetActive(true);
                //移動処理
                rect.DOLocalMoveY(destY, duration).SetEase(ease).OnComplete(() => 
                { 
                    MovingList_TryDelete(rect);
                    rect.gameObject.SetActive(false);
                    rect.localPosition = startLocalPos;
                    callback?.Invoke();
                });
            }, true);
        }

        public static void MoveFromUnder(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.OutCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 endLocalPos = rect.localPosition;

                //接続画面の左下をviewportPointとする
                Vector3 viewportPoint = new Vector3(0, 0, 0);

                Vector3 viewport_BottomLeft = dispCamera.ViewportToWorldPoint(viewportPoint);//画面左下のワールド座標取得=基準にする

                float height = rect.sizeDelta.y;//画面ピクセル
                // Mirror of MoveFromTop: the bottom-left corner's y minus half the height puts the
                // panel's top edge on the screen's bottom edge. Example: y 100, bottom edge 640
                // below the pivot (-640) and height 200 give 100 - 640 - 100 = -640.
                float destY = rect.localPosition.y + rect.InverseTransformPoint(viewport_BottomLeft).y - height / 2;
                rect.DOLocalMove(new Vector3(endLocalPos.x, destY, endLocalPos.z), 0f).OnComplete(() => { rect.gameObject.SetActive(true); });

                //移動処理
                rect.DOLocalMoveY(endLocalPos.y, duration).SetEase(ease).OnComplete(() => 
                { 
                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true); ;
        }

        public static void MoveToUnder(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                rect.DOKill(true);
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 startLocalPos = rect.localPosition;

                //接続画面の左下をviewportPointとする
                Vector3 viewportPoint = new Vector3(0, 0, 0);
                Vector3 viewport_BottomLeft = dispCamera.ViewportToWorldPoint(viewportPoint);//画面左下のワールド座標取得=基準にする

                float height = rect.sizeDelta.y;//画面ピクセル
                // height / 2 * -1 is the same as subtracting half the height, so this target
                // matches MoveFromUnder's start point.
                float destY = rect.localPosition.y + rect.transform.InverseTransformPoint(viewport_BottomLeft).y + height / 2 * -1;

                rect.gameObject.SetActive(true);
                //移動処理
                rect.DOLocalMoveY(destY, duration).SetEase(ease).OnComplete(() => 
                {
                    MovingList_TryDelete(rect);
                    rect.gameObject.SetActive(false);
                    rect.localPosition = startLocalPos;
                    callback?.Invoke();
                });
            }, true);
        }



        /// <summary>
        /// Only x is animated; the bottom-left corner's x minus half the width leaves the panel's
        /// right edge on the screen's left edge.
        /// </summary>
        public static void MoveFromLeft(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.OutCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 endLocalPos = rect.localPosition;

                //接続画面の左下をviewportPointとする
                Vector3 viewportPoint = new Vector3(0, 0, 0);

                Vector3 viewport_BottomLeft = dispCamera.ViewportToWorldPoint(viewportPoint);//画面左下のワールド座標取得=基準にする

                float width = rect.sizeDelta.x;//画面ピクセル
                float destX = rect.localPosition.x + rect.InverseTransformPoint(viewport_BottomLeft).x - width / 2;
                rect.DOLocalMove(new Vector3(destX, endLocalPos.y, endLocalPos.z), 0f).OnComplete(() => { rect.gameObject.SetActive(true); });

                //移動処理
                rect.DOLocalMoveX(endLocalPos.x, duration).SetEase(ease).OnComplete(() =>
                {
                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true); ;
        }

        public static void MoveToLeft(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                rect.DOKill(true);
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 startLocalPos = rect.localPosition;

                //接続画面の左下をviewportPointとする
                Vector3 viewportPoint = new Vector3(0, 0, 0);
                Vector3 viewport_BottomLeft = dispCamera.ViewportToWorldPoint(viewportPoint);//画面左下のワールド座標取得=基準にする

                float width = rect.sizeDelta.x;//画面ピクセル
                // Same target as MoveFromLeft's start, so an exit followed by an entrance retraces
                // the same path.
                float destX = rect.localPosition.x + rect.transform.InverseTransformPoint(viewport_BottomLeft).x + width / 2 * -1f;

                rect.gameObject.SetActive(true);
                //移動処理
                rect.DOLocalMoveX(destX, duration).SetEase(ease).OnComplete(() =>
                {
                    MovingList_TryDelete(rect);
                    rect.gameObject.SetActive(false);
                    rect.localPosition = startLocalPos;
                    callback?.Invoke();
                });
            }, true);
        }

        public static void MoveFromRight(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.OutCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 endLocalPos = rect.localPosition;

                Vector3 viewportPoint = new Vector3(1, 1, 1);

                // Only x is read from this top-right corner, so the corner's height does not
                // matter; adding half the width below puts the panel's left edge on the right edge
                // of the screen.
                Vector3 viewport_BottomRight = dispCamera.ViewportToWorldPoint(viewportPoint);//画面右上のワールド座標取得=基準にする

                float width = rect.sizeDelta.x;//画面ピクセル
                float destX = rect.localPosition.x + rect.InverseTransformPoint(viewport_BottomRight).x + width / 2;
                rect.DOLocalMove(new Vector3(destX, endLocalPos.y, endLocalPos.z), 0f).OnComplete(() => { rect.gameObject.SetActive(true); });

                //移動処理
                rect.DOLocalMoveX(endLocalPos.x, duration).SetEase(ease).OnComplete(() =>
                {
                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true); ;
        }

        public static void MoveToRight(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InCubic, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                rect.DOKill(true);
                MovingList_TryAdd(rect);
                Camera dispCamera = DispCamera(rect);//画面端基準を求める為のカメラ

                if (dispCamera == null) return;

                Rect_AncorCheck(rect);

                Vector3 startLocalPos = rect.localPosition;

               
                Vector3 viewportPoint = new Vector3(1, 1, 1);
                Vector3 viewport_BottomRight = dispCamera.ViewportToWorldPoint(viewportPoint);//画面右上のワールド座標取得=基準にする

                float width = rect.sizeDelta.x;//画面ピクセル
                // Same target as MoveFromRight's start.
                float destX = rect.localPosition.x + rect.transform.InverseTransformPoint(viewport_BottomRight).x + width / 2;

                rect.gameObject.SetActive(true);
                //移動処理
                rect.DOLocalMoveX(destX, duration).SetEase(ease).OnComplete(() => 
                { 
                    MovingList_TryDelete(rect);
                    rect.gameObject.SetActive(false);
                    rect.localPosition = startLocalPos;
                    callback?.Invoke();
                });
            }, true);
        }

        /// <summary>
        /// Fades in with a CanvasGroup: an existing one is reused and kept, otherwise one is added
        /// for the fade and removed at the end. Unlike the exits, neither fade calls DOKill, so a
        /// fade can overlap a running tween.
        /// </summary>
        public static void FadeIn(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InOutSine, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                CanvasGroup canvas;
                MovingList_TryAdd(rect);
                bool isHadCanvas = false;
                if (rect.GetComponent<CanvasGroup>() != null)
                {
                    canvas = rect.gameObject.GetComponent<CanvasGroup>();
                    isHadCanvas = true;
                }
                else
                {
                    canvas = rect.gameObject.AddComponent<CanvasGroup>();
                }

                // Alpha goes to zero before activation so the panel does not flash at full
                // opacity.
                canvas.alpha = 0f;
                rect.gameObject.SetActive(true);
                canvas.interactable = true;
                canvas.DOFade(1f, duration).SetEase(ease).OnComplete(() =>
                {
                    // A group added here is destroyed at once, so the panel draws at full opacity
                    // without it, while a reused group keeps alpha 1.
                    if (!isHadCanvas) UnityEngine.Object.DestroyImmediate(canvas); ;

                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true);
        }

        public static void FadeOut(this RectTransform rect, float duration = 0.5f, Ease ease = Ease.InOutSine, float waitTime = 0, UnityAction callback = null)
        {
            DOVirtual.DelayedCall(waitTime, () =>
            {
                CanvasGroup canvas;
                MovingList_TryAdd(rect);
                bool isHadCanvas = false;
                if (rect.GetComponent<CanvasGroup>() != null)
                {
                    canvas = rect.gameObject.GetComponent<CanvasGroup>();
                    isHadCanvas = true;
                }
                else
                {
                    canvas = rect.gameObject.AddComponent<CanvasGroup>();
                }
                // Input is blocked while fading out and re-enabled after the panel is hidden, so a
                // reused group is left interactable for the next show.
                canvas.interactable = false;
                canvas.DOFade(0f, duration).SetEase(ease).OnComplete(() =>
                {
                    rect.gameObject.SetActive(false);
                    canvas.interactable = true;
                    // A reused group stays at alpha 0; FadeIn starts by setting alpha to 0 anyway
                    // and fades it back up.
                    if (!isHadCanvas) UnityEngine.Object.DestroyImmediate(canvas);

                    MovingList_TryDelete(rect);
                    callback?.Invoke();
                });
            }, true);

        }




        /// <summary>
        /// Shared across every panel and every effect; the list holds each ID at most once, so two
        /// overlapping effects on one panel share one entry. Example: MoveFromTop and FadeIn on the
        /// same panel add one ID; whichever ends first removes it, and the other then reaches the
        /// logging branch of MovingList_TryDelete.
        /// </summary>
        private static List<int> MovingObjList = new List<int>();//演出中のオブジェクトのインスタンスIDリスト
        private static void MovingList_TryAdd(RectTransform rect)
        {
            if (!MovingObjList.Contains(rect.gameObject.GetInstanceID()))
            {
                MovingObjList.Add(rect.gameObject.GetInstanceID());
            }
        }

        private static void MovingList_TryDelete(RectTransform rect)
        {
            if (MovingObjList.Contains(rect.gameObject.GetInstanceID()))
            {
                MovingObjList.Remove(rect.gameObject.GetInstanceID());
            }
            else
            {
                Debug.LogError(" instanceIDを削除しようとしましたが、リストにありません ");
            }
        }

        /// <summary>
        /// Walks from obj up through its parents and returns the worldCamera of the first Canvas
        /// set to Screen Space - Camera; canvases in other render modes are passed over and the
        /// search goes on upward. Returns null when none is found, and worldCamera itself may be
        /// unassigned, which the callers' null check also catches.
        /// </summary>
        private static Camera DispCamera(Transform obj)
        {
            Transform now_trans = obj;

            while (now_trans != null)
            {

                var referringCanvas = now_trans.GetComponent<Canvas>();
                if (referringCanvas != null)
                {
                    if (referringCanvas.renderMode == RenderMode.ScreenSpaceCamera)
                    {
                        return referringCanvas.worldCamera;
                    }
                }

                now_trans = now_trans.parent;
            }

            Debug.LogError(" RenderMode: ScreenSpaceCameraのキャンバスが見つかりません ");

            return null;
        }

        /// <summary>
        /// Zero spread on both axes means anchorMin equals anchorMax, the single-point anchor for
        /// which sizeDelta is the panel's full size; any stretch only triggers the log.
        /// </summary>
        private static void Rect_AncorCheck(RectTransform rect)
        {
            float ancor_X = rect.anchorMax.x - rect.anchorMin.x;
            float ancor_Y = rect.anchorMax.y - rect.anchorMin.y;
            if (!(ancor_X == 0 && ancor_Y == 0))
            {
                Debug.LogError("画面端から出てくる遷移は、対象のRecttransformのAnchorの位置を一点で指定してください（stretch不可）");
            }
        }
    }

    //画面フェードなどのインスペクタでいじれるようにするクラス
    [Serializable]
    public class EffectArgs
    {
        public float waitTime;

        public UnityAction callback;
        public UnityEvent hyouziSitaiMoziretu;
        /// <summary>
        /// These defaults match the fade effects' own defaults of 0.5 seconds and InOutSine.
        /// </summary>
        public float duration = 0.5f;
        public Ease ease = Ease.InOutSine;
    }
}
