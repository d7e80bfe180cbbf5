/*
 * Takes the language from the first argument, defaulting to "EN", and passes it to Launcher.Run.
 */
using System;
using System.Windows.Forms;

namespace Daltalor
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      string language = (args.Length > 0 ? args[0] : "EN");

      Launcher launcher = new Launcher();
      launcher.Run(language);
    }

    /// <summary>
    /// Static initializers run in textual order, so each path builds on the one above it.
    /// </summary>
    internal static string pathStartUp = Application.StartupPath + @"\";
    internal static string pathRoot = pathStartUp;
    internal static string pathLogs = pathRoot + @"Logs\";    
  }
}
