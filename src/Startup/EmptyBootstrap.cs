using System.Runtime.CompilerServices;

namespace Startup
{
    internal class EmptyBootstrap
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
    }
}
