using System;
using UnityEngine;

// dotnet run --project example [-- SCENE]: opens that build index (0 when none is given), then runs
// one command a line until input ends or the game quits.
Commands.Open(args.Length > 0 ? int.Parse(args[0]) : 0);
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null) Commands.Run(line);
