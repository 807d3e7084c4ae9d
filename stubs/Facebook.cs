// Stand-in for the Facebook SDK (Facebook.Unity.FB): initialisation and app activation, logged; no network.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => Console.WriteLine("Facebook: app activated");
    }
}
