/*
 * Drives looping idle animations for two UI characters, a left one and a right one, from CSV text
 * assets using DOTween sequences. InitCharacter caches each character's RectTransform and starting
 * pose, and must run before InitAnimation. InitAnimation maps each side's AnimationTypes value to
 * an index into _csvAnimationData, and keeps the two indices different when both sides share a
 * type. setAnimation then parses the last line of each chosen CSV into lists of move codes, start
 * times and shared parameters, and inserts one sub-sequence per code into a paused sequence for
 * each side. The Play methods start those sequences; the walk and spin builders carry position and
 * facing state across calls, so the order of codes in a CSV line shapes the moves that follow.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using DG.Tweening;
using fentaNor;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
/// <summary>
/// A single scene instance holds both characters' state. Each builder has a Left and a Right twin
/// that differ only in which fields they read and write.
/// </summary>
public class AnimationPlayer : SingletonMonoBehaviour<AnimationPlayer>
{

    /// <summary>
    /// The integer values are explicit. init is the only value that neither switch in InitAnimation
    /// maps to a CSV, so it falls to the error branch.
    /// </summary>
    public enum AnimationTypes : int
    {
        cool = 3,
        cute = 4,
        genki = 2,
        normal = 1,
        init = 5,
    }

    [SerializeField]
    TextAsset[] _csvAnimationData; // <--- input CSV  here
    public AnimationTypes[] _currentAnimationsAvailable = new AnimationTypes[5] { AnimationTypes.normal, AnimationTypes.genki, AnimationTypes.cool, AnimationTypes.cute,AnimationTypes.init};
    public AnimationTypes[] _sendingAnimationPackage = new AnimationTypes[2];
 
    //extraction stuff
    AnimationTypes _leftAnimationType = AnimationTypes.init;
    /// <summary>
    /// The type InitAnimation chose for each side; it stays unchanged when a switch hits its
    /// default branch.
    /// </summary>
    AnimationTypes _rightAnimationType = AnimationTypes.init;
    GameObject _leftCharacter; // <=-- Left character
    /// <summary>
    /// Index into _csvAnimationData for the left character; InitAnimation sets it before
    /// setAnimation reads it.
    /// </summary>
    int _leftAnimationCode;
    GameObject _rightCharacter; // <=-- right character
    int _rightAnimationCode;
    

    //animation stuff
    RectTransform leftRect;
    /// <summary>
    /// Cached by InitCharacter; every builder animates these rects, so they must be set before any
    /// sequence is built.
    /// </summary>
    RectTransform rightRect;
    /// <summary>
    /// Paused master sequences, one per side, rebuilt from scratch on each setAnimation call.
    /// </summary>
    Sequence _leftCharacterAnimation;
    Sequence _rightCharacterAnimation;
    /// <summary>
    /// Baseline local y of each character; a jump rises to this value plus the jump power, so jump
    /// heights never accumulate.
    /// </summary>
    float jumpHeightLeft;
    float jumpHeightRight;
    /// <summary>
    /// Facing state used by the spin and sway builders. It starts as the y component of the local
    /// rotation quaternion, which is 0 for an unrotated rect. The 180 spin flips it between 0 and
    /// -180 while sequences are being built.
    /// </summary>
    float _rotationyLeft;
    float _rotationyRight;
    /// <summary>
    /// Running target x for walks, accumulated across walk codes while the sequence is built; for
    /// example, a start x of 0 followed by codes 5 and 8 gives targets of 200 and then 100.
    /// </summary>
    float _destinationXLeft;
    float _destinationXRight;
    /// <summary>
    /// Starting local positions; the return walk moves back to the stored x.
    /// </summary>
    Vector2 startPosLeft;
    Vector2 startPosRight;
    /// <summary>
    /// True until the first walk after startup or after a return walk; that walk reseeds the walk
    /// target from the rect's current x.
    /// </summary>
    bool _isinit = true;
    bool _isinitRight = true;
    /// <summary>
    /// Lists filled by cutCSVandExtractAnimation. Entry i of the code list plays at entry i of the
    /// time list, while the param list is shared by every code on that side and read by fixed
    /// index.
    /// </summary>
    List<int> _animationLeft = new List<int>();
    List<float> _timeLeft = new List<float>();
    List<float> _paramLeft = new List<float>();


    /// <summary>
    /// Right-side counterparts of the three left lists, filled from the right CSV.
    /// </summary>
    List<int> _animationRight = new List<int>();
    List<float> _timeRight = new List<float>();
    List<float> _paramRight = new List<float>();
    /// <summary>
    /// Takes the left character from index 0 and the right one from index 1, so the array needs at
    /// least two entries, each with a RectTransform. Start positions and baseline heights are
    /// captured only here, so if the characters are moved later without calling this again, jumps
    /// and return walks still aim at the old spots.
    /// </summary>
    public void InitCharacter(ref GameObject[] _characters_)
    {
        _leftCharacter = _characters_[0];
        _rightCharacter = _characters_[1];
        leftRect = _leftCharacter.GetComponent<RectTransform>();
        jumpHeightLeft = leftRect.localPosition.y;
        _rotationyLeft = leftRect.localRotation.y;
        startPosLeft = leftRect.localPosition;

        rightRect = _rightCharacter.GetComponent<RectTransform>();
        jumpHeightRight = rightRect.localPosition.y;
        _rotationyRight = rightRect.localRotation.y;
        startPosRight = rightRect.localPosition;

    }

    /// <summary>
    /// Reads the first two entries of the array as the left and right types, picks a random CSV
    /// index for each from a band tied to that type, and builds both sequences. Nothing plays yet;
    /// call PlayBothAnimation or a per-side Play afterwards.
    /// </summary>
    public void InitAnimation(ref AnimationTypes[] _animationType_)
    {
        int _leftCode = 0;
        int _rightCode = 0;
         
        // Each case draws a random code from its type's band. The default case logs an error and
        // leaves the code at 0 and the stored type unchanged.
        switch (_animationType_[0])
        {
            case AnimationTypes.cool:
              int _anim = Random.Range(0, 3);
                _leftCode = _anim;
                _leftAnimationType = AnimationTypes.cool;
                break;
            case AnimationTypes.cute:
               int _anim2 = Random.Range(4, 5);
                _leftCode = _anim2;
                _leftAnimationType = AnimationTypes.cute;
                break;
            case AnimationTypes.genki:
                int _anim3 = Random.Range(6, 8);
                _leftCode = _anim3;
                _leftAnimationType = AnimationTypes.genki;
                break;
            case AnimationTypes.normal:
                int _anim4 = Random.Range(9, 11);
                _leftCode = _anim4;
                _leftAnimationType = AnimationTypes.normal;
                break;
            default:
                Debug.LogError("ERROR HAS OCCURED DURING ANIMATION SETUP! SWITCH 1");
                break;

        }
        
        // Same mapping for the right side; its result is replaced below when both sides share a
        // type.
        switch (_animationType_[1])
        {
            case AnimationTypes.cool:
                int _anim = Random.Range(0, 3);
                _rightCode = _anim;
                _rightAnimationType = AnimationTypes.cool;
                break;
            case AnimationTypes.cute:
                int _anim2 = Random.Range(4, 5);
                _rightCode = _anim2;
                _rightAnimationType = AnimationTypes.cute;
                break;
            case AnimationTypes.genki:
                int _anim3 = Random.Range(6, 8);
                _rightCode = _anim3;
                _rightAnimationType = AnimationTypes.genki;
                break;
            case AnimationTypes.normal:
                int _anim4 = Random.Range(9, 11);
                _rightCode = _anim4;
                _rightAnimationType = AnimationTypes.normal;
                break;
            default:
                Debug.LogError("ERROR HAS OCCURED DURING ANIMATION SETUP! SWITCH 1");
                break;

        }

        // Different types draw from different bands, so both codes are used as drawn.
        if (_animationType_[0] != _animationType_[1])
        {
            _leftAnimationCode = _leftCode;
            _rightAnimationCode = _rightCode;

            setAnimation();
        }
        else if (_animationType_[0] == _animationType_[1])
        { //player and cpu  has the same animation
            // Both sides share a type, so for the four mapped types the right code is redrawn from
            // that type's candidates with the left code removed, which keeps the two characters
            // from loading the same CSV.
            List<int> exclude = new List<int>() { _leftCode };

            int[] newValues = { };

            switch (_animationType_[1])
            {
                case AnimationTypes.cool:
                   

                    // Enumerable.Range takes a start and a count. The filter drops the left code
                    // and the first remaining value becomes the right code, so this choice depends
                    // only on the left code and is not random.
                    IEnumerable<int> rangeA = Enumerable.Where(Enumerable.Range(0, 3), i => !exclude.Contains(i));
                    newValues = Enumerable.ToArray(rangeA);
                    _rightCode = newValues[0];

                    _rightAnimationType = AnimationTypes.cool;
                    break;
                case AnimationTypes.cute:
                   

                    IEnumerable<int> rangeB = Enumerable.Where(Enumerable.Range(4, 5), i => !exclude.Contains(i));
                    newValues = Enumerable.ToArray(rangeB);
                    _rightCode = newValues[0];

                    _rightAnimationType = AnimationTypes.cute;
                    break;
                case AnimationTypes.genki:
                   

                    IEnumerable<int> rangeC = Enumerable.Where(Enumerable.Range(6, 8), i => !exclude.Contains(i));
                    newValues = Enumerable.ToArray(rangeC);
                    _rightCode = newValues[0];

                    _rightAnimationType = AnimationTypes.genki;
                    break;
                case AnimationTypes.normal:
                 

                    IEnumerable<int> range = Enumerable.Where(Enumerable.Range(9, 11), i => !exclude.Contains(i));
                    newValues = Enumerable.ToArray(range);

                    _rightCode = newValues[0];


                    _rightAnimationType = AnimationTypes.normal;
                    break;
                // For init or any unmapped value, both codes stay 0, so both sides load the first
                // CSV.
                default:
                    Debug.LogError("ERROR HAS OCCURED DURING ANIMATION SETUP! SWITCH 1");
                    break;
            }


            _leftAnimationCode = _leftCode;
            _rightAnimationCode = _rightCode;
            setAnimation();
           
        }


    }

   



  /// <summary>
  /// Parses both CSVs, then rebuilds each side's master sequence. Each code becomes a sub-sequence
  /// inserted at its absolute start time, so entries may overlap. Codes 5 to 8 walk fixed distances
  /// over fixed durations and code 9 walks back. The remaining codes read tuning values from the
  /// param list by fixed index: 0 squash scale, 1 jump power, 2 jump duration, 3 half-spin
  /// duration, 4 full-spin duration, 5 bounce scale, 6 bounce duration, 7 sway angle, 8 sway
  /// duration.
  /// </summary>
  private void setAnimation()
    {

        cutCSVandExtractAnimation();



        // Killing the old sequence first stops a previously built animation from running alongside
        // the new one on the same rect.
        if (_leftCharacterAnimation != null) _leftCharacterAnimation.Kill();
        // Paused so that building does not start playback; the Play methods start it.
        _leftCharacterAnimation = DOTween.Sequence().Pause();

        // Builders run in list order, which matters because the walk and spin builders update
        // shared state: a 180 spin changes the facing that later spins and sways use, and walk
        // targets accumulate.
        for (int i = 0; i < _animationLeft.Count; i++)
        {
            switch (_animationLeft[i])
            {
                case 0:
                    Debug.Log("save jump");
                    // The param indices are fixed, so if the CSV param section is shorter than the
                    // highest index its codes use, the list indexer throws here.
                    _leftCharacterAnimation.Insert(_timeLeft[i], _jumpAnimationLeft(ref leftRect, _paramLeft[2], _paramLeft[0], _paramLeft[1]));

                    break;
                case 1:
                    Debug.Log("save sway");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _swayAnimationLeft(ref leftRect, _paramLeft[7], _paramLeft[8]));
                    break;
                case 2:
                    Debug.Log("save 180");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _180SpinpAnimationLeft(ref leftRect, _paramLeft[3]));
                    break;

                case 3:
                    Debug.Log("save 360");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _360SpinpAnimationLeft(ref leftRect, _paramLeft[4]));
                    break;
                case 4:
                    Debug.Log("save bounce");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _bounceAnimationLeft(ref leftRect, _paramLeft[5], _paramLeft[6]));
                    break;
                case 5:
                    Debug.Log("walk 200");
                    // Walks 200 units right of the running target over 5 seconds; the other walk
                    // cases differ only in distance and duration.
                    _leftCharacterAnimation.Insert(_timeLeft[i], _walkAnimationLeft(ref leftRect, 200f,5f));
                    break;
                case 6:
                    Debug.Log("walk 100");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _walkAnimationLeft(ref leftRect, 100f,2.5f));
                    break;
                case 7:
                    Debug.Log("walk -200");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _walkAnimationLeft(ref leftRect, -200f, 4.5f));
                    break;
                case 8:
                    Debug.Log("walk -100");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _walkAnimationLeft(ref leftRect, -100f, 2.25f));
                    break;
                case 9:
                    Debug.Log("walk retun");
                    _leftCharacterAnimation.Insert(_timeLeft[i], _returnWalkAnimationLeft(ref leftRect, 1.5f));
                    break;
                // Unknown codes are logged and skipped, adding nothing to the sequence.
                default:
                    Debug.Log("AN ERROR ");
                    break;
            }

        }

        // The right side is built the same way, with its own rect, lists and state.
        if (_rightCharacterAnimation != null) _rightCharacterAnimation.Kill();
        _rightCharacterAnimation = DOTween.Sequence().Pause();

        for (int i = 0; i < _animationRight.Count; i++)
        {
            switch (_animationRight[i])
            {
                case 0:
                    Debug.Log("save jump");
                    _rightCharacterAnimation.Insert(_timeRight[i], _jumpAnimationRight(ref rightRect, _paramRight[2], _paramRight[0], _paramRight[1]));

                    break;
                case 1:
                    Debug.Log("save sway");
                    _rightCharacterAnimation.Insert(_timeRight[i], _swayAnimationRight(ref rightRect, _paramRight[7], _paramRight[8]));
                    break;
                case 2:
                    Debug.Log("save 180");
                    _rightCharacterAnimation.Insert(_timeRight[i], _180SpinpAnimationRight(ref rightRect, _paramRight[3]));
                    break;

                case 3:
                    Debug.Log("save 360");
                    _rightCharacterAnimation.Insert(_timeRight[i], _360SpinpAnimationRight(ref rightRect, _paramRight[4]));
                    break;
                case 4:
                    Debug.Log("save bounce");
                    _rightCharacterAnimation.Insert(_timeRight[i], _bounceAnimationRight(ref rightRect, _paramRight[5], _paramRight[6]));
                    break;
                case 5:
                   
                    _rightCharacterAnimation.Insert(_timeRight[i], _walkAnimationRight(ref rightRect, 200f, 5f));
                    break;
                case 6:
                 
                    _rightCharacterAnimation.Insert(_timeRight[i], _walkAnimationRight(ref rightRect, 100f, 2.5f));
                    break;
                case 7:
                   
                    _rightCharacterAnimation.Insert(_timeRight[i], _walkAnimationRight(ref rightRect, -200f, 4.5f));
                    break;
                case 8:
                   
                    _rightCharacterAnimation.Insert(_timeRight[i], _walkAnimationRight(ref rightRect, -100f, 2.25f));
                    break;
                case 9:
                  
                    _rightCharacterAnimation.Insert(_timeRight[i], _returnWalkAnimationRight(ref rightRect, 1.5f));
                    break;
                // Unknown right-side codes are skipped without a log.
                default:
                    break;
            }

        }

    }

    /// <summary>
    /// Logs the parsed left-side data, then starts both sequences. It needs a prior InitAnimation
    /// call, because the sequences are null until setAnimation has run.
    /// </summary>
    public void PlayBothAnimation()
    {
        for (int i = 0; i < _animationLeft.Count; i++)
        {
            Debug.Log("animation left " + _animationLeft[i]);
        }
        for (int i = 0; i < _timeLeft.Count; i++)
        {
            Debug.Log("animation left time" + _timeLeft[i]);
        }
        for (int i = 0; i < _paramLeft.Count; i++)
        {
            Debug.Log("left param " + _paramLeft[i]);
        }

        Debug.Log("COUNTER FOR ANIM " + _animationLeft.Count + " time left " + _timeLeft.Count);

        // A loop count of -1 makes DOTween repeat each sequence endlessly.
        _leftCharacterAnimation.Play().SetLoops(-1);
        _rightCharacterAnimation.Play().SetLoops(-1);

    }

    /// <summary>
    /// Starts only the left sequence, without changing its loop count.
    /// </summary>
    public void PlayLeftCharacter()
    {
        _leftCharacterAnimation.Play();

    }

    public void PlayRightCharacter()
    {
        _rightCharacterAnimation.Play();

    }







    /// <summary>
    /// Loads both sides' CSVs by code and fills the six lists, using only the last line of each
    /// text asset. That line holds pairs of a one-digit code, a comma and a start time closed by
    /// '$', then '#', then comma-separated float params, for example
    /// 0,0.5$4,1.2$#0.8,60,0.4,1,1,0.9,0.3,10,0.5.
    /// </summary>
    private void cutCSVandExtractAnimation()
    {
        TextAsset FloraData = _csvAnimationData[_leftAnimationCode];
        TextAsset LunaData = _csvAnimationData[_rightAnimationCode];

        // The lists are cleared before parsing so that data from the previous pair of CSVs does
        // not mix in.
        _animationLeft.Clear();
        _timeLeft.Clear();
        _paramLeft.Clear();
        _animationRight.Clear();
        _timeRight.Clear();
        _paramRight.Clear();



        StringReader BlendA = new StringReader(FloraData.text); //left
         StringReader BlendB = new StringReader(LunaData.text); //right
      
        Debug.Log("LEFT ANIMATION CODE " + _leftAnimationCode);
        Debug.Log("RIGHT ANIMATION CODE " + _rightAnimationCode);
        //vars used in cutting.
        string tmpA = string.Empty;
        string tmpB = string.Empty;


        // Each pass overwrites tmpA, so earlier lines are discarded. An empty asset leaves the
        // line empty, so no codes are parsed and that side's sequence stays empty.
        while (BlendA.Peek() > -1)
        {
            tmpA = BlendA.ReadLine();
        }

        while (BlendB.Peek() > -1)
        {
            tmpB = BlendB.ReadLine();
        }


        string num = string.Empty;

        int _counter = 0;

        //cut it
        for (int i = 0; i < tmpA.Length; i++)
        {
            // '#' ends the timeline part. _counter receives the index of '#', because the
            // post-increment does not change the assigned value, and the param loop starts just
            // after it.
            if (tmpA[i] == '#')
            {
                
                _counter = i++;
                break;
            }

            
            if (tmpA[i] != ',')
            {
                // '$' only closes a time field, so it is skipped here.
                if (tmpA[i] == '$')
                {
                    continue;
                }
                else
                {

                    // Each remaining character is one code, so codes are limited to a single
                    // digit; any other character makes int.Parse throw.
                    _animationLeft.Add(int.Parse(tmpA[i].ToString()));
                }
               
                  
            }
            else if (tmpA[i] == ',')
            {
                // Copies the characters after the comma up to the next '$' into num, advancing i
                // in step so the outer loop resumes at the '$'. Trace for 0,0.5$: i is 1 at the
                // comma, three characters are copied, i becomes 4, and the outer increment lands
                // on the '$' at index 5.
                for (int j = i + 1; j < tmpA.Length; j++)
                {
                    if (tmpA[j] != '$')
                    {
                        num += tmpA[j];
                        i++;
                    }
                    else if (tmpA[j] == '$')
                    {
                        break;
                    }
                }

                // float.Parse uses the invariant culture, so a decimal is written as "0.5"
                // regardless of the device locale.
                _timeLeft.Add(float.Parse(num, CultureInfo.InvariantCulture));

            }
            // Cleared at the end of each pass so the next time field starts empty.
            num = string.Empty;

        }
        string num2 = string.Empty;
        //param cutting
        num = string.Empty;
        // Splits the text after '#' on commas. The inner loop copies one field and moves i onto
        // its closing comma, and the outer increment steps over that comma. Two commas in a row,
        // or a comma straight after '#', give an empty field, and float.Parse throws on it.
        for (int i = _counter + 1; i < tmpA.Length; i++)
        {
            if (tmpA[i] != ',')
            {

                for (int j = i; j < tmpA.Length; j++)
                {


                    if (tmpA[j] == ',')
                    {
                        break;
                    }
                    else
                    {
                        num2 += tmpA[j];
                        i++;
                    }

                }

            }

            // The order of fields in the CSV fixes what each value means, as read by index in
            // setAnimation.
            _paramLeft.Add(float.Parse(num2, CultureInfo.InvariantCulture));
            num2 = string.Empty;
        }



        num2 = string.Empty;
     // Reset before scanning the right line so that its '#' position is found afresh.
     _counter = 0;
        // The right line is split by the same rules as the left: codes and '$'-closed times before
        // '#', comma-separated params after it.
        for (int i = 0; i < tmpB.Length; i++)
        {
            if(tmpB[i] == '#')
            {
                _counter = i++;
                break;
            }


            if (tmpB[i] != ',')
            {
                if (tmpB[i] == '$')
                {
                    continue;
                }
                else
                {

                    _animationRight.Add(int.Parse(tmpB[i].ToString()));
                }


            }
            else if (tmpB[i] == ',')
            {
                for (int j = i + 1; j < tmpB.Length; j++)
                {
                    if (tmpB[j] != '$')
                    {
                        num += tmpB[j];
                        i++;
                    }
                    else if (tmpB[j] == '$')
                    {
                        break;
                    }
                }

                _timeRight.Add(float.Parse(num, CultureInfo.InvariantCulture));

            }
            num = string.Empty;

        }
// cut out params

        
        for (int i = _counter + 1; i < tmpB.Length; i++)
        {
            if (tmpB[i] != ',')
            {

                for (int j = i; j < tmpB.Length; j++)
                {


                    if (tmpB[j] == ',')
                    {
                        break;
                    }
                    else
                    {
                        num2 += tmpB[j];
                        i++;
                    }

                }

            }

            _paramRight.Add(float.Parse(num2, CultureInfo.InvariantCulture));
            num2 = string.Empty;
        }

    }



  /// <summary>
  /// Builds a squash-and-jump. The Y scale eases to _smallerBy over 0.3 s, then the rect rises to
  /// the baseline plus _jumpPower over _endTimeAnimation. SetLoops and SetEase apply to the whole
  /// sequence, so it plays forward and then backward once, landing back at the baseline. A scale
  /// back to 1 is inserted 0.1 s before _endTimeAnimation; with 0.5, the rise runs from 0.3 to 0.8
  /// s and the scale back from 0.4 to 0.7 s.
  /// </summary>
  public  Sequence _jumpAnimationLeft(ref RectTransform _kawaiiChar, float _endTimeAnimation, float _smallerBy, float _jumpPower)
    {
        Sequence _animationJump = DOTween.Sequence()
              .Insert(0, _kawaiiChar.DOScaleY(_smallerBy, 0.3f))
              .Append(_kawaiiChar.DOLocalMoveY(jumpHeightLeft + _jumpPower, (_endTimeAnimation))).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear)
              .Insert((_endTimeAnimation - 0.1f), _kawaiiChar.DOScaleY(1, 0.3f));


        return _animationJump;
    }

    /// <summary>
    /// Right twin of the jump, using the right baseline height.
    /// </summary>
    public Sequence _jumpAnimationRight(ref RectTransform _kawaiiChar, float _endTimeAnimation, float _smallerBy, float _jumpPower)
    {
        Sequence _animationJump = DOTween.Sequence()
              .Insert(0, _kawaiiChar.DOScaleY(_smallerBy, 0.3f))
              .Append(_kawaiiChar.DOLocalMoveY(jumpHeightRight + _jumpPower, (_endTimeAnimation))).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear)
              .Insert((_endTimeAnimation - 0.1f), _kawaiiChar.DOScaleY(1, 0.3f));


        return _animationJump;
    }



    /// <summary>
    /// Toggles the facing while the sequence is built. From 0, it records -180 and turns the rect's
    /// local y rotation to -180; otherwise it records 0 and turns back to 0. Two 180 codes in one
    /// CSV line therefore turn the character away and then back.
    /// </summary>
    public Sequence _180SpinpAnimationLeft(ref RectTransform _kawaiiChar, float _endTime)
    {
        if (_rotationyLeft == 0)
        {
            _rotationyLeft -= 180;
            Sequence _360AnimationTop = DOTween.Sequence()
               .Append(_kawaiiChar.DOLocalRotate(new Vector3(1, -180), _endTime));


            return _360AnimationTop;

        }
        else
        {
            _rotationyLeft = 0;
            Sequence _360AnimationBottom = DOTween.Sequence()
                 .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, 0), _endTime));


            return _360AnimationBottom;
        }

    }

    /// <summary>
    /// Right twin, flipping _rotationyRight.
    /// </summary>
    public Sequence _180SpinpAnimationRight(ref RectTransform _kawaiiChar, float _endTime)
    {
        if (_rotationyRight == 0)
        {
            _rotationyRight -= 180;
            Sequence _360AnimationTop = DOTween.Sequence()
               .Append(_kawaiiChar.DOLocalRotate(new Vector3(1, -180), _endTime));


            return _360AnimationTop;

        }
        else
        {
            _rotationyRight = 0;
            Sequence _360AnimationBottom = DOTween.Sequence()
                 .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, 0), _endTime));


            return _360AnimationBottom;
        }

    }




    /// <summary>
    /// A full turn that reads the facing state but does not change it. At facing 0, it rotates to y
    /// -180, then, starting 0.05 s before that half ends, rotates to -360 over the same duration;
    /// with 1 s the sequence lasts 1.95 s. Otherwise it turns to 0 and then back to the stored
    /// facing.
    /// </summary>
    public Sequence _360SpinpAnimationLeft(ref RectTransform _kawaiiChar, float _endTime)
    {
        if (_rotationyLeft == 0)
        {
            Debug.Log("top");
            Sequence _360AnimationTop = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, -180), _endTime))
                .Insert((_endTime) - 0.05f, _kawaiiChar.DOLocalRotate(new Vector3(0, -360), _endTime));


            return _360AnimationTop;

        }
        else
        {
            Debug.Log("bottom");
            Sequence _360AnimationBottom = DOTween.Sequence()
                 .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, 0), _endTime))
                 .Insert((_endTime) - 0.05f, _kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyLeft), _endTime));


            return _360AnimationBottom;
        }



    }

    /// <summary>
    /// Right twin, reading _rotationyRight.
    /// </summary>
    public Sequence _360SpinpAnimationRight(ref RectTransform _kawaiiChar, float _endTime)
    {
        if (_rotationyRight == 0)
        {
            Debug.Log("top");
            Sequence _360AnimationTop = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, -180), _endTime))
                .Insert((_endTime) - 0.05f, _kawaiiChar.DOLocalRotate(new Vector3(0, -360), _endTime));


            return _360AnimationTop;

        }
        else
        {
            Debug.Log("bottom");
            Sequence _360AnimationBottom = DOTween.Sequence()
                 .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, 0), _endTime))
                 .Insert((_endTime) - 0.05f, _kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyRight), _endTime));


            return _360AnimationBottom;
        }



    }
    /// <summary>
    /// Returns a linear x move to an absolute target that accumulates. The first walk seeds the
    /// target from the rect's x when the sequence is built, and each walk adds its distance. The
    /// target is fixed while building, so the moves play as absolute positions, not as offsets from
    /// wherever the rect is during playback.
    /// </summary>
    public Sequence _walkAnimationLeft(ref RectTransform _kawaiiChar, float _destination, float _endTime)
    {
        if (_isinit == true)
        {
            Debug.Log("it is init");
            _destinationXLeft = leftRect.localPosition.x;

            _isinit = false;
        }

        _destinationXLeft = _destinationXLeft + (_destination);
        Sequence _walkingAnimation = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalMoveX(_destinationXLeft, _endTime).SetEase(Ease.Linear));


        return _walkingAnimation;


    }

    /// <summary>
    /// Right twin, using _destinationXRight and _isinitRight.
    /// </summary>
    public Sequence _walkAnimationRight(ref RectTransform _kawaiiChar, float _destination, float _endTime)
    {
        if (_isinitRight == true)
        {
            Debug.Log("it is init");
            _destinationXRight = rightRect.localPosition.x;

            _isinitRight = false;
        }

        _destinationXRight = _destinationXRight + (_destination);
        Sequence _walkingAnimation = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalMoveX(_destinationXRight, _endTime).SetEase(Ease.Linear));


        return _walkingAnimation;


    }

    /// <summary>
    /// Scales Y to _amount and then back to 1, each over _endtime, so the whole bounce takes twice
    /// that time.
    /// </summary>
    public Sequence _bounceAnimationLeft(ref RectTransform _kawaiiChar, float _amount, float _endtime)
    {
        Sequence _bouncingAnimation = DOTween.Sequence()
            .Append(_kawaiiChar.DOScaleY(_amount, _endtime))
            .Append(_kawaiiChar.DOScaleY(1, _endtime));


        return _bouncingAnimation;

    }

    /// <summary>
    /// Right twin of the bounce; it touches no side-specific state.
    /// </summary>
    public Sequence _bounceAnimationRight(ref RectTransform _kawaiiChar, float _amount, float _endtime)
    {
        Sequence _bouncingAnimation = DOTween.Sequence()
            .Append(_kawaiiChar.DOScaleY(_amount, _endtime))
            .Append(_kawaiiChar.DOScaleY(1, _endtime));


        return _bouncingAnimation;

    }


    /// <summary>
    /// Rocks around z to +_swayAmount, then to -_swayAmount, then back to 0, each over _endTime,
    /// while keeping y at the current facing so a turned character stays turned. With 10 and 0.5,
    /// it takes 1.5 s.
    /// </summary>
    public Sequence _swayAnimationLeft(ref RectTransform _kawaiiChar, float _swayAmount, float _endTime)
    {
        Sequence _animationSway = DOTween.Sequence()
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyLeft, _swayAmount), _endTime))
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyLeft, -_swayAmount), _endTime))
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyLeft, 0), _endTime));

        return _animationSway;

    }

    /// <summary>
    /// Right twin, keeping y at _rotationyRight.
    /// </summary>
    public Sequence _swayAnimationRight(ref RectTransform _kawaiiChar, float _swayAmount, float _endTime)
    {
        Sequence _animationSway = DOTween.Sequence()
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyRight, _swayAmount), _endTime))
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyRight, -_swayAmount), _endTime))
            .Append(_kawaiiChar.DOLocalRotate(new Vector3(0, _rotationyRight, 0), _endTime));

        return _animationSway;
    }

    /// <summary>
    /// Moves linearly back to the stored starting x and sets the flag, so the next walk built
    /// reseeds its target from the rect's x.
    /// </summary>
    public Sequence _returnWalkAnimationLeft(ref RectTransform _kawaiiChar, float _endTime)
    {
        _isinit = true;
        Sequence _walkingReturnAnimation = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalMoveX(startPosLeft.x, _endTime).SetEase(Ease.Linear));


        return _walkingReturnAnimation;


    }

    /// <summary>
    /// Right twin, returning to startPosRight.x and resetting _isinitRight.
    /// </summary>
    public Sequence _returnWalkAnimationRight(ref RectTransform _kawaiiChar, float _endTime)
    {
        _isinitRight = true;
        Sequence _walkingReturnAnimation = DOTween.Sequence()
                .Append(_kawaiiChar.DOLocalMoveX(startPosRight.x, _endTime).SetEase(Ease.Linear));


        return _walkingReturnAnimation;


    }


}
