/*
 * Converts integer metadata tokens into runtime type and field handles, with both methods reading
 * one shared module handle.
 */
using System;

namespace RuntimeHandles
{
    internal class RuntimeHandleResolver
    {
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return ModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return ModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        /// <summary>
        /// Metadata tokens only have meaning within their own module, so callers must pass tokens
        /// from this assembly's first module.
        /// </summary>
        internal static ModuleHandle ModuleHandle = typeof(RuntimeHandleResolver).Assembly.GetModules()[0].ModuleHandle;
    }
}
