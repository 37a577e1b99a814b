using UnityEngine;

// Starts the game: `dotnet run --project example [seed]`, then one command a line (see README).
Host.Start(args.Length > 0 ? int.Parse(args[0]) : null);
string line;
while (!Application.quitRequested && (line = System.Console.ReadLine()) != null)
{
    Host.Run(line);
}
