// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready, and asking to show one
// reports ShowResult.Failed to the caller's callback at once. Nothing is shown or downloaded.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}
