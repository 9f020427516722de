using System;
using System.IO;
using System.Threading;
using EZInput;

namespace game
{
    /// <summary>
    /// Console maze game. The maze, the player sprite and the enemy sprite are read from text files
    /// in the working directory, and the player is then redrawn in place as it moves.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Running total shown beside the maze. It has no lower bound, so comma rows can push it
        /// below zero.
        /// </summary>
        static int score;

        static void Main(string[] args)
        {
            // PLAYER STARTING POSITION
            int playerX = 3;
            int playerY = 8;

            // ENEMY STARTING POSITION.
            int enemyX = 3;
            int enemyY = 18;

            // PLAYER AND ENEMY 'PIXELS'
            char[,] enemy = new char[5, 7];
            // Sized 32 rows by 103 columns. printMaze prints every cell, including ones readData
            // leaves unset.
            char[,] maze = new char[32, 103];

            // SETS UP THE MAZE AND DISPLAYS IT.
            readData(maze);
            Console.Clear();
            printMaze(maze);

            // Must be filled by readplayer before any move, because the move methods draw from it.
            char[,] player = new char[5, 7];

            // READS DATA FROM THE FILES AND PRINTS THE SPRITES OF THE ENEMY AND THE PLAYER.
            readplayer(player);
            readenemy(enemy);
            printenemy(enemy, ref enemyX, ref enemyY);
            printplayer(player, maze, ref playerX, ref playerY);

            while (true)
            {
                // The two sleeps make one frame take about 110 ms. Each arrow key is tested on its
                // own, so holding two keys applies both moves in the same frame.
                Thread.Sleep(10);

                // FUNCTION THAT PRINTS THE SCORE

                printScore();

                if (Keyboard.IsKeyPressed(Key.UpArrow))
                {
                    // CHECKS IF THE KEY IS PRESSED THEN MAKES THE PLAYER MOVE.
                    moveplayerUp(maze, player, ref playerX, ref playerY);
                }
                if (Keyboard.IsKeyPressed(Key.DownArrow))
                {
                    moveplayerdown(maze, player, ref playerX, ref playerY);
                }
                if (Keyboard.IsKeyPressed(Key.LeftArrow))
                {
                    moveplayerleft(maze, player, ref playerX, ref playerY);
                }
                if (Keyboard.IsKeyPressed(Key.RightArrow))
                {
                    moveplayerright(maze, player, ref playerX, ref playerY);
                }
                Thread.Sleep(100);
            }
        }

        // FUNCTION THATS READS THE DATA FROM THE FILE.
        static void readData(char[,] maze)
        {
            StreamReader sr = new StreamReader("maze.txt");
            string line;
            int row = 0;
            while ((line = sr.ReadLine()) != null)
            {
                for (int col = 0; col < 100; col++)
                {
                    // Each maze line must hold at least 100 characters or this throws
                    // IndexOutOfRangeException, and a file longer than 32 lines overruns the
                    // array. Columns 100 to 102 are never filled and keep '\0'.
                    maze[row, col] = line[col];
                }

                row++;
            }
            sr.Close();
        }

        // PRINTS THE MAZE
        static void printMaze(char[,] maze)
        {
            // Prints the whole array, not just the loaded part, so the maze occupies console rows
            // 0 to 31 and columns 0 to 102.
            for (int i = 0; i < maze.GetLength(0); i++)
            {
                for (int j = 0; j < maze.GetLength(1); j++)
                {
                    Console.Write(maze[i, j]);
                }
                Console.WriteLine();
            }
        }

        // READS THE FILE FOR THE PLAYER.
        static void readplayer(char[,] player)
        {
            StreamReader sr = new StreamReader("2.txt");
            string line;
            int row = 0;
            while ((line = sr.ReadLine()) != null)
            {
                for (int col = 0; col < 7; col++)
                {
                    // A sprite file with more than 5 lines, or a line shorter than 7 characters,
                    // throws.
                    player[row, col] = line[col];
                }
                row++;
            }
            sr.Close();
        }

        // PRINTS THE PLAYER
        static void printplayer(char[,] player, char[,] maze, ref int playerX, ref int playerY)
        {
            for (int i = 0; i < player.GetLength(0); i++)
            {
                for (int j = 0; j < player.GetLength(1); j++)
                {
                    // Each cell is placed individually, so the sprite's top-left corner is
                    // (playerX, playerY) in console columns and rows.
                    Console.SetCursorPosition(playerX + j, playerY + i);
                    Console.Write(player[i, j]);
                    // THE ERASE LEAVES THIS CELL BLANK, SO IT IS BLANKED IN THE MAZE TOO.
                    maze[playerY + i, playerX + j] = ' ';
                }
            }
        }

        // HANDLES THE FUNCTIONALITY OF THE PLAYER MOVEMENT IN DIFFERENT DIRCETIONS.
        static void moveplayerUp(char[,] maze, char[,] player, ref int playerX, ref int playerY)
        {
            Console.SetCursorPosition(playerX, playerY);
            char current1;
            char current2;
            char current3;
            char current4;
            char current5;
            current1 = maze[playerY - 1, playerX];
            current2 = maze[playerY - 1, playerX + 1];
            current3 = maze[playerY - 1, playerX + 2];
            current4 = maze[playerY - 1, playerX + 3];
            current5 = maze[playerY - 1, playerX + 4];
            // Only space, comma and dot count as open floor. Any other character in the two rows
            // above the full 7-column sprite blocks the move, and nothing changes.
            if (isFloor(maze, playerX, playerY - 2, 7, 2))
            {
                eraseplayer(player, ref playerX, ref playerY);
                playerY -= 1;
                // The score changes only when all five probed cells are dots. A row mixing dots,
                // commas and spaces lets the player through without touching the score. The
                // player clears the cells it covers, so the same row does not score again.
                if (current1 == '.' && current2 == '.' && current3 == '.' && current4 == '.' && current5 == '.')
                {

                    increaseScore();
                }
                if (current1 == ',' && current2 == ',' && current3 == ',' && current4 == ',' && current5 == ',')
                {

                    decreaseScore();
                }



                // Erase, step and redraw run a second time, so an accepted up move shifts the
                // sprite two rows. Both target rows were checked above.
                Console.SetCursorPosition(playerX, playerY);
                eraseplayer(player, ref playerX, ref playerY);
                playerY -= 1;
                printplayer(player, maze, ref playerX, ref playerY);
            }
        }
        // HANDLES ERASING THE PLAYER SO THAT 2 IMAGES DONT PRINT AT THE SAME TIME OF DIFFERENT PLACES
        static void eraseplayer(char[,] player, ref int playerX, ref int playerY)
        {
            // Blanks the full 5 by 7 sprite area with spaces rather than redrawing the maze
            // beneath it.
            for (int i = 0; i < player.GetLength(0); i++)
            {
                for (int j = 0; j < player.GetLength(1); j++)
                {
                    Console.SetCursorPosition(playerX + j, playerY + i);
                    Console.Write(" ");
                }
            }
        }
        // TRUE WHEN EVERY CELL OF THE width BY height AREA FROM (x, y) IS SPACE, COMMA OR DOT.
        static bool isFloor(char[,] maze, int x, int y, int width, int height)
        {
            for (int i = y; i < y + height; i++)
            {
                for (int j = x; j < x + width; j++)
                {
                    if (maze[i, j] != ' ' && maze[i, j] != ',' && maze[i, j] != '.')
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        static void moveplayerdown(char[,] maze, char[,] player, ref int playerX, ref int playerY)
        {
            Console.SetCursorPosition(playerX, playerY);
            char current1;
            char current2;
            char current3;
            char current4;
            char current5;
            // The sprite is 5 rows tall, rows playerY to playerY+4, and this move advances two
            // rows. The check therefore looks at playerY+5 and playerY+6, the rows it will reach.
            current1 = maze[playerY + 6, playerX];
            current2 = maze[playerY + 6, playerX + 1];
            current3 = maze[playerY + 6, playerX + 2];
            current4 = maze[playerY + 6, playerX + 3];
            current5 = maze[playerY + 6, playerX + 4];
            if (isFloor(maze, playerX, playerY + 5, 7, 2))
            {
                eraseplayer(player, ref playerX, ref playerY);
                playerY += 1;
                if (current1 == '.' && current2 == '.' && current3 == '.' && current4 == '.' && current5 == '.')
                {

                    increaseScore();
                }
                if (current1 == ',' && current2 == ',' && current3 == ',' && current4 == ',' && current5 == ',')
                {

                    decreaseScore();
                }
                Console.SetCursorPosition(playerX, playerY);
                eraseplayer(player, ref playerX, ref playerY);
                playerY += 1;
                printplayer(player, maze, ref playerX, ref playerY);

            }
        }
        static void moveplayerleft(char[,] maze, char[,] player, ref int playerX, ref int playerY)
        {
            Console.SetCursorPosition(playerX, playerY);
            char current1;
            char current2;
            char current3;
            char current4;
            char current5;
            // Moving left checks the two columns to the left, playerX-2 and playerX-1, for rows
            // playerY to playerY+4. The score looks at playerX-1.
            current1 = maze[playerY, playerX - 1];
            current2 = maze[playerY + 1, playerX - 1];
            current3 = maze[playerY + 2, playerX - 1];
            current4 = maze[playerY + 3, playerX - 1];
            current5 = maze[playerY + 4, playerX - 1];
            if (isFloor(maze, playerX - 2, playerY, 2, 5))
            {
                eraseplayer(player, ref playerX, ref playerY);
                playerX -= 1;
                if (current1 == '.' && current2 == '.' && current3 == '.' && current4 == '.' && current5 == '.')
                {

                    increaseScore();
                }
                if (current1 == ',' && current2 == ',' && current3 == ',' && current4 == ',' && current5 == ',')
                {

                    decreaseScore();
                }
                Console.SetCursorPosition(playerX, playerY);
                eraseplayer(player, ref playerX, ref playerY);
                playerX -= 1;
                printplayer(player, maze, ref playerX, ref playerY);
            }
        }
        static void moveplayerright(char[,] maze, char[,] player, ref int playerX, ref int playerY)
        {
            Console.SetCursorPosition(playerX, playerY);
            char current1;
            char current2;
            char current3;
            char current4;
            char current5;
            char current6;
            current1 = maze[playerY, playerX + 7];
            // Moving right checks column playerX+7, the column just past the 7-column sprite, for
            // rows playerY to playerY+4. The score also looks at row playerY+5.
            current2 = maze[playerY + 1, playerX + 7];
            current3 = maze[playerY + 2, playerX + 7];
            current4 = maze[playerY + 3, playerX + 7];
            current5 = maze[playerY + 4, playerX + 7];
            current6 = maze[playerY + 5, playerX + 7];
            if ((current1 == ' ' || current1 == ',' || current1 == '.') && (current2 == ' ' || current2 == ',' || current2 == '.') && (current3 == ' ' || current3 == ',' || current3 == '.') && (current4 == ' ' || current4 == ',' || current4 == '.') && (current5 == ' ' || current5 == ',' || current5 == '.'))
            {
                eraseplayer(player, ref playerX, ref playerY);
                playerX += 1;
                // The score test here needs all six probed cells to match, while the open-floor
                // test above needs only the first five.
                if (current1 == '.' && current2 == '.' && current3 == '.' && current4 == '.' && current5 == '.' && current6 == '.')
                {

                    increaseScore();
                }
                if (current1 == ',' && current2 == ',' && current3 == ',' && current4 == ',' && current5 == ',' && current6 == ',')
                {

                    decreaseScore();
                }
                Console.SetCursorPosition(playerY, playerX);
                eraseplayer(player, ref playerX, ref playerY);
                printplayer(player, maze, ref playerX, ref playerY);

            }
        }
        static void printScore()
        {
            // Column 103 is just right of the 103-column maze print, so the score never overlaps
            // the maze. The trailing space blanks the last digit of a longer score. WriteLine moves
            // the cursor, and every later draw sets its own position first.
            Console.SetCursorPosition(103, 13);
            Console.WriteLine("Score: " + score + " ");
        }
        // SCORE+1
        static void increaseScore()
        {
            score += 1;
        }
        // SCORE-1
        static void decreaseScore()
        {
            // Lowers the score by one. It is called only when a full probed row is commas.
            score = score - 1;
        }

        static void readenemy(char[,] enemy)
        {
            StreamReader sr = new StreamReader("3.txt");
            string line;
            int row = 0;
            while ((line = sr.ReadLine()) != null)
            {
                for (int col = 0; col < 7; col++)
                {
                    enemy[row, col] = line[col];
                }
                row++;
            }
            sr.Close();
        }
        // PRINTS THE ENEMY
        static void printenemy(char[,] enemy, ref int enemyX, ref int enemyY)
        {
            for (int i = 0; i < enemy.GetLength(0); i++)
            {
                for (int j = 0; j < enemy.GetLength(1); j++)
                {
                    Console.SetCursorPosition(enemyX + j, enemyY + i);
                    Console.Write(enemy[i, j]);
                }
            }


        }
        // ERASES THE ENEMY
        static void eraseenemy(char[,] enemy, ref int enemyX, ref int enemyY)
        {
            for (int i = 0; i < enemy.GetLength(0); i++)
            {
                for (int j = 0; j < enemy.GetLength(1); j++)
                {
                    Console.SetCursorPosition(enemyX + j, enemyY + i);
                    Console.Write(" ");
                }
            }
        }
        // FINDING RANDOM DIRECTION.
        static int ghostDirection()
        {
            // A new Random is created per call and seeded from the clock, so calls made close
            // together can return the same value. The result is 0 to 3.
            Random random = new Random();
            return random.Next(4);
        }
    }
}
