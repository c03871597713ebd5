/*
 * Holds the game's tunable values (race coin rewards, car and store prices, ad timing, unlock
 * thresholds and tutorial progress markers) as static properties backed by Unity PlayerPrefs, so
 * each can be overwritten at run time and persists across launches. Most getters read a key and
 * fall back to a default written here when nothing is stored, and the matching setter writes the
 * same key. Array tables go through PlayerPrefsX, which gets the literal table as its default.
 * Scalars use PlayerPrefs directly. There is no instance state, and each persisted key string
 * equals its property name, so changing a key string makes values already stored under the old key
 * unreachable.
 */
using UnityEngine;

public class RALVENIXDynamicConstants {

	#region careers!!!!

	// CareerRewardCoins1stPlace
	// CareerRewardCoins2ndPlace
	// CareerRewardCoins3rdPlace
	
	static public int[] CareerRewardCoins1stPlace
	{
		get{
			// The default table has 50 entries in five blocks of ten that step up by 250 each
			// block, so the entry at index 23 falls in the third block and reads 1000.
			int[] tmp = new int[]{500,500,500,500,500,500,500,500,500,500,750,750,750,750,750,750,750,750,750,750,1000,1000,1000,1000,1000,1000,1000,1000,1000,1000,1250,1250,1250,1250,1250,1250,1250,1250,1250,1250,1500,1500,1500,1500,1500,1500,1500,1500,1500,1500};
			// The literal table and its length are handed to PlayerPrefsX as the default. The
			// table is rebuilt on every read, and once a value has been stored, the stored array's
			// length is whatever was last written, not necessarily 50.
			return PlayerPrefsX.GetIntArray("CareerRewardCoins1stPlace",tmp,tmp.Length);
		}set{ 
			// Replaces the whole stored array at once. Like most setters here, it does not call
			// PlayerPrefs.Save, so the write reaches disk whenever Unity next saves preferences.
			PlayerPrefsX.SetIntArray("CareerRewardCoins1stPlace",value);
		}
	}
	static public int[] CareerRewardCoins2ndPlace
	{
		get{
			
			// Each block pays 60 percent of the first-place value in the same block, for example
			// 300 against 500 in the first block and 900 against 1500 in the last.
			int[] tmp = new int[]{300,300,300,300,300,300,300,300,300,300,450,450,450,450,450,450,450,450,450,450,600,600,600,600,600,600,600,600,600,600,750,750,750,750,750,750,750,750,750,750,900,900,900,900,900,900,900,900,900,900};
			return PlayerPrefsX.GetIntArray("CareerRewardCoins2ndPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("CareerRewardCoins2ndPlace",value);
		}
	}
	static public int[] CareerRewardCoins3rdPlace
	{
		get{
			
			// Each block pays 20 percent of the first-place value, so index 23 gives 200 here, 600
			// for second place and 1000 for first.
			int[] tmp = new int[]{100,100,100,100,100,100,100,100,100,100,150,150,150,150,150,150,150,150,150,150,200,200,200,200,200,200,200,200,200,200,250,250,250,250,250,250,250,250,250,250,300,300,300,300,300,300,300,300,300,300};
			return PlayerPrefsX.GetIntArray("CareerRewardCoins3rdPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("CareerRewardCoins3rdPlace",value);
		}
	}
	#endregion
	
	#region quick races!!!!

	// QRBLRewardCoins1stPlace
	// QRBLRewardCoins2ndPlace
	// QRBLRewardCoins3rdPlace
	
	static public int[] QRBLRewardCoins1stPlace
	{
		get{
			// The quick-race tiers have different table lengths: 8 entries here, 12 for the ML
			// tables and 11 for the PL tables. Within a tier, all three places have the same
			// length.
			int[] tmp = new int[]{1000,1000,1000,1000,1000,1000,1000,1000};
			return PlayerPrefsX.GetIntArray("QRBLRewardCoins1stPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRBLRewardCoins1stPlace",value);
		}
	}
	static public int[] QRBLRewardCoins2ndPlace
	{
		get{
			int[] tmp = new int[]{600,600,600,600,600,600,600,600};
			return PlayerPrefsX.GetIntArray("QRBLRewardCoins2ndPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRBLRewardCoins2ndPlace",value);
		}
	}
	static public int[] QRBLRewardCoins3rdPlace
	{
		get{
			// Third place in this tier defaults to zero coins throughout. The ML and PL tiers
			// instead keep the 20 percent split.
			int[] tmp = new int[]{0,0,0,0,0,0,0,0};
			return PlayerPrefsX.GetIntArray("QRBLRewardCoins3rdPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRBLRewardCoins3rdPlace",value);
		}
	}
	static public int[] QRMLRewardCoins1stPlace
	{
		get{
			// Every default entry is 2000, double the BL first-place reward, with second and third
			// at 1200 and 400, which is the same 60 and 20 percent split.
			int[] tmp = new int[]{2000,2000,2000,2000,2000,2000,2000,2000,2000,2000,2000,2000};
			return PlayerPrefsX.GetIntArray("QRMLRewardCoins1stPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRMLRewardCoins1stPlace",value);
		}
	}
	static public int[] QRMLRewardCoins2ndPlace
	{
		get{
			int[] tmp = new int[]{1200,1200,1200,1200,1200,1200,1200,1200,1200,1200,1200,1200};
			return PlayerPrefsX.GetIntArray("QRMLRewardCoins2ndPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRMLRewardCoins2ndPlace",value);
		}
	}
	static public int[] QRMLRewardCoins3rdPlace
	{
		get{
			int[] tmp = new int[]{400,400,400,400,400,400,400,400,400,400,400,400};
			return PlayerPrefsX.GetIntArray("QRMLRewardCoins3rdPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRMLRewardCoins3rdPlace",value);
		}
	}
	static public int[] QRPLRewardCoins1stPlace
	{
		get{
			// These eleven entries default to 3000, with 1800 and 600 for second and third place.
			int[] tmp = new int[]{3000,3000,3000,3000,3000,3000,3000,3000,3000,3000,3000};
			return PlayerPrefsX.GetIntArray("QRPLRewardCoins1stPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRPLRewardCoins1stPlace",value);
		}
	}
	static public int[] QRPLRewardCoins2ndPlace
	{
		get{
			int[] tmp = new int[]{1800,1800,1800,1800,1800,1800,1800,1800,1800,1800,1800};
			return PlayerPrefsX.GetIntArray("QRPLRewardCoins2ndPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRPLRewardCoins2ndPlace",value);
		}
	}
	static public int[] QRPLRewardCoins3rdPlace
	{
		get{
			int[] tmp = new int[]{600,600,600,600,600,600,600,600,600,600,600};
			return PlayerPrefsX.GetIntArray("QRPLRewardCoins3rdPlace",tmp,tmp.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("QRPLRewardCoins3rdPlace",value);
		}
	}
	#endregion

	#region cars!!!!
	static public int[] CarCoinCosts
	{
		get{
			// There are six default slots. Entry 0 is zero, and entries 1 to 5 cost 5000, 15000,
			// 15000, 30000 and 30000 coins.
			int[] costs= new int[]{0,/* car[1] is free*/ 5000, 15000,15000,30000,30000};
			return PlayerPrefsX.GetIntArray("CarCoinCosts",costs,costs.Length);
		}set{ 
			PlayerPrefsX.SetIntArray("CarCoinCosts",value);
		}
	}
	static public float[] CarDollarCosts
	{
		get{
			// These are float prices in the same six slots as CarCoinCosts, with slot 0 at zero
			// and the rest rising from 0.99 to 2.99.
			float[] costs = new float[]{0f,/* car[1] is free*/ 0.99f, 1.99f,1.99f,2.99f,2.99f};
			return PlayerPrefsX.GetFloatArray("CarDollarCosts",costs,costs.Length);
		}set{ 
			PlayerPrefsX.SetFloatArray("CarDollarCosts",value);
		}
	}
	#endregion

	// Add money forwardz!
	static public float RemoveAdsDollarCost {
		// PlayerPrefs.GetFloat returns the given default only when the key is absent, so a value
		// stored once overrides the literal here.
		get { return PlayerPrefs.GetFloat ("RemoveAdsDollarCost", 0.99f); }
		set { PlayerPrefs.SetFloat ("RemoveAdsDollarCost", value); }
	}
	static public float ComboDollarCost {
		get { return PlayerPrefs.GetFloat ("ComboDollarCost", 9.99f); }
		set { PlayerPrefs.SetFloat ("ComboDollarCost", value); }
	}
	/// <summary>
	/// With the default values and prices, the packs give about 5051, 8361 and 15030 coins per
	/// dollar (5000/0.99, 25000/2.99 and 75000/4.99), so larger packs give more coins per dollar.
	/// </summary>
	static public int Coinpack1Value {
		get { return PlayerPrefs.GetInt ("Coinpack1Value", 5000); }
		set { PlayerPrefs.SetInt ("Coinpack1Value", value); }
	}
	static public int Coinpack2Value {
		get { return PlayerPrefs.GetInt ("Coinpack2Value", 25000); }
		set { PlayerPrefs.SetInt ("Coinpack2Value", value); }
	}
	static public int Coinpack3Value {
		get { return PlayerPrefs.GetInt ("Coinpack3Value", 75000); }
		set { PlayerPrefs.SetInt ("Coinpack3Value", value); }
	}
	static public float Coinpack1DollarCost {
		get { return PlayerPrefs.GetFloat ("Coinpack1DollarCost", 0.99f); }
		set { PlayerPrefs.SetFloat ("Coinpack1DollarCost", value); }
	}
	static public float Coinpack2DollarCost {
		get { return PlayerPrefs.GetFloat ("Coinpack2DollarCost", 2.99f); }
		set { PlayerPrefs.SetFloat ("Coinpack2DollarCost", value); }
	}
	static public float Coinpack3DollarCost {
		get { return PlayerPrefs.GetFloat ("Coinpack3DollarCost", 4.99f); }
		set { PlayerPrefs.SetFloat ("Coinpack3DollarCost", value); }
	}
	static public string StoreOrderJSON {
		// C# evaluates the default argument before the call, so Resources.Load of the store-order
		// TextAsset runs on every read, even when the key is already stored. That asset must be
		// loadable for this getter to return.
		get { return PlayerPrefs.GetString ("StoreOrderJSON", ((TextAsset)Resources.Load ("store-order")).text); }
		set { PlayerPrefs.SetString ("StoreOrderJSON", value); }
	}
	
	/// <summary>
	/// Defaults to 500. DRIncrement below defaults to 250, and both stay untouched until a setter
	/// stores a value.
	/// </summary>
	static public int BaseDR {
		get { return PlayerPrefs.GetInt ("BaseDR", 500); }
		set { PlayerPrefs.SetInt ("BaseDR", value); }
	}
	
	static public int DRIncrement {
		get { return PlayerPrefs.GetInt ("DRIncrement", 250); }
		set { PlayerPrefs.SetInt ("DRIncrement", value); }
	}
	
	/// <summary>
	/// This is a whole number of seconds with a default of 60.
	/// </summary>
	static public int InterstitialTimerSeconds {
		get { return PlayerPrefs.GetInt ("InterstitialTimerSeconds", 60); }
		set { PlayerPrefs.SetInt ("InterstitialTimerSeconds", value); }
	}
	
	static public bool InGameBannerEnabled {
		// PlayerPrefs has no bool type, so this flag goes through PlayerPrefsX and defaults to
		// true.
		get { return PlayerPrefsX.GetBool ("InGameBannerEnabled", true); }
		set { PlayerPrefsX.SetBool ("InGameBannerEnabled", value); }
	}
	
	static public int GRACEPLAYS {
		// Defaults to 3 when nothing has been stored.
		get { return PlayerPrefs.GetInt ( "GRACEPLAYS", 3 ); }
		set { PlayerPrefs.SetInt ( "GRACEPLAYS", value ); }
	}
	
	static public int CareerWinsToUnlockQR {
		// Defaults to 15 when nothing has been stored.
		get { return PlayerPrefs.GetInt ( "CareerWinsToUnlockQR", 15 ); }
		set { PlayerPrefs.SetInt ( "CareerWinsToUnlockQR", value ); }
	}
	static public int StoreOpenedFirstTime {
		// These first-time markers are stored as ints rather than bools, and both default to 0
		// until written.
		get { return PlayerPrefs.GetInt ( "StoreOpenedFirstTime", 0 ); }
		set { PlayerPrefs.SetInt ( "StoreOpenedFirstTime", value ); }
	}
	static public int GarageOpenedFirstTime {
		get { return PlayerPrefs.GetInt ( "GarageOpenedFirstTime", 0 ); }
		set { PlayerPrefs.SetInt ( "GarageOpenedFirstTime", value ); }
	}
	static public int ftue_chapter_name_career {
		// The ftue properties form four families (chapter_name, tap_level, start_level,
		// end_level), each with eight suffixes: career, qr_bl, qr_ml, qr_pl, fd_greenfields,
		// fd_hawaii, fd_sanddunes and fd_redrocks. Every one reads an int defaulting to 0.
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_career", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_career", value ); }
	}
	static public int ftue_chapter_name_qr_bl {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_qr_bl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_qr_bl", value ); }
	}
	
	static public int ftue_chapter_name_qr_ml {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_qr_ml", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_qr_ml", value ); }
	}
	static public int ftue_chapter_name_qr_pl {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_qr_pl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_qr_pl", value ); }
	}
	static public int ftue_chapter_name_fd_greenfields {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_fd_greenfields", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_fd_greenfields", value ); }
	}
	static public int ftue_chapter_name_fd_hawaii {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_fd_hawaii", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_fd_hawaii", value ); }
	}
	static public int ftue_chapter_name_fd_sanddunes {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_fd_sanddunes", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_fd_sanddunes", value ); }
	}
	static public int ftue_chapter_name_fd_redrocks {
		get { return PlayerPrefs.GetInt ( "ftue_chapter_name_fd_redrocks", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_chapter_name_fd_redrocks", value ); }
	}
	
	static public int ftue_tap_level_career {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_career", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_career", value ); }
	}
	static public int ftue_tap_level_qr_bl {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_qr_bl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_qr_bl", value ); }
	}
	
	static public int ftue_tap_level_qr_ml {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_qr_ml", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_qr_ml", value ); }
	}
	static public int ftue_tap_level_qr_pl {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_qr_pl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_qr_pl", value ); }
	}
	static public int ftue_tap_level_fd_greenfields {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_fd_greenfields", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_fd_greenfields", value ); }
	}
	static public int ftue_tap_level_fd_hawaii {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_fd_hawaii", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_fd_hawaii", value ); }
	}
	static public int ftue_tap_level_fd_sanddunes {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_fd_sanddunes", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_fd_sanddunes", value ); }
	}
	static public int ftue_tap_level_fd_redrocks {
		get { return PlayerPrefs.GetInt ( "ftue_tap_level_fd_redrocks", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_tap_level_fd_redrocks", value ); }
	}
	
	
	static public int ftue_start_level_career {
		// This family mirrors the chapter_name and tap_level families key for key. Adding a new
		// mode or area means adding one property to each of the four families.
		get { return PlayerPrefs.GetInt ( "ftue_start_level_career", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_career", value ); }
	}
	static public int ftue_start_level_qr_bl {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_qr_bl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_qr_bl", value ); }
	}
	
	static public int ftue_start_level_qr_ml {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_qr_ml", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_qr_ml", value ); }
	}
	static public int ftue_start_level_qr_pl {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_qr_pl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_qr_pl", value ); }
	}
	static public int ftue_start_level_fd_greenfields {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_fd_greenfields", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_fd_greenfields", value ); }
	}
	static public int ftue_start_level_fd_hawaii {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_fd_hawaii", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_fd_hawaii", value ); }
	}
	static public int ftue_start_level_fd_sanddunes {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_fd_sanddunes", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_fd_sanddunes", value ); }
	}
	static public int ftue_start_level_fd_redrocks {
		get { return PlayerPrefs.GetInt ( "ftue_start_level_fd_redrocks", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_start_level_fd_redrocks", value ); }
	}


	static public int ftue_end_level_career {
		// This is the last of the four ftue families, with the same eight suffixes and a default
		// of 0.
		get { return PlayerPrefs.GetInt ( "ftue_end_level_career", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_career", value ); }
	}
	static public int ftue_end_level_qr_bl {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_qr_bl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_qr_bl", value ); }
	}
	
	static public int ftue_end_level_qr_ml {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_qr_ml", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_qr_ml", value ); }
	}
	static public int ftue_end_level_qr_pl {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_qr_pl", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_qr_pl", value ); }
	}
	static public int ftue_end_level_fd_greenfields {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_fd_greenfields", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_fd_greenfields", value ); }
	}
	static public int ftue_end_level_fd_hawaii {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_fd_hawaii", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_fd_hawaii", value ); }
	}
	static public int ftue_end_level_fd_sanddunes {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_fd_sanddunes", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_fd_sanddunes", value ); }
	}
	static public int ftue_end_level_fd_redrocks {
		get { return PlayerPrefs.GetInt ( "ftue_end_level_fd_redrocks", 0 ); }
		set { PlayerPrefs.SetInt ( "ftue_end_level_fd_redrocks", value ); }
	}
	/// <summary>
	/// This is a plain static field, not backed by PlayerPrefs, so it returns to 10 on each launch
	/// and any change is lost on restart.
	/// </summary>
	static public int CheatHitCount = 10;
	static public bool CheatModeEnabled {
		// Always returns false and has no setter, regardless of what is stored under CheatModeON.
		get{ return false; }
	}
	static public bool CheatModeON {
		get { return PlayerPrefsX.GetBool ( "CheatModeON", false ); }
		set { PlayerPrefsX.SetBool ( "CheatModeON", value );
			// Unlike the other setters, this one calls PlayerPrefs.Save right after writing, so
			// the flag is flushed to disk immediately instead of waiting for Unity's next save.
			PlayerPrefs.Save ();
		}
	}
}
