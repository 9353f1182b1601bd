// Stand-in for the maker's Singleton assembly, which is not here: one shared instance per type.
namespace Singleton
{
    public static class NormalSingleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
