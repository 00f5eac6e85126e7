// A plain stand-in for the maker's Steam account changer (SteamChanger.exe, which signs a Steam
// account in through the counter server); it is not rebuilt. It signs nobody in: it starts the
// game through Steam itself. The launcher passes
//   -steam {steamPath} -appid {id} -server {host} -appDir "{dir}\steamapps"
// where steamPath is Steam's install folder, unquoted (so it may arrive split at its spaces) or
// empty. Only -steam and -appid are used.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace SteamChanger
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // A word starting with '-' names a value; the words after it, joined by spaces, are
            // the value.
            var values = new Dictionary<string, string>();
            string name = null;
            foreach (var arg in args)
            {
                if (arg.StartsWith("-"))
                {
                    name = arg.ToLowerInvariant();
                    values[name] = "";
                }
                else if (name != null)
                {
                    values[name] = (values[name] + " " + arg).Trim();
                }
            }

            string appId, steamPath;
            values.TryGetValue("-appid", out appId);
            values.TryGetValue("-steam", out steamPath);
            if (string.IsNullOrEmpty(appId))
                return;

            var steamExe = string.IsNullOrEmpty(steamPath) ? null
                : steamPath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? steamPath
                : Path.Combine(steamPath, "Steam.exe");
            if (steamExe != null && File.Exists(steamExe))
                Process.Start(steamExe, "-applaunch " + appId);
            else
                Process.Start("steam://rungameid/" + appId);
        }
    }
}
