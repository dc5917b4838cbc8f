// Stand-in for the AdMob plug-in, the ad service, which cannot be had here: it shows no ad, and
// counts the interstitials asked for.
namespace AdmobAdLib
{
	public class AdmobAd
	{
		static AdmobAd instance;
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
		}

		public void LoadInterstitialAd()
		{
			interstitialsRequested++;
		}
	}
}
