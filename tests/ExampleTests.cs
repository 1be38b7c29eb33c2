/*
 * Runs the example as a mono child process with path C:/Gadgets/Sidebar7, 150 and 20 placed before
 * the given name=text entries, then checks its captured standard output, including the
 * 1023-character cut and the message shown when Close has no text.
 */
using System.Diagnostics;
using System.Reflection;
using Xunit;


namespace Sidebar7
{
  // Starts the example under mono, as the README does.
  public class ExampleTests
  {
    private static string Run(string Arguments)
    {
      ProcessStartInfo Start = new ProcessStartInfo("mono", "Sidebar7.Example.exe C:/Gadgets/Sidebar7 150 20 " + Arguments);
      Start.UseShellExecute = false;
      Start.RedirectStandardOutput = true;

      using (Process Example = Process.Start(Start))
      {
        // Reading to the end waits until the process closes its output, so every printed line is
        // returned.
        return Example.StandardOutput.ReadToEnd();
      }
    }


    [Fact]
    public void ShowsSidebarTextsAndRelease()
    {
      Assert.Equal("Sidebar: width 150, top space 20, gadget path C:/Gadgets/Sidebar7\nGadgets = Minianwendungen\nClose = Schliessen\nSidebar released\n",
        Run("Gadgets=Minianwendungen Close=Schliessen"));
    }


    [Fact]
    public void TextIsCutTo1023AndFailureShowsMessage()
    {
      string Output = Run("Gadgets=" + new string('x', 1500));

      Assert.Contains("\nGadgets = " + new string('x', 1023) + "\n", Output);
      Assert.Contains("\nClose = Close: " + new TargetInvocationException(null).Message + "\n", Output);
    }
  }
}
