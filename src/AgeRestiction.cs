/// <summary>
/// The age band chosen before a crown star purchase (ShopManager.ageRestrictionFlag): the two minor bands have
/// a monthly spending cap.
/// </summary>
public enum AgeRestiction
{
    Default = 0,
    bw16to19 = 1,
    U15 = 2,
}
