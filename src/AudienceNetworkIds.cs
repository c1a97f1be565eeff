/*
 * Maps an ad type and an optimization goal to an Audience Network placement ID held in static
 * readonly fields. GetId picks the optimization branch first, then the type within it, and returns
 * the matching field.
 */
using UnityEngine;
using AudienceNetwork;

public static class AudienceNetworkIds
{
    #region Ad IDs
    /// <summary>
    /// The fill-rate IDs, one per ad type; the eCPM set below mirrors them so every adType and
    /// adOptimization pair has its own field.
    /// </summary>
    public static readonly string banner_fillRate = "YOUR_BANNER_FILLRATE_PLACEMENT_ID";
    public static readonly string insterstitial_fillRate = "YOUR_INTERSTITIAL_FILLRATE_PLACEMENT_ID";
    
    public static readonly string native_fillRate = "YOUR_NATIVE_FILLRATE_PLACEMENT_ID";
    public static readonly string banner_eCPM = "YOUR_BANNER_ECPM_PLACEMENT_ID";
    public static readonly string insterstitial_eCPM = "YOUR_INTERSTITIAL_ECPM_PLACEMENT_ID";

    public static readonly string native_eCPM = "YOUR_NATIVE_ECPM_PLACEMENT_ID";

    /// <summary>
    /// The member names are used as written elsewhere; GetId has a case for each one under both
    /// optimizations.
    /// </summary>
    public enum adType
    {
        banner, insterstitial, native
    }
    /// <summary>
    /// Selects which of the two ID sets GetId returns from.
    /// </summary>
    public enum adOptimization
    {
        fillRate, eCPM
    }
    /// <summary>
    /// Example: GetId(adType.native, adOptimization.eCPM) takes the eCPM branch, then the native
    /// case, and returns native_eCPM. A value outside either enum, such as a cast integer, matches
    /// no case, and string.Empty is returned.
    /// </summary>
    public static string GetId(adType type, adOptimization optimization)
    {
        string id = string.Empty;
        switch (optimization)
        {
            case adOptimization.fillRate:
                {
                    switch (type)
                    {
                        case adType.banner:
                            {
                                id = banner_fillRate;
                                break;
                            }
                        case adType.insterstitial:
                            {
                                id = insterstitial_fillRate;
                                break;
                            }
                        case adType.native:
                            {
                                id = native_fillRate;
                                break;
                            }
                    }
                    break;
                }
            case adOptimization.eCPM:
                {
                    switch (type)
                    {
                        case adType.banner:
                            {
                                id = banner_eCPM;
                                break;
                            }
                        case adType.insterstitial:
                            {
                                id = insterstitial_eCPM;
                                break;
                            }
                        case adType.native:
                            {
                                id = native_eCPM;
                                break;
                            }
                    }
                    break;
                }
        }
        return id;
    }
    #endregion
}
