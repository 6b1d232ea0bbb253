/*
 * Reads zombie.conf line by line into Runtime settings. Each line that is not blank and does not
 * start with '#' is split at '='. The key is trimmed and compared case-insensitively, and unknown
 * keys are ignored. A line that fails to parse logs a warning and the remaining lines still load.
 * A missing or unreadable file is swallowed by the outer catch, leaving every Runtime value as it
 * was.
 */
using System;
using System.IO;

namespace Zombie
{
    class SettingsLoader
    {

        public static void loadSettings()
        {
            try // If the file for some reason isn't readable, next best alternatives will be chosen
            {
                using (StreamReader confFileReader = new StreamReader("zombie.conf"))
                {
                    String line = confFileReader.ReadLine();
                    while (line != null)
                    {
                        if (line.Length == 0 || line[0] == '#') // comment line
                        { }
                        else
                        {
                            try
                            {
                                // Only the text between the first and second '=' is used, so
                                // 'name=a=b' gives 'a'. A matching key with no '=' throws and is
                                // reported by the catch below. When a key repeats, the last line
                                // wins.
                                if (line.Split('=')[0].ToLower().Trim() == "screenwidth")
                                    Runtime.screenWidth = int.Parse(line.Split('=')[1]);
                                if (line.Split('=')[0].ToLower().Trim() == "screenheight")
                                    Runtime.screenHeight = int.Parse(line.Split('=')[1]);
                                if (line.Split('=')[0].ToLower().Trim() == "name")
                                    Runtime.playerName = line.Split('=')[1].Trim();
                                if (line.Split('=')[0].ToLower().Trim() == "fullscreen")
                                {
                                    // Flags treat 0 as false and any other integer as true, so
                                    // 'fullscreen=2' turns it on; int.Parse accepts spaces around
                                    // the number.
                                    if (int.Parse(line.Split('=')[1]) == 0)
                                        Runtime.fullScreen = false;
                                    else
                                        Runtime.fullScreen = true;
                                }
                                if (line.Split('=')[0].ToLower().Trim() == "usefx")
                                {
                                    if (int.Parse(line.Split('=')[1]) == 0)
                                        Runtime.useFX = false;
                                    else
                                        Runtime.useFX = true;
                                }
                                if (line.Split('=')[0].ToLower().Trim() == "usevsync")
                                {
                                    if (int.Parse(line.Split('=')[1]) == 0)
                                        Runtime.useVSync = false;
                                    else
                                        Runtime.useVSync = true;
                                }
                                if (line.Split('=')[0].ToLower().Trim() == "limitfps")
                                    Runtime.limitFPS = int.Parse(line.Split('=')[1]);
                                if (line.Split('=')[0].ToLower().Trim() == "mousesens")
                                {
                                    Runtime.mouseSensitivity = Routines.parseFloat(line.Split('=')[1]);
                                }
                            }
                            catch (Exception)
                            {
                                // A bad line costs only this warning; reading continues with the
                                // next line.
                                Routines.Warning("zombie.conf: could not read the line '" + line + "'");
                            }
                        }
                        line = confFileReader.ReadLine();
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
