/*
 * Interprets a line-based script language for cutscenes and game events. A reader loads lines once
 * per file into a static cache, dropping blank lines and leading spaces, and starts a CutScene
 * when the first line is CUTSCENE. The caller invokes update each frame: time accumulates until
 * the current wait passes, then lines run through Interpret until one sets a new wait or the
 * script ends. getNumber evaluates expressions recursively. Variables live in this reader, or in
 * Runtime.userVariables when prefixed "@". toString and the two-argument constructor save and
 * restore the reader's state as a pipe-separated string.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System;
using Zombie.Instances;
using System.Windows.Forms;

namespace Zombie
{
    public class ScriptReader
    {
        /// <summary>
        /// Names starting with this live in Runtime.userVariables and are shared by every reader;
        /// all other names are local to one reader.
        /// </summary>
        private const string globalSymbol = "@";

        /// <summary>
        /// Set by terminate once the script ends or runs "exit"; nothing here clears it again.
        /// </summary>
        public bool valmis { get; set; }
        /// <summary>
        /// Keyed by file name and shared by all readers; it has no initializer here, so it must be
        /// assigned before the first reader is built.
        /// </summary>
        public static Dictionary<string, string[]> scriptCache;
        private string[] skripti;
        /// <summary>
        /// Index of the next line to run; goto, if, while and "end while" overwrite it.
        /// </summary>
        private int rivi;
        /// <summary>
        /// The cutscene this reader drives, or null; without it, text and think print instead, and
        /// image does nothing.
        /// </summary>
        private CutScene imReadingFor;

        private Dictionary<string, double> userVariables;

        /// <summary>
        /// Length of the current wait, in the units of Runtime.elapsedTime; odotettu counts time
        /// since that wait began.
        /// </summary>
        private double odotusaika;
        private double odotettu;


        public ScriptReader(string tietosto)
        {
            if (scriptCache.ContainsKey(tietosto))
            {
                skripti = scriptCache[tietosto];
            }
            else
            {
                string path = Path.Combine(StorageContainer.TitleLocation, tietosto);
                List<string> rivit = new List<string>();

                try
                {
                    rivit = Routines.readFile(path);
                }
                catch
                {
                    // Reported as fatal; the empty script makes the first update terminate at
                    // once.
                    Routines.Error("Error reading script file: " + tietosto,true);
                    skripti = new string[0];

                    return;
                }

                for (int i = 0; i < rivit.Count; i++)
                {
                    while (rivit[i].StartsWith(" ")) //removes leading spaces
                    {
                        rivit[i] = rivit[i].Remove(0, 1);
                    }

                    if (rivit[i].Length == 0) //remove empty lines
                    {
                        // Remove deletes the first empty string, which is this one because earlier
                        // empty lines are already gone; i-- re-checks the line that moved into
                        // slot i.
                        rivit.Remove(rivit[i]);
                        i--;
                    }
                }

                skripti = rivit.ToArray();
                scriptCache.Add(tietosto, skripti);
            }

            userVariables = new Dictionary<string, double>();

            // The marker line makes this reader create a CutScene for itself and start it; rivi++
            // keeps the marker from being interpreted.
            if (skripti[rivi].Equals("CUTSCENE"))
            {
                imReadingFor = new CutScene(this);
                Runtime.runInstance(imReadingFor);
                rivi++;
            }
        }
        //Constructor for loading saved games
        public ScriptReader(string loadString, bool fromSave)
        {
            // Parses toString output. Example: "skripti|1|2|0.5|:a=1:b=2|wait 2|exit" gives rivi
            // 1, odotusaika 2, odotettu 0.5, variables a=1 and b=2, and the lines "wait 2" and
            // "exit". Field 0 is ignored.
            string[] parameters = loadString.Split('|');
            //parameters[0] - skripti
            rivi = int.Parse(parameters[1]);
            odotusaika = double.Parse(parameters[2],CultureInfo.InvariantCulture.NumberFormat);
            odotettu = double.Parse(parameters[3], CultureInfo.InvariantCulture.NumberFormat);
            userVariables = new Dictionary<string, double>();

            string[] vars = parameters[4].Split(':');
            foreach (string v in vars)
            {
                // The variable field begins with ':', so the first piece is empty and is skipped
                // here; pieces without '=' are skipped too.
                if (v.Length > 1)
                {
                    string[] nameAndValue = v.Split('=');
                    if (nameAndValue.Length > 1)
                    {
                        userVariables.Add(nameAndValue[0], double.Parse(nameAndValue[1], CultureInfo.InvariantCulture.NumberFormat));
                    }
                }
            }

            // Every field after the fifth is a script line, with '£' turned back into the '|' that
            // toString replaced.
            skripti=new string[parameters.Length-5];

            Array.Copy(parameters, 5, skripti, 0, parameters.Length - 5);
            for (int i = 0; i < skripti.Length; i++)
            {
                skripti[i] = skripti[i].Replace('£', '|');
            }

        }


        public void update()
        {
            // Example: after "wait 1.5", updates add elapsed time until odotettu passes 1.5, and
            // only then do the following lines run.
            odotettu += Runtime.elapsedTime;

            if (odotettu > odotusaika)
            {
                odotettu = 0;
                odotusaika = 0;

                // Lines keep running in one update until a command sets a nonzero wait ("wait",
                // "option /end") or the script ends; "wait 0" does not pause.
                while (odotusaika == 0)
                {
                    if (skripti.Length <= rivi)
                    {
                        terminate();
                        
                        return;
                    }

                    //empty lines, labels and if-ends are not code
                    while (skripti[rivi].Length == 0 || skripti[rivi].StartsWith("#")
                        || skripti[rivi].StartsWith("end if"))
                    {
                        // Checks the bound before advancing, so a label or "end if" as the last
                        // line terminates instead of running past the end.
                        if (rivi >= skripti.Length-1)
                        {
                            terminate();
                            return;
                        }
                        rivi++;
                    }

                    // Arguments are split on single spaces, so an expression must contain no
                    // spaces, e.g. "set x 2*(y+1)".
                    string[] parametrit = skripti[rivi].Split(' ');
                    // Advanced before Interpret so that jumps made by control commands replace it,
                    // and findEnd and findStart can count from just past the current line.
                    rivi++;
                    if (parametrit[0].Equals("exit"))
                    {
                        terminate();
                        return;
                    }

                    //collects parameters to list:
                    List<string> param = new List<string>();
                    // Every word after the command becomes one argument.
                    for (int i = 1; i <= parametrit.GetUpperBound(0); i++)
                    {
                        param.Add(parametrit[i]);
                    }

                    Interpret(parametrit[0], param);
                }
            }
        }

        /// <summary>
        /// Clears the wait so the next update runs the following lines, which ends the long pause
        /// set by "option /end".
        /// </summary>
        public void skip()
        {
            odotusaika = 0;
        }
        public void terminate()
        {
            valmis = true;
            if(imReadingFor!=null)
            {
                imReadingFor.Terminate();
            }
        }

        /// <summary>
        /// Exact whole-line match searched forward; goto passes "#label". A miss is reported as
        /// fatal and returns -1.
        /// </summary>
        private int findLine(string s, int startIndex)
        {
            for (int i = startIndex; i < skripti.Length; i++)
            {
                if (skripti[i].Equals(s))
                {
                    return i;
                }
            }

            Routines.Error("faulty shit skript, line not found: '" + s + "'",true);
            return -1;
        }

        /// <summary>
        /// Scans forward for the matching "end" line, counting nested openings. The caller passes
        /// rivi, already past the opening line, so the opening is not counted. Example: lines "if a
        /// = 1", "if b = 2", "end if", "end if" with start 1: index 1 raises the count to 1, index
        /// 2 lowers it to 0, and index 3 is returned.
        /// </summary>
        private int findEnd(int startIndex, string str)
        {
            int searchIndex = startIndex;
            int nestedStatements = 0;

            while (searchIndex < skripti.Length)
            {
                if (skripti[searchIndex].StartsWith(str))
                {
                    nestedStatements++;
                }
                else if (skripti[searchIndex].StartsWith("end " + str))
                {
                    if (nestedStatements > 0)
                    {
                        nestedStatements--;
                    }
                    else
                    {
                        return searchIndex;
                    }
                }

                searchIndex++;
            }

            Routines.Error("Unclosed " + str
                + "-statement in script. fix with 'end " + str + "'.", true);

            return -1;
        }
        /// <summary>
        /// Scans backward for the opening "while " line, counting closing lines on the way.
        /// Example: "while x &lt; 3" (0), "add x 1" (1), "end while" (2); after the end line rivi
        /// is 3, the caller passes 1, and index 0 is returned, so the while re-tests its condition.
        /// </summary>
        private int findStart(int startIndex,string str)
        {
            int searchIndex = startIndex;
            int nestedStatements=0;

            while (searchIndex>=0)
            {
                if (skripti[searchIndex].Equals("end "+str))
                {
                    nestedStatements++;
                }
                else if(skripti[searchIndex].StartsWith(str+" "))
                {
                    if (nestedStatements > 0)
                    {
                        nestedStatements--;
                    }
                    else
                    {
                        return searchIndex;
                    }
                }

                searchIndex--;
            }

            Routines.Error("End " + str + "found, but not start of " + str, true);
            return -1;
        }
        private double getNumber(string s)
        {
            // A '-' at the start or after an operator is unary and becomes '!', so the later split
            // on '-' treats it as part of a number. Example: "3*-2" becomes "3*!2".
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '-')
                {
                    if (i == 0 || isMathSymbol(s[i-1]))
                    {
                        s=s.Remove(i, 1);
                        s=s.Insert(i, "!");
                    }
                }
            }

            // Takes the first ')' and the nearest '(' before it, so the innermost group is
            // evaluated first and written back as text. Example: "(1+2)*4" becomes
            // "3.000000000000000*4", then 12.
            while(s.Contains("(")) //GO THROUGH PARENTHESIS
            {
                int tagesaDex = s.IndexOf(')');
                int alkuDex = s.LastIndexOf('(',tagesaDex);
                string param = s.Substring(alkuDex + 1, tagesaDex - alkuDex-1);

                //finding function name
                int findex=alkuDex;
                string funktio="";
                // Characters directly before '(' back to the previous operator form a function
                // name; if there are none, the group is plain grouping.
                while (findex > 0)
                {
                    if (!isMathSymbol(s[findex-1]))
                    {
                        //has to add at beginning, so functionname is in right order
                        funktio = s[findex - 1]+funktio;
                        findex--;
                    }
                    else
                    {
                        findex = 0;
                    }
                }
                //end

                //its a function
                if(funktio.Length>0)
                {
                    // The arguments are split on ',' and handed to the function unevaluated;
                    // checkFunctionCall evaluates the ones it needs.
                    s=s.Replace(funktio+"("+param+")",numberToString(checkFunctionCall(funktio,param.Split(','))));
                }
// its just math
                else
                {
                    s = s.Replace("(" + param + ")", numberToString(getNumber(param)));
                }
            }

            // Splitting on the lowest-precedence operator first leaves the higher ones inside each
            // piece, which recursion evaluates. Example: "2+3*4" splits to "2" and "3*4", giving
            // 14. Minus and divide apply left to right: "10-2-3" gives 5.
            if (s.Contains("+"))
            {
                string[] luvut = s.Split('+');
                if (luvut.Length > 0)
                {
                    s = "";
                }
                double summa = 0;
                foreach (string luku in luvut)
                {
                    summa += getNumber(luku);
                }
                return summa;
            }
            else if (s.Contains("-") && !s.StartsWith("-"))
            {
                string[] luvut = s.Split('-');
                if (luvut.Length > 0)
                {
                    s = "";
                }
                double summa = getNumber(luvut[0]);
                bool first = true;
                foreach (string luku in luvut)
                {
                    if (!first)
                    {
                        summa -= getNumber(luku);
                    }
                    first = false;
                }

                return summa;

            }
            else if (s.Contains("*"))
            {
                string[] luvut = s.Split('*');
                if (luvut.Length > 0)
                {
                    s = "";
                }
                double summa = 1;
                foreach (string luku in luvut)
                {
                    summa *= getNumber(luku);
                }
                return summa;
            }
            else if (s.Contains("/"))
            {
                string[] luvut = s.Split('/');
                if (luvut.Length > 0)
                {
                    s = "";
                }
                double summa = getNumber(luvut[0]);
                bool first = true;
                foreach (string luku in luvut)
                {
                    if (!first)
                    {
                        summa /= getNumber(luku);
                    }
                    first = false;
                }
                return summa;
            }
            else if (s[0] == '!') //negative numbers:
            {
                return -getNumber(s.Remove(0, 1));
            }
            else if (Routines.isDouble(s))
            {
                // Invariant culture makes '.' the decimal separator regardless of system settings.
                return double.Parse(s, CultureInfo.InvariantCulture);
            }
            else if (s.StartsWith(globalSymbol))
            {
                // A global that was never set throws KeyNotFoundException from the dictionary
                // indexer.
                return Runtime.userVariables[s];
            }
            else if (userVariables.ContainsKey(s))
            {
                return userVariables[s];
            }
            else if (s.Contains("."))
            {
                //object* variable
                return getUserObjectProperty(s.Split('.')[0], s.Split('.')[1]);

            }
            else
            {
                // Shows the line just run, which is rivi - 1 because rivi has already advanced.
                Routines.Error("Aritmeettinen moka skriptissa \n" +
                    "tai scriptreader-luokan \n" +
                    "kirjoittajassa, yritettiin parsia\n" +
                    " rivia: \n" +
                    " '" + skripti[rivi - 1] + "' \n"
                    + " Ja ilmeni etta kohta \n'" + s + "' \n" +
                    "oli hankala laskea.", true);
                return -1;
            }
           
        }

        //a number written back into an expression: negatives as "!n", never with an exponent
        private string numberToString(double arvo)
        {
            if (arvo < 0)
            {
                // Example: -0.5 becomes "!0.500000000000000", which the '!' branch of getNumber
                // negates again. Fixed F15 format keeps values such as 0.00001 out of "1E-05"
                // form, whose '-' would be taken as subtraction.
                return "!" + Math.Abs(arvo).ToString("F15", CultureInfo.InvariantCulture);
            }
            return arvo.ToString("F15", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds or overwrites; names starting with "@" go to the shared Runtime.userVariables, all
        /// others to this reader.
        /// </summary>
        public void setUserVariable(string var, double val)
        {
            if (var.StartsWith(globalSymbol))
            {
                if (Runtime.userVariables.ContainsKey(var))
                {
                    Runtime.userVariables[var] = val;
                }
                else
                {
                    Runtime.userVariables.Add(var, val);
                }
            }
            else
            {

                if (userVariables.ContainsKey(var))
                {
                    userVariables[var] = val;
                }
                else
                {
                    userVariables.Add(var, val);
                }
            }
        }

        private double checkFunctionCall(string f, string[] args)
        {
            if (f.Equals("rnd"))
            {
                // The argument is truncated to int; Random.Next(n) returns an integer from 0 up to
                // n - 1.
                return Runtime.noppa.Next((int)(getNumber(args[0])));
            }
            else if (f.Equals("sin"))
            {
                // Trigonometric functions take degrees and the inverse ones return degrees; the
                // float casts limit precision.
                return Math.Sin(MathHelper.ToRadians((float)getNumber(args[0])));
            }
            else if (f.Equals("cos"))
            {
                return Math.Cos(MathHelper.ToRadians((float)getNumber(args[0])));
            }
            else if (f.Equals("tan"))
            {
                return Math.Tan(MathHelper.ToRadians((float)getNumber(args[0])));
            }
            else if (f.Equals("asin"))
            {
                return MathHelper.ToDegrees((float)Math.Asin(getNumber(args[0])));
            }
            else if (f.Equals("acos"))
            {
                return MathHelper.ToDegrees((float)Math.Acos(getNumber(args[0])));
            }
            else if (f.Equals("atan"))
            {
                return MathHelper.ToDegrees((float)Math.Atan(getNumber(args[0])));
            }
            else if (f.Equals("getMarkerX"))
            {
                // The marker name is used as written and is not evaluated.
                return Runtime.kartta.getInsertionPoint(args[0]).X;
            }
            else if (f.Equals("getMarkerY"))
            {
                return Runtime.kartta.getInsertionPoint(args[0]).Y;
            }
            else if (f.Equals("getZombieCount"))
            {
                return Runtime.zombies.Count;
            }
            else if (f.Equals("getSurvivedTime"))
            {
                // The cast applies before the multiply, so a total time of 7.9 gives 14.
                return (int)Runtime.elapsedTotalTime * 2;
            }
            else
            {
                // Reported as fatal; 0 is returned so evaluation can continue.
                Routines.Error("No such function: \n'" + f + "'", true);
                return 0;
            }
        }

        /// <summary>
        /// Property names match regardless of case. Positions are truncated to int and DIR is
        /// converted from radians to degrees. An unknown object or property is reported as fatal
        /// and returns 0.
        /// </summary>
        private int getUserObjectProperty(string obj, string prop)
        {
            if (Runtime.userObjects.ContainsKey(obj))
            {
                if (prop.Equals("X", StringComparison.InvariantCultureIgnoreCase))
                {

                    return (int)(Runtime.userObjects[obj].position.X);
                }
                else if (prop.Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                {
                    return (int)(Runtime.userObjects[obj].position.Y);
                }
                else if (prop.Equals("HP", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Runtime.userObjects[obj].hp;
                }
                else if (prop.Equals("DIR", StringComparison.InvariantCultureIgnoreCase))
                {
                    return (int)(MathHelper.ToDegrees(Runtime.userObjects[obj].rotation));
                }
            }

            Routines.Error("Script tried to access inexistant object property: '"
                + obj + "." + prop + "'", true);
            
            return 0;
        }
        /// <summary>
        /// X and Y go through setPos, keeping the other coordinate; DIR is given in degrees and
        /// stored in radians. An unrecognised property on an existing object changes nothing and
        /// reports nothing.
        /// </summary>
        private void setUserObjectProperty(string obj, string prop, string val)
        {
            if (Runtime.userObjects.ContainsKey(obj))
            {
                if (prop.Equals("X", StringComparison.InvariantCultureIgnoreCase))
                {
                    Runtime.userObjects[obj].setPos(new Vector2((float)getNumber(val), Runtime.userObjects[obj].position.Y));
                }
                else if (prop.Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                {
                    Runtime.userObjects[obj].setPos(new Vector2(Runtime.userObjects[obj].position.X, (float)getNumber(val)));
                }
                else if (prop.Equals("HP", StringComparison.InvariantCultureIgnoreCase))
                {
                    Runtime.userObjects[obj].hp = (int)getNumber(val);
                }
                else if (prop.Equals("DIR", StringComparison.InvariantCultureIgnoreCase))
                {
                    Runtime.userObjects[obj].rotation = MathHelper.ToRadians((float)getNumber(val));
                }
            }
            else
            {
                Routines.Error("Script tried to set inexistant object property: '"
                    + obj + "." + prop + "'", true);
            }
        }

        private void doUserObjectFunction(string obj, string func, string args)
        {
            List<Character> objects = new List<Character>();
            // "zombies" targets every zombie at once; this is the only way the list can be empty.
            if (obj == "zombies")
            {
                foreach (Character z in Runtime.zombies)
                {
                    objects.Add(z);
                }
            }
            else
            {
                // The Dictionary indexer throws KeyNotFoundException for a name that is not in the
                // table.
                objects.Add(Runtime.userObjects[obj]);
            }

            if (objects.Count == 0)
            {
                Routines.Warning("Invalid object name: " + obj);
                return;
            }

            foreach (Character character in objects)
            {

                // Script function names must match exactly, including this spelling; args is the
                // raw text from inside the parentheses.
                if (func.Equals("addDammage"))
                {
                    character.addDamage((int)getNumber(args));
                }
                else if (func.Equals("doHunt"))
                {
                    if (character is Enemy)
                    {
                        Enemy e = (Enemy)character;
                        // Only Enemy instances hunt; other characters ignore doHunt.
                        e.Hunt(1000);
                    }
                }
                else
                {
                    Routines.Warning("Unknown function: '" + func + "'");
                }
            }

        }

        private void spawnCommand(string type, Vector2 position, List<string> args)
        {
            // The new zombie is taken to be the last entry in Runtime.zombies, and an optional
            // first argument names it as a user object, replacing any earlier object with that
            // name.
            Runtime.addZombie(type, position);
            if (args.Count > 0)
            {
                if (!Runtime.userObjects.ContainsKey(args[0]))
                {
                    Runtime.userObjects.Add(args[0], Runtime.zombies[Runtime.zombies.Count - 1]);
                }
                else
                {
                    Runtime.userObjects[args[0]] = Runtime.zombies[Runtime.zombies.Count - 1];
                }
            }
        }
        private bool compare(double a, double b, string comparefunction)
        {
            if (comparefunction.Equals("="))
            {
                // Exact double equality, so results such as 0.1+0.2 may not equal 0.3.
                return a == b;
            }
            else if (comparefunction.Equals("<"))
            {
                return a < b;
            }
            else if (comparefunction.Equals(">"))
            {
                return a > b;
            }
            else if (comparefunction.Equals("<="))
            {
                return a <= b;
            }
            else if (comparefunction.Equals(">="))
            {
                return a >= b;
            }
            else if (comparefunction.Equals("!="))
            {
                return a != b;
            }
            else
            {
                Routines.Error("Bad comparefunction: '" + comparefunction + "'", true);
                return false;
            }
            
        }
        private bool isMathSymbol(char c)
        {
            // Parentheses, ',' and '!' count as separators too, which ends function-name scanning
            // and marks where a '-' is unary.
            if (c == '+' || c == '-' || c == '*' || c == '/' || c == '(' || c == ')' ||c==','||c=='!')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Joins the words with a space before each, so the result starts with a space; words
        /// prefixed "%" are evaluated. Example: "Hp" and "%x*2" with x = 3 give " Hp 6".
        /// </summary>
        private string getString(List<string> parametri)
        {
            string palautus = "";
            foreach (string s in parametri)
            {
                if (s.StartsWith("%"))
                {
                    palautus += " " + getNumber(s.Remove(0, 1)).ToString(CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    palautus += " " + s;
                }
            }

            return palautus;

        }

        /// <summary>
        /// Dispatches on the first word of a line. Named commands are tested first, then the "name
        /// = expr" form, and last the dotted "obj.func(args)" form, so a variable named like a
        /// command cannot be assigned with "=".
        /// </summary>
        private void Interpret(string komento, List<string> args)
        {
            if (komento.Equals("wait"))
            {
                odotusaika = getNumber(args[0]);
            }
            else if (komento.Equals("execute")) //call another script file
            {
                Runtime.runScript(args[0]);
            }
            else if (komento.Equals("map"))
            {
                if (args.Count == 2)
                {
                    // With two arguments these are a map file in the campaign folder and a marker
                    // name; otherwise the selected map starts at "aloitus".
                    Runtime.StartMap(Runtime.campaignFolder + "\\" + args[0], args[1]);
                }
                else
                {
                    Runtime.StartMap(Runtime.campaignFolder + "\\" + Runtime.selectedMap,"aloitus");
                }
            }
            else if (komento.Equals("image"))
            {
                if (imReadingFor != null)
                {
                    if (imReadingFor.kuva != null)
                    {
                        // The previous texture is disposed before its replacement is loaded, and
                        // the new image is centred on the screen.
                        imReadingFor.kuva.Dispose();
                    }
                    imReadingFor.kuva = Texture2D.FromFile(Runtime.gDevice, Runtime.campaignFolder + "\\" + args[0]);
                    imReadingFor.kuvaNelio = new Rectangle((int)(Runtime.screenCenter.X - (imReadingFor.kuva.Width / 2)), (int)(Runtime.screenCenter.Y - (imReadingFor.kuva.Height / 2)), imReadingFor.kuva.Width, imReadingFor.kuva.Height);

                }
            }
            else if (komento.Equals("text"))
            {
                if (imReadingFor != null)
                {
                    imReadingFor.teksti = getString(args);
                }
                else
                {
                    Runtime.print(getString(args));
                }
            }
            else if (komento.Equals("think"))
            {
                if (imReadingFor != null)
                {
                    imReadingFor.teksti = getString(args);
                }
                else
                {
                    Runtime.print("Thoughtbubble: " + getString(args));
                }
            }
            else if (komento.Equals("presentInventory"))
            {
                string thing = getString(args);

                string[] inventStrings = thing.Split('|');
                Inventory i = Routines.parseInventory(inventStrings);

                Runtime.runInstance(new TradeScreen(i, false));
            }
            else if (komento.Equals("createInventory"))
            {
                string x = args[0];
                string y = args[1];

                // The first two arguments are coordinates (x may be "good"); the rest describes
                // the inventory, with pieces split on '|'.
                args.RemoveRange(0, 2);
                string thing = getString(args);

                string[] inventStrings = thing.Split('|');
                Inventory i = Routines.parseInventory(inventStrings);

                Vector2 pos = parseCoords(x, y);
                ItemStash newStash = new ItemStash(i, pos);

                // The stash is kept only if it holds an inventory.
                if (newStash.inventaario != null)
                {
                    Runtime.stashit.Add(newStash);
                }
            }
            else if (komento.Equals("set"))
            {
                // Takes "set name expr" or "set obj.prop expr".
                if (args[0].Contains("."))
                {
                    //object* variable
                    setUserObjectProperty(args[0].Split('.')[0], args[0].Split('.')[1], args[1]);
                }
                else
                {
                    setUserVariable(args[0], getNumber(args[1]));
                }
            }
            else if (komento.Equals("add"))
            {
                // Reads the current value through getNumber, so the variable must already exist or
                // a fatal arithmetic error is reported.
                setUserVariable(args[0], getNumber(args[0]) + getNumber(args[1]));
            }
            else if (komento.Equals("goto"))
            {
                // Jumps to the "#label" line itself; update then skips the label because it starts
                // with '#'.
                rivi = findLine("#" + args[0],0);
            }
            else if (komento.Equals("if"))
            {
                // Arguments are left operand, operator, right operand. A false test jumps to the
                // matching "end if", which update skips; a true test falls into the body, and its
                // "end if" is skipped as a non-code line.
                if (!compare(getNumber(args[0]), getNumber(args[2]), args[1]))
                {
                    rivi = findEnd(rivi, "if");
                }
            }
            else if (komento.Equals("while"))
            {
                if(!compare(getNumber(args[0]), getNumber(args[2]), args[1]))
                {
                    // The +1 steps past "end while" so the loop body is not re-entered.
                    rivi = findEnd(rivi, "while")+1;
                }
            }
            else if (komento.Equals("end") && args[0].Equals("while"))
            {
                // Jumps back to the while line so its condition is tested again.
                rivi=findStart(rivi-2, "while");
            }
            else if (komento.Equals("option"))
            {
                if (args[0].Equals("/end"))
                {
                    // Each option line adds a choice without waiting, so consecutive options load
                    // in one update; "/end" then sets a very long wait that skip clears. This
                    // needs a cutscene reader.
                    odotusaika = 999999;
                }
                else
                {
                    imReadingFor.options.Add(getString(args));
                    odotusaika = 0;
                }
            }
            else if (komento.Equals("spawn"))
            {
                string type = args[0];
                // Arguments are type, x, y and an optional name; x of "good" picks a spawn spot
                // and ignores y.
                Vector2 position = parseCoords(args[1],args[2]);

                args.RemoveRange(0, 3);

                spawnCommand(type, position, args);
            }
            else if (komento.Equals("spawnToGoodSpot"))
            {
                string type = args[0];
                Vector2 position = Runtime.kartta.findGoodSpawnSpot();

                args.RemoveRange(0,1);
                spawnCommand(type, position, args);
            }
            else if (komento.Equals("spawnTo"))
            {
                string type = args[0];
                Vector2 position = Runtime.kartta.getInsertionPoint(args[1]);

                args.RemoveRange(0,2);

                spawnCommand(type, position, args);
            }
            else if (args.Count>0 && args[0].Equals("="))
            {
                if (komento.Contains("."))
                {
                    string obj = komento.Substring(0,komento.IndexOf('.'));
                    string variable = komento.Substring(komento.IndexOf('.') + 1);

                    setUserObjectProperty(obj, variable, args[1]);
                }
                else
                {
                    setUserVariable(komento, getNumber(args[1]));
                }
            }
            else if (komento.Equals("survival"))
            {
                Runtime.survival=true;
            }
            else if (komento.Equals("showSurvivalHelp"))
            {
                Runtime.runInstance(new HowtoPlay());
            }
            else if(komento.Contains("."))
            {
                //this is an user object
                string objName = komento.Substring(0,komento.IndexOf('.'));
                if(!Runtime.userObjects.ContainsKey(objName))
                {
                    Routines.Error("LoL, no such thing as '"+objName+"'",true);
                }
                // Example: "boss.addDammage(10)" leaves ".addDammage(10)", then function
                // "addDammage", then "(10)", and finally "10". Because arguments are split on
                // spaces, the call must contain none.
                komento=komento.Remove(0,objName.Length);
                //now we have (*parameters*)(*functionname*)
                string function = komento.Substring(1, komento.IndexOf('(') - 1);
                komento=komento.Remove(0,function.Length+1);
                //parameters*)
                komento=komento.Substring(1,komento.Length-2);
                doUserObjectFunction(objName,function,komento);
            }
            else
            {
                Routines.Error("Whoopsie while reading a script. "+
                    "\nNo such command: '" + komento + "'",true);
            }
        }

        private Vector2 parseCoords(string x, string y)
        {
            if (x == "good")
            {
                return Runtime.kartta.findGoodSpawnSpot();
            }
            else
            {
                return new Vector2((float)getNumber(x), (float)getNumber(y));
            }
        }

        public string toString()
        {
            // Produces the string the saved-game constructor reads; field 0 is fixed text. Only
            // this reader's variables are saved, not "@" globals, and the full script text is
            // included, so loading needs no file.
            string palautus = "skripti|" + rivi + "|"
                + odotusaika.ToString(CultureInfo.InvariantCulture.NumberFormat) + "|"
                + odotettu.ToString(CultureInfo.InvariantCulture.NumberFormat) + "|";

            foreach (string s in userVariables.Keys)
            {
                palautus += ":" + s + "=" + userVariables[s].ToString(CultureInfo.InvariantCulture.NumberFormat);
            }

            //colons separate variables

            //pipes separate commands from each other and
            //from variables; a pipe in a command is saved as £.
            foreach (var a in skripti)
            {
                palautus += "|" + a.Replace('|', '£');
            }

            return palautus;
        }
    }
}
