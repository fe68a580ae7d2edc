// Stand-in for the ad service. It shows no ads and reports no internet connection.
public static class ChartBoostSystem
{
    public static bool isInternet => false;
    public static void ShowAds() { }
}
