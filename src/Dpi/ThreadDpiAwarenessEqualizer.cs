/*
 * Sets the calling thread's DPI awareness context to the one of a given window and returns an
 * IDisposable that sets back the previous context. SetThreadDpiAwarenessContext returns the
 * context that was in effect before the call, and the restorer keeps it. If that value is zero
 * there is nothing to restore, so Dispose does nothing. The setting belongs to one thread, so the
 * returned object should be disposed on the thread that called this method.
 */
using System;
using System.Runtime.InteropServices;

namespace caltevia.Common.Dpi
{
    public class ThreadDpiAwarenessEqualizer
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDpiAwarenessContext(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetThreadDpiAwarenessContext(IntPtr dpiContext);

        public IDisposable TemporaryEqualizeWithWindowContext(IntPtr windowHandle)
        {
            // DllNotFoundException and EntryPointNotFoundException both derive from
            // TypeLoadException, so this one catch covers both a missing library and a missing
            // function.
            try
            {
                return new ThreadDpiAwarenessContextRestorer(SetThreadDpiAwarenessContext(GetWindowDpiAwarenessContext(windowHandle)));
            }
            catch (TypeLoadException)
            {
                // No per-thread DPI awareness here (before Windows 10 version 1607, or no user32): nothing to change.
                return new ThreadDpiAwarenessContextRestorer(IntPtr.Zero);
            }
        }

        private class ThreadDpiAwarenessContextRestorer : IDisposable
        {
            private readonly IntPtr previousContext;

            public ThreadDpiAwarenessContextRestorer(IntPtr previousContext)
            {
                this.previousContext = previousContext;
            }

            public void Dispose()
            {
                if (previousContext != IntPtr.Zero)
                {
                    SetThreadDpiAwarenessContext(previousContext);
                }
            }
        }
    }
}
