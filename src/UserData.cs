/// <summary>
/// Declares the persisted email, rated and ad-removal fields, with their defaults, and gathers them
/// in DataFields.
/// </summary>
public class UserData : ServiceManager.BaseUserData {

    public static readonly DataField Email = new DataField("email", string.Empty, false);
    public static readonly DataField Rated = new DataField("rated", UniRate.Instance.ratedThisVersion, false);
    public static readonly DataField IsRemoveAds = new DataField("is_remove_ads", false, false);

    public static DataField[] DataFields = new DataField[] { Email, Rated, IsRemoveAds };
}
