using System;
using System.Runtime.CompilerServices;

namespace RuntimeHandles
{
    internal class RuntimeHandleResolver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return ModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return ModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        internal static ModuleHandle ModuleHandle = typeof(RuntimeHandleResolver).Assembly.GetModules()[0].ModuleHandle;
    }
}
