// The start: plays the host's part for the game's scripts, one command a line from standard input.
using System;
using UnityEngine;

var quit = false;
Application.quitting += () => quit = true;
Host.Run("scene Login");
Console.WriteLine(Host.Show());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    Host.Run(line);
    Console.WriteLine(Host.Show());
}
