using fentaNor;

/// <summary>
/// The sounds of the Twiine screens (TwiineManager's object): a tap is the small tap sound.
/// </summary>
public class TwiSEController : SingletonMonoBehaviour<TwiSEController>
{
    public void PlayTapSound()
    {
        SECtrl.TapSE_Small_Static();
    }
}
