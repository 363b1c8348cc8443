using System;

namespace Singleton
{
    /// <summary>
    /// One lazily created instance of T per process, safe to reach from any thread.
    /// </summary>
    public static class NormalSingleton<T> where T : new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T(), true);

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
