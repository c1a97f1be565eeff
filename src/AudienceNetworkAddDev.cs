using UnityEngine;
using AudienceNetwork;

/// <summary>
/// Registers fixed device hashes as Audience Network test devices when the object wakes.
/// </summary>
public class AudienceNetworkAddDev : MonoBehaviour
{
    private void Awake()
    {
        // Registers test devices for Facebook Audience Network ads; must run on the main thread.
        AdSettings.AddTestDevice("TEST_DEVICE_HASH_1");
        AdSettings.AddTestDevice("TEST_DEVICE_HASH_2");
    }
}
