/*
 * Keeps a top-ten score table that is loaded from a save file when the table is built and written
 * back by save or the finalizer. The file holds two lines per entry, the name and then the score.
 * add keeps the list sorted from highest to lowest score and trims it to ten entries. The
 * constructor fills the table through add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zombie
{
    public class HighScore
    {
        public List<ScorePosition> scoret { get; private set; }

        public HighScore()
        {
            scoret = new List<ScorePosition>();

            try
            {
                List<String> input = Routines.readFile("Content\\saves\\highscore.hs");
                for (int i = 0; i < input.Count; i++)
                {
                    // The pre-increment consumes the score line, so each loop pass reads one
                    // name/score pair and i ends on the score.
                    add(new ScorePosition(input[i], int.Parse(input[++i])));
                }
                scoret.Sort();
            }
            catch (Exception)
            {
                Routines.Warning("Highscore file not found.");
            }
        }

        ~HighScore()
        {
            save();
        }

        public void save()
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo("Content/saves");
                if (!d.Exists)
                {
                    d.Create();
                }
                    StreamWriter output = new StreamWriter("Content/saves/highscore.hs");
                    foreach (ScorePosition p in scoret)
                    {
                        output.WriteLine(p.name);
                        output.WriteLine(p.score.ToString());
                    }
                    output.Close();
            }
            catch (Exception)
            {
                Routines.Warning("Writing highscore went wrong :(");
            }
        }

        public int add(ScorePosition s)
        {
            int location = -1;
            for (int i = 0; i <= scoret.Count(); ++i)
            {
                // Inserts before the first strictly lower score, so a tie ranks below existing
                // equal scores. If no score is lower, the entry is appended at the end.
                if (scoret.Count() == i || scoret[i].score < s.score)
                {
                    scoret.Insert(i, s);
                    location = i;
                    break;
                }
            }
            // If an 11th entry appears, it is dropped. When the new score itself was that entry
            // (inserted at 10), -1 reports that it did not make the table.
            if (scoret.Count() > 10)
            {
                scoret.RemoveAt(10);
                if (location == 10)
                {
                    location = -1;
                }
            }

            return location;
        }


        public class ScorePosition : IComparable<ScorePosition>
        {
            public string name { get; private set; }
            public int score { get; private set; }


            public ScorePosition(string iName, int iScore)
            {
                name = iName;
                score = iScore;
            }

            /// <summary>
            /// Reversed subtraction sorts higher scores first: scores 50 and 80 give 30, so 80
            /// precedes 50.
            /// </summary>
            public int CompareTo(ScorePosition other)
            {
                return other.score - score;
            }
        }

    }
}
