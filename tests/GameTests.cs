using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

namespace game.Tests
{
    // RUNS THE GAME IN A 130 BY 40 PSEUDO-TERMINAL (script), BELOW A LINE ALREADY ON IT, AND READS
    // BACK THE SCREEN IT DRAWS.
    sealed class Terminal : IDisposable
    {
        public static readonly string Src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src"));
        readonly StringBuilder output = new StringBuilder();
        readonly Process process;

        public Terminal()
        {
            ProcessStartInfo start = new ProcessStartInfo("script", "-qfec \"stty cols 130 rows 40; echo prompt; exec dotnet '" + AppContext.BaseDirectory + "game.dll'\" /dev/null");
            start.WorkingDirectory = Src;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.Environment["TERM"] = "xterm";
            process = Process.Start(start);
            new Thread(() => { int c; while ((c = process.StandardOutput.Read()) >= 0) lock (output) output.Append((char)c); }) { IsBackground = true }.Start();
            for (int i = 0; i < 300 && !Screen()[13].Contains("Score"); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(300);
        }

        // SENDS AN ARROW KEY (A UP, B DOWN, C RIGHT, D LEFT) AND WAITS A FEW FRAMES.
        public void Press(char arrow)
        {
            process.StandardInput.Write("\u001b[" + arrow);
            process.StandardInput.Flush();
            Thread.Sleep(500);
        }

        // THE SCREEN AS 40 ROWS OF 130 CHARACTERS. ONLY CURSOR MOVES AND CLEARS ARE FOLLOWED.
        public string[] Screen()
        {
            string text;
            lock (output) text = output.ToString();
            char[][] screen = new char[40][];
            for (int i = 0; i < 40; i++) screen[i] = new string(' ', 130).ToCharArray();
            int row = 0, col = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\u001b' && i + 1 < text.Length && text[i + 1] == '[')
                {
                    int end = i + 2;
                    while (end < text.Length && !char.IsLetter(text[end])) end++;
                    if (end == text.Length) break;
                    string[] numbers = text.Substring(i + 2, end - i - 2).Split(';');
                    if (text[end] == 'H')
                    {
                        row = numbers[0] == "" ? 0 : int.Parse(numbers[0]) - 1;
                        col = numbers.Length < 2 ? 0 : int.Parse(numbers[1]) - 1;
                    }
                    if (text[end] == 'J') foreach (char[] line in screen) Array.Fill(line, ' ');
                    i = end;
                }
                else if (c == '\u001b') i++;
                else if (c == '\r') col = 0;
                else if (c == '\n') row++;
                else if (c >= ' ' && row < 40 && col < 130) screen[row][col++] = c;
            }
            return Array.ConvertAll(screen, line => new string(line));
        }

        public void Dispose()
        {
            process.Kill(true);
        }
    }

    // ONE TEST A JOB, THROUGH THE GAME AS A USER RUNS IT.
    public class GameTests
    {
        static readonly string[] player = File.ReadAllLines(Path.Combine(Terminal.Src, "2.txt"));

        // DRAWS A SPRITE LINE AT COLUMN x WHEN ROW i OF THE SPRITE FALLS ON THIS LINE.
        static string Draw(string line, string[] sprite, int x, int i)
        {
            return i >= 0 && i < 5 ? line.Remove(x, 7).Insert(x, sprite[i]) : line;
        }

        [Fact]
        public void StartShowsMazeFromTheTopWithSpritesAndScore()
        {
            using Terminal game = new Terminal();
            string[] screen = game.Screen();
            string[] maze = File.ReadAllLines(Path.Combine(Terminal.Src, "maze.txt"));
            string[] enemy = File.ReadAllLines(Path.Combine(Terminal.Src, "3.txt"));
            for (int row = 0; row < 32; row++)
            {
                Assert.Equal(Draw(Draw(maze[row], player, 3, row - 8), enemy, 3, row - 18), screen[row].Substring(0, 100));
            }
            Assert.Equal("Score: 0 ", screen[13].Substring(103, 9));
        }

        [Fact]
        public void ArrowKeysMoveThePlayerWhereWallsAllow()
        {
            using Terminal game = new Terminal();
            game.Press('D');
            game.Press('B');
            game.Press('C');
            string[] screen = game.Screen();
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(player[i], screen[10 + i].Substring(4, 7));
            }
            Assert.Equal(new string(' ', 7), screen[8].Substring(3, 7));
        }

        [Fact]
        public void CrossingCommasThenDotsTakesAndGivesBackAPoint()
        {
            using Terminal game = new Terminal();
            game.Press('A');
            Assert.Equal("Score: -1", game.Screen()[13].Substring(103, 9));
            game.Press('A');
            Assert.Equal("Score: 0 ", game.Screen()[13].Substring(103, 9));
            // THE ROWS CROSSED ARE CLEARED, SO GOING BACK DOWN AND UP AGAIN SCORES NOTHING.
            game.Press('B');
            game.Press('B');
            game.Press('A');
            Assert.Equal("Score: 0 ", game.Screen()[13].Substring(103, 9));
        }
    }

    // THE MOVE AND SCORE RULES, THROUGH PROGRAM'S OWN METHODS ON SMALL MAZES.
    public class RuleTests
    {
        static readonly Type program = Type.GetType("game.Program, game");

        public RuleTests()
        {
            Console.SetOut(TextWriter.Null);
        }

        // AN OPEN MAZE WHERE EACH CELL THAT THE PLAYER AT (10, 10) NEWLY COVERS BY STEPPING
        // (dx, dy) HOLDS a IN EVEN COLUMNS AND b IN ODD ONES.
        static char[,] Maze(int dx, int dy, char a, char b)
        {
            char[,] maze = new char[32, 103];
            for (int r = 0; r < 32; r++)
            {
                for (int c = 0; c < 103; c++)
                {
                    bool covered = r >= 10 && r < 15 && c >= 10 && c < 17;
                    bool next = r >= 10 + dy && r < 15 + dy && c >= 10 + dx && c < 17 + dx;
                    maze[r, c] = next && !covered ? (c % 2 == 0 ? a : b) : ' ';
                }
            }
            return maze;
        }

        // RUNS ONE MOVE FROM (10, 10) WITH THE SCORE AT 0 AND GIVES THE NEW POSITION AND SCORE.
        static (int, int, int) Move(string name, char[,] maze)
        {
            FieldInfo score = program.GetField("score", BindingFlags.Static | BindingFlags.NonPublic);
            score.SetValue(null, 0);
            object[] args = { maze, new char[5, 7], 10, 10 };
            program.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
            return ((int)args[2], (int)args[3], (int)score.GetValue(null));
        }

        [Theory]
        [InlineData("moveplayerUp", 0, -2)]
        [InlineData("moveplayerdown", 0, 2)]
        [InlineData("moveplayerleft", -2, 0)]
        [InlineData("moveplayerright", 1, 0)]
        public void MovesStepIntoFloorAndStayPutAtWalls(string name, int dx, int dy)
        {
            Assert.Equal((10 + dx, 10 + dy, 0), Move(name, Maze(dx, dy, ' ', ' ')));
            Assert.Equal((10, 10, 0), Move(name, Maze(dx, dy, '#', '#')));
            // A WALL IN ANY ONE CELL THAT THE MOVED SPRITE WOULD NEWLY COVER BLOCKS THE MOVE.
            char[,] walls = Maze(dx, dy, '#', '#');
            foreach (int cell in Enumerable.Range(0, 32 * 103).Where(cell => walls[cell / 103, cell % 103] == '#'))
            {
                char[,] maze = Maze(dx, dy, ' ', ' ');
                maze[cell / 103, cell % 103] = '#';
                Assert.Equal((10, 10, 0), Move(name, maze));
            }
        }

        [Theory]
        [InlineData("moveplayerUp", -2, '.', ',', 0)]
        [InlineData("moveplayerdown", 2, '.', '.', 1)]
        [InlineData("moveplayerdown", 2, ',', ',', -1)]
        [InlineData("moveplayerdown", 2, '.', ',', 0)]
        public void CrossingAFullRowOfDotsOrCommasScores(string name, int dy, char a, char b, int change)
        {
            Assert.Equal((10, 10 + dy, change), Move(name, Maze(0, dy, a, b)));
        }
    }
}
