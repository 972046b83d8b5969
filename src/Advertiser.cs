/*
 * Bundles an ad network script with its mediation settings and its per-platform settings, so all
 * three can be passed around as one object.
 */
using System.Collections.Generic;
using GleyMobileAds;
using UnityEngine;

public class Advertiser
{
    public ICustomAds advertiserScript;
    public SupportedAdvertisers advertiser;
    public MediationSettings mediationSettings;
    public List<PlatformSettings> platformSettings;

    public Advertiser(ICustomAds advertiserScript, MediationSettings mediationSettings, List<PlatformSettings> platformSettings)
    {
        this.advertiserScript = advertiserScript;
        this.mediationSettings = mediationSettings;
        this.platformSettings = platformSettings;
        // The advertiser type is read from the mediation settings, so the constructor throws if
        // mediationSettings is null.
        this.advertiser = mediationSettings.advertiser;
    }
}
