/*
 * Parses the command-line entries after the first three into a name-to-text table, then passes it
 * with a path and two integers to a Sidebar7120 between its version check and disposal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace Sidebar7
{
  // The gadget script's part: its localizer function and its calls.
  [DefaultMember("Localized")]
  public class Localizer
  {
    private Dictionary<string, string> Texts = new Dictionary<string, string>();


    public Localizer(IEnumerable<string> NameTexts)
    {
      foreach (string NameText in NameTexts)
      {
        int Split = NameText.IndexOf('=');
        // Splits at the first '=', so "A=b=c" maps A to "b=c", and a repeated name keeps its last
        // text.
        Texts[NameText.Substring(0, Split)] = NameText.Substring(Split + 1);
      }
    }


    public string Localized(string Name)
    {
      return Texts[Name];
    }


    public static void Main(string[] Args)
    {
      Sidebar7120 Sidebar = new Sidebar7120();

      Sidebar.CheckVersion(120);
      Sidebar.Init(new Localizer(Args.Skip(3)), Args[0], int.Parse(Args[1]), int.Parse(Args[2]));
      Sidebar.Dispose();
    }
  }
}
