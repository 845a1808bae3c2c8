/*
 * Holds an Office application COM object of type T and controls its lifetime. The constructor
 * builds a ProgID from T's module name plus ".Application" and first tries to attach to a running
 * instance. It keeps that instance only if reading its Visible property returns a value. Otherwise
 * it creates a new instance and marks it for Quit on dispose. Dispose quits only instances it
 * created, and only while TryQuitOnDispose is set, then releases the COM object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace caltevia.Common.Utility.Helper
{
    public class OfficeAppInstanceWrapper<T> : IDisposable where T : class 
    {
        private T instance;

        private readonly bool isLocalInstance;

        private bool tryQuitOnDispose;

        private bool disposed;

        public OfficeAppInstanceWrapper()
        {
            T activeInstance = null;
            // Example: a module scope name "Word.dll" gives the ProgID "Word.Application".
            string progId = Path.GetFileNameWithoutExtension(typeof(T).Module.ScopeName) + ".Application";
            try
            {
                activeInstance = Marshal.GetActiveObject(progId) as T;
            }
            catch (COMException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            bool isResponding = false;
            try
            {
                if (activeInstance != null)
                {
                    // An exception from the late-bound read, for example from an application that
                    // does not answer, leaves isResponding false, so a new instance is created.
                    isResponding = typeof(T).InvokeMember("Visible", BindingFlags.GetProperty, null, activeInstance, null) != null;
                }
            }
            catch (Exception)
            {
            }
            if (isResponding)
            {
                Instance = activeInstance;
                return;
            }
            // An unregistered ProgID makes GetTypeFromProgID return null, and CreateInstance then
            // throws ArgumentNullException out of the constructor.
            Instance = Activator.CreateInstance(Type.GetTypeFromProgID(progId)) as T;
            isLocalInstance = true;
            // Only created instances get quit-on-dispose; callers can clear the flag to leave the
            // application running.
            TryQuitOnDispose = true;
        }

        public T Instance
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException("OfficeApplication.Instance");
                }
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        public bool TryQuitOnDispose
        {
            get
            {
                return tryQuitOnDispose;
            }
            set
            {
                tryQuitOnDispose = value;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (isLocalInstance && TryQuitOnDispose)
                    {
                        try
                        {
                            Instance.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, Instance, null);
                        }
                        catch
                        {
                        }
                    }
                    // Attached instances are released as well, without being quit.
                    Marshal.FinalReleaseComObject(Instance);
                    Instance = null;
                    GC.Collect();
                }
                // The flag is set last because the Instance getter used above throws once disposed
                // is true.
                disposed = true;
            }
        }
    }
}
