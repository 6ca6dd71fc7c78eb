/*
 * Shows one beginner-mission tile: it loads the reward icon from the drop table, hides tiles whose
 * reward is already paid, and asks the owning window to claim the reward when a claimable tile is
 * tapped. Once the claim succeeds, the window runs the tile's callback, which marks the mission
 * paid and starts CompleteAnimation. That animation wobbles the parent, then sends the tile on a
 * spinning, fading flight, with sound effects between the steps, and ends in Hide. The window
 * waits for Hide's zero alpha before it opens the reward dialog, so the animation must finish by
 * calling Hide.
 */
using AudioSystem;
using fentaNor;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class BeginnerMissionElement : MissionElement {

    public ParticleSystem particle;

    private Sequence sequence;
    /// <summary>
    /// Twist angles in degrees for Move: z alone is used for the first twist, and the whole vector
    /// negated for the swing back.
    /// </summary>
    private Vector3 slope_rotation = new Vector3(30.0f, 10.0f, 10.0f);
    private float slope_duration = 0.15f;

    public override void Init(MissionWindow owner) {
        base.Init(owner);

        // Only a tile in Processing status reacts to a tap. The button is disabled before the
        // request so repeated taps cannot send a second claim, and ElementCount is the index the
        // window uses to find this tile. Once the claim succeeds, the callback marks the data
        // paid, starts the removal animation and returns this tile so the window can wait on it.
        elementBtnClick = () => {
            Debug.Log(Status);
            if (Status == StatusEnum.Processing) {
                // 通信中(連打抑止)
                MissionButton.enabled = false;

                this.owner.MissionRecieve(ElementCount, () => {
                    missionData.Status = (int)StatusEnum.Pays;
                    StartCoroutine(CompleteAnimation());

                    return this;
                });
                return;
            }
        };
    }

    // Detail表示
    public void ShowDetail() {
        owner.MissionDetail(() => this);
    }

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="data"></param>
    /// <param name="index"></param>
    public override void DataSet(MissionData data, int index) {
        base.DataSet(data, index);

        // Icon loading runs as a coroutine next to the status checks below, and the sprite is set
        // whenever its load callback fires.
        StartCoroutine(DataSetOnCo(data, 1));

        // A paid tile is made invisible but keeps its slot, while a claimable tile has its detail
        // button turned off.
        if (data.Status == (int)StatusEnum.Pays) {
            Hide();
        } else if (data.Status == (int)StatusEnum.Processing) {
            DetailButton.enabled = false;
        }
    }

    private IEnumerator DataSetOnCo(MissionData data, int index) {
        // Both values come from the drop-table row keyed by the reward group ID and the number:
        // TargetID picks the card or item, and DropTypeCode picks the icon family.
        int tgt_id = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", data.rewardID.ToString(), index.ToString());
        int dropTypeCode = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", data.rewardID.ToString(), index.ToString());

        // Card and character-piece icons build their key from the target ID, e.g. target 12 gives
        // card_icon_12, while the other icon cases each load one fixed sprite. Gem, diamond and
        // any unlisted code leave ItemIcon unchanged.
        switch (dropTypeCode) {
            // 0  プレゼントボックスで自動獲得
            // 1  コピーのかけら --> piece
            // 2  レアのかけら --> rare_piece
            // 3  冠スター --> crown_star
            // 4  コイン
            // 5  カードブロマイド --> card_memory_title
            // 6  キャラパズルピース
            // 7  お知らせ（無し）
            // 8  ひみつ箱（無し）
            // 9  ログインボーナ（無し）
            // 10 ジェムホイール（無し）
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.cards_with_memories:
                // カードブロマイド
                yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + tgt_id, img => {
                    ItemIcon.sprite = img;
                }, false);

                break;
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.piece:
                // コピーのかけら
                yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("piece", img => {
                    ItemIcon.sprite = img;
                }, false);

                break;
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.glitter_piece:
                // レアのかけら
                yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("rare_piece", img => {
                    ItemIcon.sprite = img;
                }, false);

                break;
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.item:
                // キャラパズルピース
                yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + tgt_id, img => {
                    ItemIcon.sprite = img;
                }, false);
                break;
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.crown:
                // 冠スター
                yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("crown_star", img => {
                    ItemIcon.sprite = img;
                }, false);
                break;
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.a_gem:
            case (int)PRESENT_DROPTABLE_TYPE_CODE_ENUM.diamond:
                break;
        }
    }

    /// <summary>
    /// 要素を非表示処理
    /// </summary>
    private void Hide() {
        // The tile becomes invisible and cannot be tapped, but it still holds its place in the
        // layout; the window polls this alpha to know the removal is done.
        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.alpha = 0.0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }


    /// <summary>
    /// タップ演出
    /// </summary>
    /// <returns></returns>
    private IEnumerator CompleteAnimation() {
        // タップSE
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", obj => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, false);

        // タップの動作
        sequence = Move();
        sequence.Play();
        particle.Play();
        while (!sequence.IsPlaying()) {
            sequence.Complete();
        }
        yield return sequence.WaitForCompletion();

        // 破れた動き間待ち
        yield return new WaitForSeconds(0.25f);

        // シート破れるSE
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("hagareru_se", obj => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, false);

        // シートが破れた動作
        sequence = Move2();
        sequence.Play();
        while (!sequence.IsPlaying()) {
            sequence.Complete();
        }
        yield return sequence.WaitForCompletion();

        // モーダル開くSE
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, false);

        // 要素の非表示
        Hide();
    }

    /// <summary>
    /// タップの動き
    /// </summary>
    /// <returns></returns>
    private Sequence Move() {
        var parent_transform = transform.parent;

        // Acts on the parent container: it pulls it to local z -20 at once, twists 10 degrees on z
        // in 0.15s, swings to (-30, -10, -10) in 0.3s, returns to zero rotation in 0.15s, then
        // scales to one over 0.5s, 1.1s in all.
        Sequence mySequence = DOTween.Sequence()
            .Append(parent_transform.DOLocalMoveZ(-20, 0.0f))
            .Append(parent_transform.DOLocalRotate(new Vector3(0.0f, 0.0f, slope_rotation.z), slope_duration).SetEase(Ease.OutCubic)) // ちょっとひねって
            .Append(parent_transform.DOLocalRotate(-slope_rotation, slope_duration * 2.0f).SetEase(Ease.InOutCubic)) // 戻して
            .Append(parent_transform.DOLocalRotate(Vector3.zero, slope_duration).SetEase(Ease.InCubic))             // もどして
            .Append(parent_transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InCubic));                             // 拡大戻す

        return mySequence;
    }

    public Sequence Move2() {
        var trans = transform;
        CanvasGroup canvas = trans.GetComponent<CanvasGroup>();

        // 回転, 座標： その時の角度で座標+行き先の角度はサイン、コサイン
        var path = new System.Collections.Generic.List<Vector3>();
        path.Add(Vector2.zero);
        // Each target adds two points: a via point turned 90 degrees counter-clockwise at half the
        // target's length, then the target itself, rebuilt from its angle and length. E.g. (200,
        // 0) adds (0, 100) and then (200, 0).
        var calc_path = new System.Action<Vector2>((vec) => {
            Vector2 target = vec;
            //Get magnitude from zero to input
            float magnitude = Vector2.Distance(Vector2.zero, target);
            float mag = magnitude;

            //Get angle from zero to input
            float angle = Mathf.Atan2(target.y, target.x);

            var to_path = new Vector2(Mathf.Cos(angle) * mag,
                                        Mathf.Sin(angle) * mag);

            var via_point_two = new Vector2(
                            Mathf.Cos(angle + (Mathf.PI / 2.0f)) * mag / 2.0f,
                            Mathf.Sin(angle + (Mathf.PI / 2.0f)) * mag / 2.0f);
            path.Add(via_point_two);
            path.Add(to_path);
        });

        // The path becomes (0,0), (0,100), (200,0), (0,-200), (-400,0), (0,300), (600,0) in local
        // space, a zigzag whose swings widen.
        calc_path(new Vector2(200.0f, 0));
        calc_path(new Vector2(-400.0f, 0));
        calc_path(new Vector2(600.0f, 0));

        float move_time = 1.0f;
        // Join starts every tween at time zero, so the Catmull-Rom flight, three spins, the scale
        // to double and the CanvasGroup fade all run together for one second; InQuad makes the
        // flight speed up.
        Sequence mySequence = DOTween.Sequence()
            .Join(trans.DOLocalPath(path.ToArray(), move_time, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InQuad))
            .Join(trans.DOLocalRotate(new Vector3(0, 0, -600.0f), move_time, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .Join(trans.DOLocalRotate(new Vector3(0, 400.0f, 0), move_time, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .Join(trans.DOLocalRotate(new Vector3(300.0f, 0, 0), move_time, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .Join(trans.DOScale(Vector3.one * 2.0f, move_time).SetEase(Ease.Linear))
            .Join(canvas.DOFade(0, move_time).SetEase(Ease.Linear));

        return mySequence;
    }
}
