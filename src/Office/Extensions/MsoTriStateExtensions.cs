/*
 * Converts between MsoTriState and bool in both directions; only msoTrue reads as true, so every
 * other state, mixed included, becomes false.
 */
using Microsoft.Office.Core;

namespace caltevia.Common.Office.Extensions
{
    public static class MsoTriStateExtensions
    {
        public static bool GetBoolValue(this MsoTriState msoTriState)
        {
            return msoTriState == MsoTriState.msoTrue;
        }

        public static MsoTriState GetMsoTriState(this bool value)
        {
            return value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }
    }
}
