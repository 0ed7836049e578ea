// Stand-in for the Chartboost ad network's SDK: no ads are fetched here; each call prints what it was asked to show.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string location;
        private CBLocation(string location) { this.location = location; }
        public override string ToString() { return location; }
    }

    public static class Chartboost
    {
        public static void showMoreApps(CBLocation location) { Console.WriteLine("Chartboost: more apps at " + location); }
        public static void showInterstitial(CBLocation location) { Console.WriteLine("Chartboost: interstitial at " + location); }
    }
}
