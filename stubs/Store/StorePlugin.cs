// Stand-in glue for the store plug-in (no app store here): maps DllImport("__Internal") of an
// assembly to libstore.so (stubs/Store/store.c) next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

public static class StorePlugin
{
    private static readonly HashSet<Assembly> mapped = new HashSet<Assembly>();

    public static void MapInternal(Assembly gameAssembly)
    {
        lock (mapped)
        {
            if (!mapped.Add(gameAssembly))
            {
                return;
            }
            NativeLibrary.SetDllImportResolver(gameAssembly, (name, assembly, path) => name == "__Internal"
                ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libstore.so")) : IntPtr.Zero);
        }
    }
}
