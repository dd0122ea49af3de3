// Stand-in for the ad service (not rebuilt): the ad controller and its advert queue, lazy singletons
// that only start up and log it; no ad is ever served.
using UnityEngine;

public class Advertisements_Controller
{
	private static Advertisements_Controller ins;
	public bool initialized;

	public static Advertisements_Controller Instance
	{
		get
		{
			if (ins == null)
				ins = new Advertisements_Controller();
			return ins;
		}
	}

	public void Initialize()
	{
		initialized = true;
		Debug.Log("Ads: initialized (stand-in, no ads are served)");
	}
}

public class AdvertisementQueue
{
	private static AdvertisementQueue ins;
	public Advertisements_Controller advertisements;

	public static AdvertisementQueue Instance
	{
		get
		{
			if (ins == null)
				ins = new AdvertisementQueue();
			return ins;
		}
	}

	// The queue hands its adverts to the controller, so it takes it once that has started.
	public void Initialize()
	{
		advertisements = Advertisements_Controller.Instance;
		Debug.Log("Ads: advert queue ready, controller initialized: " + advertisements.initialized);
	}
}
