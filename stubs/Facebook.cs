// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and analytics service: Init marks it
// initialised and calls back at once; ActivateApp does nothing else. No service is reached.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }
        public static void ActivateApp() { }
    }
}
