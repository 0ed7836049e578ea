/*
 * Serializable settings for one ad slot: the game state it shows at, its network, type and
 * priority, plus runtime ready and load-failure flags.
 */
using UnityEngine;
using System;

[Serializable]
public class AdNetworkInfo {

	public eGameStates showThisAdAt;
	
	public eAdsNetworkType adNetworkType;

	public eAdsType adType;

	//Priority
	public int adPriority;

	private bool adReady;
	public bool AdReady {
		get { return this.adReady; }
		set { this.adReady = value; }
	}

	private bool adFailedToLoad;
	public bool AdFailedToLoad {
		get { return this.adFailedToLoad; }
		set { this.adFailedToLoad = value; }
	}
	
}
