// Analytics service stand-in for GameAnalytics (GameAnalyticsSDK): it records that it was started
// and sends nothing.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static int initializeCount;

        public static void Initialize()
        {
            initializeCount++;
        }
    }
}
