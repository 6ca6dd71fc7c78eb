/*
 * Plays a run of character dialogue over the current scene: a tinted curtain fades in, the
 * entries' portrait sprites load as one batch, and each entry's portrait, text and optional voice
 * clip then show in turn. The loader's completion calls InitSystem, which shows entry 0 and, after
 * the portrait fade, lets SwipeIndex advance. Stepping past the last entry runs CloseWin, which
 * fades out, unloads the recorded sprites and invokes the stored callback. The shared close flag
 * keeps late callbacks and taps from acting on a finished run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;

public class KyaraOverSceneDialogueController : SingletonMonoBehaviour<KyaraOverSceneDialogueController>
{
    [SerializeField] private Image black_cur;

    [SerializeField] private Image kyara_img;
    [SerializeField] private Image serifu_img;
    [SerializeField] private CanvasGroup serifu_canvas;
    [SerializeField] private Text serifu_text;
    [SerializeField] private AudioSource kyara_audio;

    /// <summary>
    /// Entry currently on screen; reset by Initialize and advanced only by SwipeIndex.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Alpha is 0 so that each run's curtain fade starts from fully transparent.
    /// </summary>
    private Color curtainColor = new Color( 22.0f / 255.0f, 45.0f / 255.0f, 56.0f / 255.0f, 0.0f );
    private float curtainAlpha = 0.498039216f;

    /// <summary>
    /// True only once the first portrait fade ends; SwipeIndex ignores taps until then.
    /// </summary>
    private bool _end_load = false;
    private UnityAction Callback;

    private List<KyaraDialogueInfo> info;
    /// <summary>
    /// One name is added per entry that names a sprite, and names are kept until the next close, so
    /// a name used by three entries is unloaded three times.
    /// </summary>
    private List<string> used_sprites = new List<string>();
    /// <summary>
    /// True whenever no dialogue is running; starts true.
    /// </summary>
    private bool close = true;
    /// <summary>
    /// An empty or null list closes at once; when no dialogue is running, CloseWin would return
    /// early, so the callback is invoked directly on that path.
    /// </summary>
    public void Initialize( List<KyaraDialogueInfo> inf , UnityAction callback = null )
    {
        // Setup errors are logged and the callback is still invoked, so the caller is not left
        // waiting.
        try
        {
            Callback = callback;
            _end_load = false;
            index = 0;
            if ( inf == null || inf.Count == 0)
            {
                if ( close )
                {
                    callback?.Invoke();
                    return;
                }
                CloseWin();
                return;
            }
            info = inf;
            black_cur.gameObject.SetActive( true );
            // Resetting to the transparent tint first makes a rerun fade in from clear over 0.35
            // s.
            black_cur.color = curtainColor;
            black_cur.DOFade( curtainAlpha , 0.35f );
            kyara_img.color = new Color( 1.0f , 1.0f , 1.0f , 0.0f );
            kyara_img.gameObject.SetActive( false );
            serifu_img.gameObject.SetActive( true );
            serifu_text.gameObject.SetActive( true );
            serifu_canvas.alpha = 0.0f;
            List<string> spr = new List<string>();
            foreach ( var data in info )
            {
                // Null entries and entries without a sprite name add nothing, so spr may be empty.
                if( data == null || string.IsNullOrEmpty( data.kyara_img_name ) ) continue;
                spr.Add( data.kyara_img_name );
                used_sprites.Add( data.kyara_img_name );
            }
            // Cleared before loading because InitSystem returns at once while close is true.
            close = false;
            
            V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList( 0 , spr , InitSystem , true );
            
            
        }
        catch ( Exception e )
        {
            Debug.LogError( "kyara visual error " + e );
            callback?.Invoke();
            
        }
    }

    private void InitSystem()
    {
        // A CloseWin during the load has already ended the run, so nothing is shown.
        if( close) return;
        // The bubble sprite arrives through a callback; native size is applied only to a real
        // sprite, and the bubble canvas fades in from inside that callback.
        V2Load.V2ResourceManager.Instance.GetSprite( "tuto_fukidashi" ,
                                                     ( Sprite spr ) =>
                                                     {
                                                         Debug.LogWarning( "fuki fuki " + ( spr ? spr.name : "null" ) + " " + spr );
                                                         serifu_img.sprite = spr;
                                                         if( spr ) serifu_img.SetNativeSize();
                                                         serifu_canvas.DOFade( 1.0f , 0.45f );
                                                     } , true );
        
        SetKyara();

        kyara_img.DOFade( 1.0f , 0.35f ).OnComplete( ()=>_end_load = true );
        
       

       
        
    }

    private void SetKyara()
    {
        // Past the end, or on a null entry, nothing changes, so the previous portrait and text
        // stay.
        if( index >= info.Count || info[index] == null )
        {
            return;
        }

        Debug.LogWarning( " info[index].kyara_img_name " + info[index].kyara_img_name );
        
        if ( !string.IsNullOrEmpty( info[index].kyara_img_name ) )
        {
            // Looks up the sprite loaded by the batch in Initialize; the image is active only when
            // a sprite is returned.
            kyara_img.sprite = V2Load.V2ResourceManager.Instance.GetSprite( info[index].kyara_img_name );
            Debug.LogWarning(" kyara_img.sprite " + kyara_img.sprite);
            kyara_img.SetNativeSize();
            kyara_img.gameObject.SetActive( kyara_img.sprite );
        }
        
        // Killing the running text tweens stops a swap left pending by an earlier quick tap from
        // firing and overwriting this entry's text.
        serifu_text.DOKill();
        // The completion reads this copy, so it shows this entry even if index moves on during the
        // 0.2 s fade-out.
        int l_index = index;
        serifu_text.DOFade( 0.0f , 0.2f ).OnComplete( () =>
                                                      {
                                                          if( info[l_index] != null ) Debug.LogWarning(" info[i].kyara_serifu " + info[l_index].kyara_serifu);
                                                          serifu_text.text = info[l_index].kyara_serifu;
                                                          serifu_text.DOFade( 1.0f , 0.3f );

                                                      } );
        
        // The clip is fetched through a callback and played on the shared AudioSource only if an
        // object comes back, replacing any clip still playing.
        if ( !string.IsNullOrEmpty( info[l_index].kyara_audio_name ) )
        {
            V2Load.V2ResourceManager.Instance.GetObject( info[index].kyara_audio_name , (UnityEngine.Object audio ) =>
                                                                                        {
                                                                                            Debug.LogWarning(" kyara_audio.clip " + audio);
                                                                                            if( audio )
                                                                                            {
                                                                                               
                                                                                                kyara_audio.clip = (AudioClip)audio;
                                                                                                kyara_audio.Play();
                                                                                            }
                                                                                        } );
        }

    }

    /// <summary>
    /// With 3 entries, accepted calls move index from 0 to 1 to 2, and the third call reaches 3,
    /// which closes instead of showing an entry.
    /// </summary>
    public void SwipeIndex()
    {
        if ( close ) return;
        
        if(!_end_load) return;
        index++;
        if ( index >= info.Count )
        {
            CloseWin();
            return;
        }
        SECtrl.TapSE_Small_Static();
        SetKyara();
    }


    /// <summary>
    /// Setting close first makes repeat calls no-ops and stops InitSystem and SwipeIndex; the
    /// curtain and bubble fade in 0.3 s, while cleanup waits for the 0.5 s portrait fade before
    /// deactivating, unloading and invoking the callback.
    /// </summary>
    public void CloseWin()
    {
        if( close ) return;
        close = true;
        _end_load = false;
        black_cur.DOFade( 0.0f , 0.30f );
        kyara_img.DOFade( 0.0f , 0.5f ).OnComplete( () =>
                                                    {
                                                        kyara_img.gameObject.SetActive( false );
                                                        black_cur
                                                          .gameObject
                                                          .SetActive( false );
                                                        serifu_canvas
                                                          .gameObject
                                                          .SetActive( false );

                                                        UnloadAllUsedSprites();
                                                        
                                                        Callback?.Invoke();
                                                    } );
        serifu_canvas.DOFade( 0.0f , 0.30f );
    }
    private void UnloadAllUsedSprites()
    {
        // The bubble sprite is unloaded with the portraits; the list is then replaced so the next
        // run starts empty.
        used_sprites.Add( "tuto_fukidashi" );
        int count = used_sprites.Count;
        for ( int i = 0 ; i < count ; i++ )
        {
            V2Load.V2ResourceManager.Instance.UnloadSprite( used_sprites[i] );
        }
        used_sprites = new List<string>();
    }
}
