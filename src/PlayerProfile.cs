/*
 * Keeps one shared copy of the player's settings and progress, reads it from device preferences
 * and writes it back. The Instance getter builds the object on first use and runs Load, which
 * reads every stored value with a default and is guarded so it runs only once; until it runs, the
 * lists stay null. Most values go through Prime31.P31Prefs, while the quick-race stars use
 * PlayerPrefsX and the unlocked career stage uses Unity's PlayerPrefs. Car and paint unlocks add
 * ids to one shared unlocked-content list, take coins through the Coins setter so session totals
 * stay right, and call Save themselves. Most other changes, including map unlocks, stay in memory
 * until Save runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stores all the Player Profile related data
/// Handles Loading and Saving to Native Method Interface
/// </summary>
public class PlayerProfile
{
    /// <summary>
    /// The single shared profile, created on the first read of Instance.
    /// </summary>
    private static PlayerProfile _instance;

    private int _showAds;
    private bool _comboPurchased;
    private QualityGame _quality;
    /// <summary>
    /// The highest career stage reached. It is kept in Unity PlayerPrefs as a string rather than in
    /// P31Prefs.
    /// </summary>
    private int _CareerStageUnlocked;
    private int _LastPlayedCareerLevel;

    private InputType _selectedInput;

    private bool _ShowLoadingTip;
    private int _LoadingInfoCount;
    private int _Coins;
    private int _playerVehicle;
    private bool _randomMusic;
    private float _sfxVolume;
    private float _musicVolume;
    private float _voiceVolume;

    /// <summary>
    /// Load overwrites this with the stored locale, or with the text "undefined" when none is
    /// stored, so "en" holds only before Load.
    /// </summary>
    private string _locale = "en";

    private bool _screenTilt;
    /// <summary>
    /// Six paint slots; UnlockCar reads this array by PlayerVehicleIndex.
    /// </summary>
    private int[] _lastPainted;
    /// <summary>
    /// Neither this nor _lastCamera is read or written by Load or Save, so both return to their
    /// initial values each time the profile is created.
    /// </summary>
    private int _lastTrackIndex;
    private CarCamera.CameraType _lastCamera = CarCamera.CameraType.Chase;

    /// <summary>
    /// Unlocked ids of every kind in one list; the default holds vehicle, chassis, paint thumbnail
    /// and map ids. Save joins the list with commas and Load splits on them, so an id containing a
    /// comma comes back as two entries.
    /// </summary>
    private List<string> _unlockedContent;

    private bool flipControls;

    /// <summary>
    /// Not read or written by Load or Save.
    /// </summary>
    public bool FirstStart = true;

    /// <summary>
    /// Gates, pins and wins are not persisted by Load or Save; their setters only store and log the
    /// value.
    /// </summary>
    private int _gatesCollected;
    private int _pinsCollected;
    private int _racesWon;
    
    /// <summary>
    /// The best reward per career event index. The default is the one-entry list [0] when nothing
    /// is stored.
    /// </summary>
    private List<int> _careerRewards;
    /// <summary>
    /// The best star count per quick-race index, one list for each league (beginner, medium and
    /// pro).
    /// </summary>
    private List<int> _qrBLStars;
    private List<int> _qrMLStars;
    private List<int> _qrPLStars;

    /// <summary>
    /// Stored as an int; it is 1 by default and after ResetControls.
    /// </summary>
    private int _brakeOnSteer = 1;
    private float _tiltSensitivity = 1.0f;

    private bool _imperialUnits = true;

    /// <summary>
    /// Not read or written by Load or Save.
    /// </summary>
    public string playerName = "Player";
    private bool ProfileLoaded = false;

    public static PlayerProfile Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerProfile();
                // _instance is set before Load, so any call to Instance made while Load runs gets
                // this same object, holding only the values read so far.
                _instance.Load();
            }

            return _instance;
        }
    }

    public int ShowAds
    {
        get { return _showAds; }
        set { _showAds = value; }
    }

    public bool ComboPurchased
    {
        get { return _comboPurchased; }
        set { _comboPurchased = value; }
    }

    public QualityGame Quality
    {
        get { return _quality; }
        set
        {
            _quality = value;
            // This runs on every set, including the one in Load, so loading the profile also
            // applies the quality setting through GameSettings.
            GameSettings.Instance.SetupQuality();
        }
    }

    public int CareerStageUnlocked
    {
        get
        {
            return _CareerStageUnlocked;
        }
        set
        {
            _CareerStageUnlocked = value;
        }
    }

    public int LastPlayedCareerLevel
    {
        get { return _LastPlayedCareerLevel; }
        set { _LastPlayedCareerLevel = value; }
    }

    public void SetToNextCareerLevel()
    {
        // This goes through the property and works like LastPlayedCareerLevel += 1; no upper bound
        // is checked.
        LastPlayedCareerLevel++;
    }

    public string Locale
    {
        get { return _locale; }
        set { _locale = value; }
    }

    public InputType InputType
    {
        get { return _selectedInput; }
        set { _selectedInput = value; }
    }

    public int BrakeOnSteer
    {
        get { return _brakeOnSteer; }
        set
        {
            _brakeOnSteer = value;
            // Logs on every set, including the sets made by Load and ResetControls.
            Debug.Log("Setting BOS: " + value);
        }
    }

    public bool ShowLoadingTip
    {
        get { return _ShowLoadingTip; }
        set { _ShowLoadingTip = value; }
    }

    public int LoadingInfoCount
    {
        get { return _LoadingInfoCount; }
        set { _LoadingInfoCount = value; }
    }

    public int Coins
    {
        get { return _Coins; }
        // Every change is tallied into the session earned or spent totals by its difference; Load
        // sets the stored balance directly, so it counts as neither.
        set
        {
            // Example: setting a balance of 100 to 40 adds 60 to sessionCoinsSpent, and setting it
            // to the same value changes neither total.
            if (value > _Coins)
            {
                RALVENIXHelper.sessionCoinsEarned += (value - Coins);
            }
            else if (value < _Coins)
            {
                RALVENIXHelper.sessionCoinsSpent += (_Coins - value);
            }

            _Coins = value;
        }
    }

    /// <summary>
    /// The index for the player Vehicle
    /// </summary>
    public int PlayerVehicleIndex
    {
        get { return _playerVehicle; }
        set { _playerVehicle = value; }
    }

    public bool RandomMusic
    {
        get { return _randomMusic; }
        set { _randomMusic = value; }
    }

    public float SFXVolume
    {
        get { return _sfxVolume; }
        set { _sfxVolume = value; }
    }
    public float MusicVolume
    {
        get { return _musicVolume; }
        set { _musicVolume = value; }
    }
    public float VoiceVolume
    {
        get { return _voiceVolume; }
        set { _voiceVolume = value; }
    }

    public float TiltSensitivity
    {
        get { return _tiltSensitivity; }
        set { _tiltSensitivity = value; }
    }

    public bool ScreenTilt
    {
        get { return _screenTilt; }
        set { _screenTilt = value; }
    }

    public int[] LastPainted
    {
        get { return _lastPainted; }
        set { _lastPainted = value; }
    }

    public int LastTrackIndex
    {
        get { return _lastTrackIndex; }
        set { _lastTrackIndex = value; }
    }

    public CarCamera.CameraType LastCamera
    {
        get { return _lastCamera; }
        set { _lastCamera = value; }
    }

    public List<string> UnlockedContent
    {
        get { return _unlockedContent; }
        set { _unlockedContent = value; }
    }

    public int GatesCollected
    {
        get { return _gatesCollected; }
        set {
            _gatesCollected = value;
            // Logs the count as a percentage of 10, 100 and 300; 5 gates logs 50, 5 and about
            // 1.67.
            Debug.Log(_gatesCollected * 100.0 / 10 + " " + _gatesCollected * 100.0 / 100 + " " + _gatesCollected * 100.0 / 300);
        }
    }

    public int PinsCollected
    {
        get { return _pinsCollected; }
        set {
            _pinsCollected = value;
            // Same as for gates but against 10, 100 and 500; 20 pins logs 200, 20 and 4.
            Debug.Log(_pinsCollected * 100.0 / 10 + " " + _pinsCollected * 100.0 / 100 + " " + _pinsCollected * 100.0 / 500);
        }
    }

    public int RacesWon
    {
        get { return _racesWon; }
        set {
            _racesWon = value;
            // Logs the count times 100 and as a percentage of 10 and 50; 5 wins logs 500, 50 and
            // 10.
            Debug.Log(_racesWon * 100.00 + " " + _racesWon * 100.00 / 10 + " " + _racesWon * 100.00 / 50);
        }
    }

    public bool ImperialUnits
    {
        get { return _imperialUnits; }
        set { _imperialUnits = value; }
    }

    /// <summary>
    /// ImperialUnits true yields miles per hour. Example: 10 m/s is 36 km/h,
    /// times 0.621371 gives 22 MPH after truncation.
    /// </summary>
    public string GetSpeed(float speed)
    {
        // speed is in m/s
        if (_imperialUnits)
            return (int)(speed * 3.6F * 0.6213710F) + " MPH";
        else
            return (int)(speed * 3.6F) + " km/h";
    }

    /// <summary>
    /// ImperialUnits true yields feet. Example: 10 m times 3.28084 is 32.8, shown as 32ft because
    /// the cast truncates.
    /// </summary>
    public string GetDistance(float distance)
    {
        //distance is in meter
        if (_imperialUnits)
            return (int)(distance * 3.28084) + "ft";
        else
            return (int)distance + "m";
    }

    public bool FlipControls
    {
        get { return flipControls; }
        set { flipControls = value; }
    }

    /// <summary>
    /// Load this instance.
    /// </summary>
    /// 
    public void Load()
    {
        // A second call keeps the in-memory values instead of reloading over them.
        if (ProfileLoaded)
            return;

        // Bools are stored as ints, and > 0 makes any positive stored value read as true.
        ShowLoadingTip = Prime31.P31Prefs.getInt("ShowLoadingTip", 1) > 0;
        LoadingInfoCount = Prime31.P31Prefs.getInt("LoadingInfoCount", 0);
        _Coins = Prime31.P31Prefs.getInt("Coins", 0);

        //load careerRewards
        List<string> careerRewardEntries = new List<string>(
            Prime31.P31Prefs.getString("careerRewards", "0", false).Split(new char[] { ',' })
        );
        _careerRewards = new List<int>();
        _qrBLStars = new List<int>();
        _qrMLStars = new List<int>();
        _qrPLStars = new List<int>();
        for (int i = 0; i < careerRewardEntries.Count; i++)
        {
            // The default "0" gives a one-entry list [0]. Convert.ToInt32 throws FormatException
            // on any entry that is not an integer.
            _careerRewards.Add(System.Convert.ToInt32(careerRewardEntries[i]));
        }


        // The third argument is the array size PlayerPrefsX uses when the key is absent, filled
        // with 0. It ties each league's star list to the length of that league's first-place
        // reward table.
        _qrBLStars = PlayerPrefsX.GetIntArray("QR_BL_STARS", 0, RALVENIXDynamicConstants.QRBLRewardCoins1stPlace.Length).ToList();
        _qrMLStars = PlayerPrefsX.GetIntArray("QR_ML_STARS", 0, RALVENIXDynamicConstants.QRMLRewardCoins1stPlace.Length).ToList();
        _qrPLStars = PlayerPrefsX.GetIntArray("QR_PL_STARS", 0, RALVENIXDynamicConstants.QRPLRewardCoins1stPlace.Length).ToList();

        //load CareerStageUnlocked
        CareerStageUnlocked = System.Convert.ToInt32(PlayerPrefs.GetString("CareerStageUnlocked", "0"));

        // ImperialUnits is stored under the MetricSystem key; a stored 1, and the default, means
        // imperial.
        ImperialUnits = Prime31.P31Prefs.getInt("MetricSystem", 1) > 0;
        Locale = Prime31.P31Prefs.getString("Locale", "undefined", true);

        // Stored as the enum's int value; the default is TouchAll.
        InputType = (InputType)Prime31.P31Prefs.getInt("InputType", (int)InputType.TouchAll);

        BrakeOnSteer = Prime31.P31Prefs.getInt("BrakeOnSteer", 1);

        PlayerVehicleIndex = Prime31.P31Prefs.getInt("PlayerVehicleIndex", 0);

        RandomMusic = Prime31.P31Prefs.getInt("RandomMusic", 0) > 0;
        SFXVolume = Prime31.P31Prefs.getFloat("SFXVolume", 0.8f);
        MusicVolume = Prime31.P31Prefs.getFloat("MusicVolume", 0.8f);
        VoiceVolume = Prime31.P31Prefs.getFloat("VoiceVolume", 0.8f);

        TiltSensitivity = Prime31.P31Prefs.getFloat("TiltSensitivity", 1f);
        ScreenTilt = Prime31.P31Prefs.getInt("ScreenTilt", 0) > 0;

        Quality = (QualityGame)Prime31.P31Prefs.getInt("Quality", (int)QualityGame.QG_High);

        ShowAds = Prime31.P31Prefs.getInt("ShowADS", 1);
        // Only a stored 1 counts as true here, unlike the > 0 checks above. Save only writes 0 or
        // 1, so both checks agree for saved values.
        ComboPurchased = Prime31.P31Prefs.getInt("ComboPurchased", 0) == 1;
        FlipControls = Prime31.P31Prefs.getInt("FlipControls", 0) == 1;

        _unlockedContent = new List<string>(
            Prime31.P31Prefs.getString("unlockedContent", "Vehicles/Beetle 1,Vehicles/Beetle/chassis_01,Vehicles/Beetle/paint_thumb01,GreenFields", true).Split(new char[] { ',' })
        );

        int[] painted = new int[6];
        string[] pstr = Prime31.P31Prefs.getString("lastPainted", "0,0,0,0,0,0", true).Split(new char[] { ',' });

        for (int i = 0; i < pstr.Length; i++)
        {
            // Fills the slots in order from the stored comma list. Save writes the whole array, so
            // a value saved from a six-entry array fills every slot.
            painted[i] = System.Convert.ToInt32(pstr[i]);
        }
        _lastPainted = painted;
        
        // Each load starts the career at the highest unlocked stage, because the last played level
        // itself is never saved.
        LastPlayedCareerLevel = _CareerStageUnlocked;

        ProfileLoaded = true;
    }

    /// <summary>
    /// Save this instance.
    /// </summary>
    public void Save()
    {
        // Each value is written under the same key and type that Load reads, so a key renamed in
        // one method must be renamed in the other.
        Prime31.P31Prefs.setInt("ShowLoadingTip", ShowLoadingTip ? 1 : 0);
        Prime31.P31Prefs.setInt("LoadingInfoCount", LoadingInfoCount);

        // Reads through the getter, which has no side effects; only the setter updates the session
        // totals.
        Prime31.P31Prefs.setInt("Coins", Coins);

        //save careerRewards
        Prime31.P31Prefs.setString(
            "careerRewards",
            string.Join(
                ",",
                new List<int>(_careerRewards).ConvertAll<string>(delegate (int i) { return i.ToString(); }).ToArray()
            ),
            false
        );

        PlayerPrefsX.SetIntArray("QR_BL_STARS", _qrBLStars.ToArray());
        PlayerPrefsX.SetIntArray("QR_ML_STARS", _qrMLStars.ToArray());
        PlayerPrefsX.SetIntArray("QR_PL_STARS", _qrPLStars.ToArray());

        // Written to Unity PlayerPrefs as a string, matching the Convert.ToInt32 read in Load.
        PlayerPrefs.SetString("CareerStageUnlocked", CareerStageUnlocked.ToString());

        Prime31.P31Prefs.setString(
            "unlockedContent",
            string.Join(",", _unlockedContent.ToArray()),
            true
        );

        Prime31.P31Prefs.setInt("MetricSystem", ImperialUnits ? 1 : 0);
        Prime31.P31Prefs.setString("Locale", Locale, true);

        Prime31.P31Prefs.setInt("InputType", (int)InputType);
        Prime31.P31Prefs.setInt("BrakeOnSteer", BrakeOnSteer);

        Prime31.P31Prefs.setInt("PlayerVehicleIndex", PlayerVehicleIndex);

        Prime31.P31Prefs.setFloat("SFXVolume", SFXVolume);
        Prime31.P31Prefs.setFloat("MusicVolume", MusicVolume);
        Prime31.P31Prefs.setFloat("VoiceVolume", VoiceVolume);

        Prime31.P31Prefs.setInt("RandomMusic", RandomMusic ? 1 : 0);

        Prime31.P31Prefs.setFloat("TiltSensitivity", TiltSensitivity);
        Prime31.P31Prefs.setInt("ScreenTilt", ScreenTilt ? 1 : 0);

        // Joined as a comma list; Load reads it back into a six-slot array.
        Prime31.P31Prefs.setString(
            "lastPainted",
            string.Join(
                ",",
                new List<int>(_lastPainted).ConvertAll<string>(delegate (int i) { return i.ToString(); }).ToArray()
            ),
            true
        );

        Prime31.P31Prefs.setInt("Quality", (int)Quality);

        Prime31.P31Prefs.setInt("ShowADS", ShowAds);
        Prime31.P31Prefs.setInt("ComboPurchased", ComboPurchased ? 1 : 0);
        Prime31.P31Prefs.setInt("FlipControls", FlipControls ? 1 : 0);

        // Runs after all the sets, so it covers every value written above.
        Prime31.P31Prefs.synchronize();
    }

    /// <summary>
    /// Encrypts the UTF-8 bytes with Rijndael in ECB mode with PKCS7 padding, using the key built
    /// into the method, and returns Base64. Decrypt reverses this with the same key and settings.
    /// </summary>
    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes(toEncrypt);
        System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        // Throws FormatException if the input is not valid Base64. TransformFinalBlock throws a
        // CryptographicException if the padding does not check out.
        byte[] toEncryptArray = System.Convert.FromBase64String(toDecrypt);
        System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return System.Text.UTF8Encoding.UTF8.GetString(resultArray);
    }

    public int GetMoney()
    {
        int ret = 0;
        // Sums every stored career event reward; with the default list [0] the total is 0.
        for (int i = 0; i < _careerRewards.Count; i++)
        {
            ret += _careerRewards[i];
        }
        return ret;
    }

    #region Quick Race Stars
    public int GetStarForQR(RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague l, int index)
    {
        // Out-of-range indexes throw ArgumentOutOfRangeException. A league not listed falls
        // through to 0.
        switch (l)
        {
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
                return _qrBLStars[index];
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
                return _qrMLStars[index];
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
                return _qrPLStars[index];
        }

        return 0;
    }

    public void SetStarForQR(RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague l, int index, int stars)
    {
        // Keeps the best result: with 2 stored, a new 1 leaves 2 and a new 3 stores 3. A league
        // not listed changes nothing.
        switch (l)
        {
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
                _qrBLStars[index] = Mathf.Max(stars, _qrBLStars[index]);
                break;
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
                _qrMLStars[index] = Mathf.Max(stars, _qrMLStars[index]);
                break;
            case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
                _qrPLStars[index] = Mathf.Max(stars, _qrPLStars[index]);
                break;
        }
    }
    #endregion

    #region Career Rewards

    public int GetRewardForCareerEvent(int eventIndex)
    {
        // Events past the end of the list have no reward yet and read as 0.
        if (_careerRewards.Count > eventIndex)
        {
            return _careerRewards[eventIndex];
        }

        return 0;
    }

    public void SetRewardForCareerEvent(int eventIndex, int reward)
    {
        if (_careerRewards.Count > eventIndex)
        {
            // Keeps the larger of the stored and new rewards: with 300 stored, a new 200 leaves
            // 300.
            _careerRewards[eventIndex] = _careerRewards[eventIndex] > reward ? _careerRewards[eventIndex] : reward;
        }
        else if (_careerRewards.Count == eventIndex)
        {
            // The index equals Count, so the reward is appended directly.
            _careerRewards.Add(reward);
        }
        else
        {
            // Pads the gap up to eventIndex with 0 and stores the reward at eventIndex. Example:
            // Count 2, eventIndex 4: adds 0 at 2 and 3, then the reward at 4.
            for (int i = 0; i < eventIndex + 1; i++)
            {
                if (i < _careerRewards.Count)
                    continue;

                if (i == eventIndex)
                {
                    _careerRewards.Add(reward);
                }
                else if (i == _careerRewards.Count)
                {
                    _careerRewards.Add(0);
                }
            }
        }
    }

    public List<KeyValuePair<string, string>> UnlockItemsForCareerEvent(int eventIndex)
    {
        List<KeyValuePair<string, string>> returnList = new List<KeyValuePair<string, string>>();
        // Adds every map that is not yet unlocked and whose UnlockEvent is at or below eventIndex.
        // It returns a ("map", id) pair only for newly added maps, and nothing is saved here.
        foreach (MapInfo m in GameSettings.Instance.AllMaps)
        {
            if (!_unlockedContent.Contains(m.Id) && m.UnlockEvent <= eventIndex)
            {
                _unlockedContent.Add(m.Id);
                returnList.Add(new KeyValuePair<string, string>("map", m.Id));
            }
        }

        return returnList;
    }
    #endregion

    #region Vehicle / Paintjob Stuff
    /// <summary>
    /// Checks whether the vehicle at the given index is unlocked.
    /// </summary>
    /// 
    public bool IsCarUnlocked(int index)
    {
        // An index outside AllVehicle throws.
        return _unlockedContent.Contains(GameSettings.Instance.AllVehicle[index].Id);
    }

    /// <summary>
    /// Unlocks the car. By default use Coins.
    /// </summary>
    /// 
    public bool UnlockCar(int index, bool useCoins = true, bool sendGA = true)
    {
        VehicleInfo vi = GameSettings.Instance.AllVehicle[index];

        // Returns true if the car was already unlocked (no charge), is unlocked free with useCoins
        // false, or is bought. It returns false only when useCoins is true and Coins is below the
        // cost.
        if (!_unlockedContent.Contains(GameSettings.Instance.AllVehicle[index].Id))
        {
            if (useCoins)
            {
                // The price comes from CarCoinCosts by index; vi.UnlockPrice appears only in the
                // analytics values.
                if (RALVENIXDynamicConstants.CarCoinCosts[index] <= Coins)
                {
                    _unlockedContent.Add(GameSettings.Instance.AllVehicle[index].Id);
                    // Goes through the Coins setter, so the cost is added to the session spent
                    // total; for example, Coins 1000 with a cost of 400 leaves 600.
                    Coins = Coins - RALVENIXDynamicConstants.CarCoinCosts[index];

                    // Analytics only; sendGA false skips them without changing any profile state.
                    if (sendGA)
                    {
                        RALVENIXAnalyticsHelper.LogEvent("Total Spend Coins", "Car - " + RALVENIXHelper.GetEarnedBoughtStr(RALVENIXDynamicConstants.CarCoinCosts[index]), vi.UnlockPrice.ToString());
                        RALVENIXAnalyticsHelper.LogEvent("Unlock Car-Cumulative");
                        RALVENIXAnalyticsHelper.LogEvent("Unlock Car " + (index + 1) + "-" + GameSettings.Instance.AllVehicle[index].Name, "Decal", PlayerProfile.Instance.LastPainted[PlayerProfile.Instance.PlayerVehicleIndex] + 1);
                        RALVENIXAnalyticsHelper.LogEvent("Unlock Car " + (index + 1) + "-" + GameSettings.Instance.AllVehicle[index].Name, "Source", "Garage");
                        RALVENIXAnalyticsHelper.LogEvent("Unlock Car " + (index + 1) + "-" + GameSettings.Instance.AllVehicle[index].Name, "Coins Used-" + RALVENIXHelper.GetEarnedBoughtStr(RALVENIXDynamicConstants.CarCoinCosts[index]), RALVENIXDynamicConstants.CarCoinCosts[index].ToString());
                        RALVENIXAnalyticsHelper.LogEvent("Unlock Car " + (index + 1) + "-" + GameSettings.Instance.AllVehicle[index].Name, RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.lastEventForGA), RALVENIXDynamicConstants.CarCoinCosts[index].ToString());

                        RALVENIXAnalyticsHelper.LogFirebaseEvent("car_unlock", new object[]
                        {
                            "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
                            "session", RALVENIXHelper.SessionCount,
                            "gameplays",RALVENIXHelper.LaunchCount,
                            "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1],
                            "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3],
                            "source", "garage",
                            "product_id","com.ralnovan.rhcc.car" + (index + 1),
                            "coins", vi.UnlockPrice,
                            "car_name",GameSettings.Instance.AllVehicle[index].Name.FormatForFirebase(),
                            "coin_used", RALVENIXHelper.GetEarnedBoughtStr(RALVENIXDynamicConstants.CarCoinCosts[index]).ToLower()

                        });

                        RALVENIXAnalyticsHelper.LogFirebaseEvent("spend_virtual_currency", new object[]
                        {
                            "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
                            "session", RALVENIXHelper.SessionCount,
                            "gameplays",RALVENIXHelper.LaunchCount,
                            "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1],
                            "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3],
                            "source", "garage",
                            "coins", vi.UnlockPrice,
                            "car_name",GameSettings.Instance.AllVehicle[index].Name.FormatForFirebase(),
                            "item_name", "cars",
                            "coin_used", RALVENIXHelper.GetEarnedBoughtStr(RALVENIXDynamicConstants.CarCoinCosts[index]).ToLower()
                        });
                        RALVENIXAnalyticsHelper.LogEvent("Coins spent levelwise", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType) + ":" + "Car " + (index + 1) + "-" + GameSettings.Instance.AllVehicle[index].Name + ":" + RALVENIXHelper.GetEarnedBoughtStr(RALVENIXDynamicConstants.CarCoinCosts[index]), RALVENIXDynamicConstants.CarCoinCosts[index]);
                    }

                    // EarnedCoins is reduced only when it covers the whole cost; for example, 300
                    // earned and a 500 cost leaves it at 300.
                    if (RALVENIXDynamicConstants.CarCoinCosts[index] <= RALVENIXHelper.EarnedCoins)
                    {
                        RALVENIXHelper.EarnedCoins -= RALVENIXDynamicConstants.CarCoinCosts[index];
                    }

                    // Stores the new id and balance at once; the free path below does the same.
                    Save();

                    // The prefix increment raises the counter first, so the new count is sent.
                    RALVENIXAnalyticsHelper.SetFirebaseUserProperty("unlock_car", ++RALVENIXHelper.CarsUnlockedCount);
                    return true;
                }
            }
            else
            {
                // A free unlock changes no coins and logs only the cumulative event.
                _unlockedContent.Add(GameSettings.Instance.AllVehicle[index].Id);
                if (sendGA)
                {
                    RALVENIXAnalyticsHelper.LogEvent("Unlock Car-Cumulative");
                }

                Save();

                return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlocks the paint job.
    /// </summary>
    /// 
    public bool UnlockPaintJob(int carindex, int paintjob)
    {
        VehicleInfo vi = GameSettings.Instance.AllVehicle[carindex];

        // A paint index outside vi.paints returns false without touching coins. The car index is
        // not range-checked and throws if it is out of range.
        if (paintjob >= 0 && paintjob < vi.paints.Length)
        {
            VehiclePaintInfo pi = vi.paints[paintjob];

            // Paints are tracked by their Thumb string in the shared unlocked list, so two paints
            // with the same Thumb unlock together.
            if (!_unlockedContent.Contains(pi.Thumb))
            {
                if (pi.UnlockPrice <= Coins)
                {
                    _unlockedContent.Add(pi.Thumb);

                    // The setter adds the price to the session spent total; no analytics are sent
                    // for paints.
                    Coins = Coins - pi.UnlockPrice;

                    Save();

                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        return false;
    }

    #endregion

    public void ResetControls()
    {
        // Restores the input, audio, tilt and unit defaults, then saves. Locale, Quality,
        // FlipControls and progress keep their values.
        InputType = InputType.TouchAll;
        BrakeOnSteer = 1;
        RandomMusic = false;
        SFXVolume = 0.8f;
        MusicVolume = 0.8f;
        VoiceVolume = 0.8f;
        TiltSensitivity = 1f;
        ScreenTilt = false;
        ImperialUnits = true;

        Save();
    }

    void ubiquityIdentityDidChangeEvent()
    {
        // Only logs an error; no profile state changes.
        Debug.LogError("iCloud Bug --> ubiquityIdentityDidChangeEvent");
    }
}
