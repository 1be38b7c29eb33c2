/*
 * Bridges script code to a native library that comes in 32-bit and 64-bit builds, and is exposed
 * to COM under a fixed ProgId. CheckVersion must run before Init and Dispose, because it picks the
 * bitness: it tries the 32-bit export and switches to 64-bit when that call throws. Init gives the
 * native side a callback that resolves names through a script object. Dispose releases the native
 * side of the same bitness.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Sidebar7
{
  [ProgId("Sidebar7.Sidebar7120")]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("7EA8E71A-0C31-4c71-9597-E5CAFD805E52")]
  [ComVisible(true)]
  public class Sidebar7120 : IDisposable
  {
    private const int Version = 120;
    private const string NativeDLL32 = "Sidebar7.32.120.dll";
    private const string NativeDLL64 = "Sidebar7.64.120.dll";

    private bool Is64;
    private object jsLocalized;
    /// <summary>
    /// Holds the delegate passed to native code so it stays alive for as long as the native side
    /// may call it.
    /// </summary>
    private LocalizedProc LocalizedCallback;


    [DllImport(NativeDLL32, CharSet = CharSet.Unicode)]
    private static extern bool CreateNative32(LocalizedProc Proc, string GadgetPath, int SidebarWidth, int TopSpace);
    [DllImport(NativeDLL32)]
    private static extern void ReleaseNative32();
    [DllImport(NativeDLL32)]
    private static extern void CheckVersionNative32(int Version);


    [DllImport(NativeDLL64, CharSet = CharSet.Unicode)]
    private static extern bool CreateNative64(LocalizedProc Proc, string GadgetPath, int SidebarWidth, int TopSpace);
    [DllImport(NativeDLL64)]
    private static extern void ReleaseNative64();
    [DllImport(NativeDLL64)]
    private static extern void CheckVersionNative64(int Version);


    public void Init(object jsLocalized, string GadgetPath, int SidebarWidth, int TopSpace)
    {
      this.jsLocalized = jsLocalized;
      // Stored in the field, not passed as a temporary, so the garbage collector cannot reclaim it
      // while native code still holds it.
      LocalizedCallback = Localized;

      if (Is64)
      {
        CreateNative64(LocalizedCallback, GadgetPath, SidebarWidth, TopSpace);
      }
      else
      {
        CreateNative32(LocalizedCallback, GadgetPath, SidebarWidth, TopSpace);
      }
    }


    public void Dispose()
    {
      if (Is64)
      {
        ReleaseNative64();
      }
      else
      {
        ReleaseNative32();
      }
    }


    public void CheckVersion(int Version)
    {
      if (Sidebar7120.Version != Version)
      {
        MessageBox.Show("Version " + Version + " (Javascript) ungleich " + Sidebar7120.Version + " (.NET)", "Clipboarder");
      }

      try
      {
        CheckVersionNative32(Sidebar7120.Version);
      }
      catch (Exception)
      {
        // Any exception from the 32-bit call sets this flag, and Init and Dispose then follow it.
        Is64 = true;

        CheckVersionNative64(Sidebar7120.Version);
      }
    }


    private delegate void LocalizedProc(string Name, IntPtr Local);
    internal void Localized(string Name, IntPtr Local)
    {
      string Result;

      try
      {
        // Calls the script object's default member with the name, expecting a string back.
        Result = (string)jsLocalized.GetType().InvokeMember("", System.Reflection.BindingFlags.InvokeMethod, null, jsLocalized, new object[] { Name });
      }
      catch (Exception jsExc)
      {
        Result = Name + ": " + jsExc.Message;
      }

      if (Result != null)
      {
        // Copies at most 1023 characters into the native buffer, so a 1500-character result
        // arrives as its first 1023 characters.
        Marshal.Copy(Result.ToCharArray(), 0, Local, Math.Min(Result.Length, 1023));
      }
    }
  }
}
