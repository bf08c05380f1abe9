using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OutlookGreetingAddinVsto
{
    internal static class ComIdentity
    {
        /// <summary>
        /// Identity of a COM object taken from its IUnknown pointer,
        /// falling back to the runtime hash code.
        /// </summary>
        internal static long Get(object comObject)
        {
            // Null maps to 0, the same value the watchers use for "no mail attached".
            if (comObject == null)
            {
                return 0;
            }

            IntPtr ptr = IntPtr.Zero;
            try
            {
                // Every wrapper of one COM object yields the same IUnknown pointer, so separate
                // interop references to one mail compare equal. The added reference is released in
                // finally.
                ptr = Marshal.GetIUnknownForObject(comObject);
                return ptr.ToInt64();
            }
            catch
            {
                return RuntimeHelpers.GetHashCode(comObject);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    try { Marshal.Release(ptr); } catch { }
                }
            }
        }
    }
}
