// Stand-in for the AdMob plug-in, the ad service, which cannot be had here: it shows no ad, and
// keeps the unit id and how many interstitials were asked for.
namespace AdmobAdLib
{
	public class AdmobAd
	{
		static AdmobAd instance;
		public string unitId;
		public int interstitialsRequested;

		public static AdmobAd Instance()
		{
			if(instance == null)
			{
				instance = new AdmobAd();
			}
			return instance;
		}

		public void Init(string unitId)
		{
			this.unitId = unitId;
		}

		public void LoadInterstitialAd()
		{
			interstitialsRequested++;
		}
	}
}
