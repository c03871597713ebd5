/// <summary>
/// Store product ids, the same strings the shop and garage buy with.
/// </summary>
public class G2WIAPManager
{
	public const string COMBO_IAP_ID = "com.ralnovan.rhcc.combo";
	public const string REMOVE_ADS_IAP_ID = "com.ralnovan.rhcc.removeads";
	/// <summary>
	/// Prefix of the car products; the one-based car number follows, e.g. "...car3".
	/// </summary>
	public const string UNLOCK_CAR = "com.ralnovan.rhcc.car";
}
