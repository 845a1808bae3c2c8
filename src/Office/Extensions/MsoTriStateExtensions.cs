using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace caltevia.Common.Office.Extensions
{
    public static class MsoTriStateExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBoolValue(this MsoTriState msoTriState)
        {
            return msoTriState == MsoTriState.msoTrue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MsoTriState GetMsoTriState(this bool bl)
        {
            return bl ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }
    }
}
