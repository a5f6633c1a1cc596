// Stand-in for the ad service (UnityEngine.Advertisements): it shows no ad. Each show prints one
// line and reports to the callback that the show has ended.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad: " + placementId + " (no ad is shown here)");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
