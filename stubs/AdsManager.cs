// Stand-in for the ad service, which is not rebuilt here: each call prints what it would show or hide.
using System;

public class AdsManager
{
    static readonly AdsManager shared = new AdsManager();

    public static AdsManager SharedObject() { return shared; }

    public void HideBanner() { Console.WriteLine("ads: hide banner"); }
    public void ShowHeyzapInterstitial() { Console.WriteLine("ads: show Heyzap interstitial"); }
    public void ShowStartAppInterstitial() { Console.WriteLine("ads: show StartApp interstitial"); }
}
