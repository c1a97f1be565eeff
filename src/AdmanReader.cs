/*
 * Loads ad network settings for Android and iOS from a spreadsheet at urlSheet, one cell per
 * request through a GoSheets component, and caches them in PlayerPrefs. Init waits for a reachable
 * network, retrying every three seconds, and then fetches the version cell. OnGetCell compares
 * that version with the stored one and either requests every settings cell or restores the cached
 * values. Each fetched value returns through OnGetCell to GetData, which sets a field and writes
 * its PlayerPrefs key. Mediation lists are read row by row until an end cell, and OnRead fires
 * once both platform flags are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmanReader : MonoBehaviour
{
    /*
    required: 
    - PlayerPrefs
    - goSheets
    */

    #region NETWORKS
    public delegate void ReadEventHandler();
    /// <summary>
    /// Raised through CastRead when androidRead and iosRead are both true, that is, once both
    /// platforms' settings are in the public fields.
    /// </summary>
    public static event ReadEventHandler OnRead;

    public enum networks
    {
        none, admob, unityAds, audienceNetwork_fillRate, audienceNetwork_eCPM, adsKraken, VIH
    }

    public string urlSheet;
    GoSheets goSheets;

    public static void CastRead()
    {
        if (OnRead != null)
            OnRead();
    }
    #endregion

    #region STRUCTS
    /// <summary>
    /// A sheet cell address. The constructor takes the row first, while GoSheets.GetCell and its
    /// callback take the column first.
    /// </summary>
    public class Position
    {

        public int row;
        public int column;

        public Position(int _row, int _column)
        {
            row = _row;
            column = _column;
        }
        public bool IsEqual(Position pos)
        {
            bool equal = false;
            if (pos.row == row && pos.column == column)
                equal = true;
            return equal;
        }
        public void Print()
        {
            Debug.Log("row: " + row + " column: " + column);
        }
    }
    #endregion

    #region VALUES
    /// <summary>
    /// The last sheet version applied, kept in PlayerPrefs with 0 when absent, so a first run with
    /// any sheet version above 0 downloads everything. Setting it also copies the value into
    /// sheetVersion.
    /// </summary>
    int version
    {
        get
        {
            return PlayerPrefs.GetInt(version_key, 0);
        }
        set
        {
            PlayerPrefs.SetInt(version_key, value);
            sheetVersion = value;
        }
    }
    public int sheetVersion;
    public float time;
    /// <summary>
    /// Setting either flag re-runs CheckRead, so OnRead fires from whichever setter completes the
    /// pair.
    /// </summary>
    bool androidRead
    {
        get
        {
            return androidReadR;
        }
        set
        {
            androidReadR = value;
            CheckRead();
        }
    }
    bool iosRead
    {
        get
        {
            return iosReadR;
        }
        set
        {
            iosReadR = value;
            CheckRead();
        }
    }
    #region ANDROID
    [Header("Android")]
    public networks androidBanner;
    public List<networks> androidMediation;
    public string androidAdsKrakenTexture;
    public string androidAdsKrakenUrl;
    #endregion
    #region IOS
    [Header("iOS")]
    public networks iosBanner;
    public List<networks> iosMediation;
    public string iosAdsKrakenTexture;
    public string iosAdsKrakenUrl;
    #endregion
    #endregion

    #region BOOLS
    public bool androidReadR;
    public bool iosReadR;
    #endregion

    void CheckRead()
    {
        if (androidRead && iosRead)
            CastRead();
    }

    public static AdmanReader instance;

    #region POSITIONS
    /// <summary>
    /// Fixed cell addresses as (row, column). Version and time are in row 2, Android settings in
    /// column 4 and iOS settings in column 7, and each mediation list starts at row 11 and extends
    /// downward.
    /// </summary>
    private readonly Position version_pos = new Position(2, 1);
    private readonly Position time_pos = new Position(2, 3);
    #region ANDROID
    private readonly Position androidBanner_pos = new Position(6, 4);
    private readonly Position androidMediationFirst_pos = new Position(11, 4);
    private readonly Position androidAdsKrakenTexture_pos = new Position(22, 4);
    private readonly Position androidAdsKrakenUrl_pos = new Position(23, 4);
    #endregion
    #region IOS
    private readonly Position iosBanner_pos = new Position(6, 7);
    private readonly Position iosMediationFirst_pos = new Position(11, 7);
    private readonly Position iosAdsKrakenTexture_pos = new Position(22, 7);
    private readonly Position iosAdsKrakenUrl_pos = new Position(23, 7);
    #endregion
    #endregion

    #region KEYS
    private readonly string version_key = "sheetVersion";
    private readonly string time_key = "adTime";
    #region KEYS ANDROID
    private readonly string androidBanner_key = "androidBanner";
    private readonly string androidMediation_key = "androidMediation";
    private readonly string androidAdsKrakenTexture_key = "androidAdsKrakenTexture";
    private readonly string androidAdsKrakenUrl_key = "androidAdsKrakenUrl";
    #endregion
    #region KEYS IOS
    private readonly string iosBanner_key = "iosBanner";
    private readonly string iosMediation_key = "iosMediation";
    private readonly string iosAdsKrakenTexture_key = "iosAdsKrakenTexture";
    private readonly string iosAdsKrakenUrl_key = "iosAdsKrakenUrl";
    #endregion
    #endregion

    #region NETWORKS
    /// <summary>
    /// "VIH" maps to none, so it ends a mediation list. Any other string must match a networks
    /// member exactly, or Enum.Parse throws.
    /// </summary>
    networks StringToNetworks(string value)
    {
        if (value == "VIH")
            return networks.none;
        return (networks)System.Enum.Parse(typeof(networks), value);
    }
    #endregion

    /// <summary>
    /// Requests one cell asynchronously. The value arrives later in OnGetCell, so nothing here
    /// waits for it.
    /// </summary>
    void GetCell(Position pos)
    {
        goSheets.GetCell(urlSheet, pos.column, pos.row, OnGetCell);
    }
    /// <summary>
    /// Rebuilds a Position from the callback so it can be matched against the fixed addresses. Only
    /// the version cell decides between downloading and restoring; every other cell goes to
    /// GetData.
    /// </summary>
    void OnGetCell(string url, int column, int row, string value)
    {
        Position pos = new Position(row, column);
        if (pos.IsEqual(version_pos))
        {
            // The version cell must hold integer text, or Convert.ToInt32 throws.
            int newVersion = System.Convert.ToInt32(value);
            // Example: with 3 stored, a sheet version of 4 stores 4 and downloads, while a sheet
            // version of 3 or lower restores the cached values.
            if (version < newVersion)
            {
                version = newVersion;
                DownloadData();
            }
            else
            {
                LoadSavedData();
                return;
            }
        }
        else
            GetData(pos, value);
    }
    /// <summary>
    /// Requests each single-value cell and the first row of each mediation list. GetData requests
    /// the later mediation rows one at a time.
    /// </summary>
    void DownloadData()
    {
        GetCell(time_pos);
        GetCell(androidAdsKrakenTexture_pos);
        GetCell(androidAdsKrakenUrl_pos);
        GetCell(androidBanner_pos);
        GetCell(androidMediationFirst_pos);
        GetCell(iosAdsKrakenTexture_pos);
        GetCell(iosAdsKrakenUrl_pos);
        GetCell(iosBanner_pos);
        GetCell(iosMediationFirst_pos);
    }
    /// <summary>
    /// Restores the cache written by GetData. The time defaults to 30 and each banner defaults to
    /// none.
    /// </summary>
    void LoadSavedData()
    {
        time = PlayerPrefs.GetFloat(time_key, 30.0f);
        androidBanner = StringToNetworks(PlayerPrefs.GetString(androidBanner_key, networks.none.ToString()));
        iosBanner = StringToNetworks(PlayerPrefs.GetString(iosBanner_key, networks.none.ToString()));
        androidAdsKrakenTexture = PlayerPrefs.GetString(androidAdsKrakenTexture_key);
        iosAdsKrakenTexture = PlayerPrefs.GetString(iosAdsKrakenTexture_key);
        androidAdsKrakenUrl = PlayerPrefs.GetString(androidAdsKrakenUrl_key);
        iosAdsKrakenUrl = PlayerPrefs.GetString(iosAdsKrakenUrl_key);
        androidMediation = LoadMediation(androidMediation_key);
        // androidRead is set first, so while iosRead is still false, CheckRead waits until
        // iosMediation has also been loaded.
        androidRead = true;
        iosMediation = LoadMediation(iosMediation_key);
        iosRead = true;
    }
    /// <summary>
    /// Reads mediationKey0, mediationKey1 and onward until a key is missing or holds an end value.
    /// For example, admob, unityAds and none under androidMediation0 to androidMediation2 give
    /// [admob, unityAds].
    /// </summary>
    List<networks> LoadMediation(string mediationKey)
    {
        int row = 0;
        networks network = StringToNetworks(PlayerPrefs.GetString(mediationKey + row, networks.none.ToString()));
        List<networks> mediationList = new List<networks>();
        while (network != networks.none)
        {
            mediationList.Add(network);
            row++;
            network = StringToNetworks(PlayerPrefs.GetString(mediationKey + row, networks.none.ToString()));
        }
        return mediationList;
    }
    /// <summary>
    /// The Android and iOS parts are separate if chains, so each value is tested against both
    /// platforms' addresses. Within a chain the exact addresses come first, because (22,4) and
    /// (23,4) also pass the Android mediation test and would otherwise be read as networks.
    /// </summary>
    void GetData(Position pos, string value)
    {
        if (pos.IsEqual(time_pos))
        {
            time = float.Parse(value);
            PlayerPrefs.SetFloat(time_key, time);
            #region ANDROID
        }
        else if (pos.IsEqual(androidBanner_pos))
        {
            androidBanner = StringToNetworks(value);
            PlayerPrefs.SetString(androidBanner_key, value);
        }
        else if (pos.IsEqual(androidAdsKrakenTexture_pos))
        {
            androidAdsKrakenTexture = value;
            PlayerPrefs.SetString(androidAdsKrakenTexture_key, value);
        }
        else if (pos.IsEqual(androidAdsKrakenUrl_pos))
        {
            androidAdsKrakenUrl = value;
            PlayerPrefs.SetString(androidAdsKrakenUrl_key, value);
        }
        else if (pos.row >= androidMediationFirst_pos.row && pos.column == androidMediationFirst_pos.column)
        {
            networks network = StringToNetworks(value);
            if (network != networks.none && network != networks.VIH)
            {
                // A null or empty list is replaced; a list that already has entries is appended
                // to.
                if (androidMediation == null || androidMediation.Count <= 0)
                    androidMediation = new List<networks>();
                androidMediation.Add(network);
                // The index counts from the first mediation row: row 11 is stored under
                // androidMediation0 and row 12 under androidMediation1.
                int row = pos.row - androidMediationFirst_pos.row;
                PlayerPrefs.SetString(androidMediation_key + row, value);
                // Fetches the row below. The chain continues until a none or VIH cell arrives, and
                // that cell marks Android as read.
                GetCell(new Position(pos.row + 1, pos.column));
            }
            else
            {
                // The end is stored too, so a shorter list leaves no older entries behind it.
                PlayerPrefs.SetString(androidMediation_key + (pos.row - androidMediationFirst_pos.row), value);
                androidRead = true;
            }
        }
        #endregion
        #region IOS
        // This is not an else branch, so values handled above also pass these iOS checks. They
        // cannot match, because the time cell and every Android cell lie outside column 7.
        if (pos.IsEqual(iosBanner_pos))
        {
            iosBanner = StringToNetworks(value);
            PlayerPrefs.SetString(iosBanner_key, value);
        }
        else if (pos.IsEqual(iosAdsKrakenTexture_pos))
        {
            iosAdsKrakenTexture = value;
            PlayerPrefs.SetString(iosAdsKrakenTexture_key, value);
        }
        else if (pos.IsEqual(iosAdsKrakenUrl_pos))
        {
            iosAdsKrakenUrl = value;
            PlayerPrefs.SetString(iosAdsKrakenUrl_key, value);
        }
        else if (pos.row >= iosMediationFirst_pos.row && pos.column == iosMediationFirst_pos.column)
        {
            networks network = StringToNetworks(value);
            if (network != networks.none && network != networks.VIH)
            {
                if (iosMediation == null || iosMediation.Count <= 0)
                    iosMediation = new List<networks>();
                iosMediation.Add(StringToNetworks(value));
                int row = pos.row - iosMediationFirst_pos.row;
                PlayerPrefs.SetString(iosMediation_key + row, value);
                // As on Android, each stored entry requests the next row of column 7 until an end
                // cell sets iosRead.
                GetCell(new Position(pos.row + 1, pos.column));
            }
            else
            {
                // The end is stored too, so a shorter list leaves no older entries behind it.
                PlayerPrefs.SetString(iosMediation_key + (pos.row - iosMediationFirst_pos.row), value);
                iosRead = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// The last AdmanReader to run Awake becomes instance; AdsKrakenManager reads its AdsKraken
    /// fields through it.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }
    void Init()
    {
        Adman.SendMsg("Loading...");
        // When the network is unreachable, Init shows a message and InitLoop calls Init again
        // after three seconds, repeating until the network becomes reachable.
        if (CheckInternetConnection())
        {
            Adman.SendMsg("Downloading data...");
            // Only the reachable branch adds GoSheets, and that branch runs once per Start, so one
            // component serves every cell request.
            goSheets = gameObject.AddComponent<GoSheets>();
            GetCell(version_pos);
        }
        else
        {
            Adman.SendMsg("You cannot play without an internet connection.");
            StartCoroutine(InitLoop());
        }
    }
    bool CheckInternetConnection()
    {
        bool connection = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
            connection = false;
        return connection;
    }
    IEnumerator InitLoop()
    {
        yield return new WaitForSeconds(3f);
        Init();
    }
}
