using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

/// <summary>
/// Plays the part of the COM registry where there is none (Mono): the ActiveX wrappers take the managed
/// class whose [Guid] is their CLSID, from a loaded assembly or a *.dll beside the program, and advise
/// their event sink through its IConnectionPointContainer. Compiled into each AxInterop assembly.
/// </summary>
internal static class ComStandIn
{
    internal static readonly bool ComAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;

    internal static object Create(Type wrapper)
    {
        Guid clsid = new Guid(((AxHost.ClsidAttribute)Attribute.GetCustomAttribute(wrapper, typeof(AxHost.ClsidAttribute))).Value);
        List<string> seen = new List<string>();
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (a.IsDynamic || a.GlobalAssemblyCache) continue;
            seen.Add(Path.GetFileName(a.Location).ToLowerInvariant());
            Type t = Find(a, clsid);
            if (t != null) return Activator.CreateInstance(t);
        }
        foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
        {
            if (seen.Contains(Path.GetFileName(file).ToLowerInvariant())) continue;
            Type t = null;
            try { t = Find(Assembly.LoadFrom(file), clsid); }
            catch (Exception) { }
            if (t != null) return Activator.CreateInstance(t);
        }
        return null;
    }

    private static Type Find(Assembly a, Guid clsid)
    {
        Type[] types;
        try { types = a.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types; }
        foreach (Type t in types)
        {
            try
            {
                if (t != null && t.IsClass && !t.IsAbstract && !t.IsImport && t.IsDefined(typeof(GuidAttribute), false) && t.GUID == clsid) return t;
            }
            catch (Exception) { }
        }
        return null;
    }

    /// <summary>
    /// Connects the sink to the source's connection point for the events interface; returns the disconnect.
    /// </summary>
    internal static Action Advise(object source, object sink, Type events)
    {
        IConnectionPoint point;
        int cookie;
        Guid iid = events.GUID;
        ((IConnectionPointContainer)source).FindConnectionPoint(ref iid, out point);
        point.Advise(sink, out cookie);
        return delegate { point.Unadvise(cookie); };
    }
}
