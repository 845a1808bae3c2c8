/*
 * Supplies an Initialize call that returns at once without doing any work.
 */
namespace Startup
{
    internal class EmptyBootstrap
    {
        internal static void Initialize()
        {
        }
    }
}
