namespace Singleton
{
    /// <summary>
    /// Base of the background services; each is reached as NormalSingleton&lt;T&gt;.Instance.
    /// </summary>
    public class AbstractService<T>
    {
    }
}
