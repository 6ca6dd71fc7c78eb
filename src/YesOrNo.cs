/// <summary>
/// A flag kept as an int (PlayerPrefs): 1 yes, 0 no.
/// </summary>
public enum YesOrNo
{
    NO = 0,
    YES = 1,
}
