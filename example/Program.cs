// Starts the game: the splash scene first, then one command a line from standard input.
using System;

Host.Start(args.Length > 0 ? args[0] : "playerprefs.txt");
Console.Write(Host.Show());
string line;
while ((line = Console.ReadLine()) != null && Host.Run(line))
{
}
