// Example host's start: plays the game on the map named by the one argument, from the commands typed
// on standard input, one a line.
using System;
using System.IO;
using UnityEngine;

var host = new GameHost(File.ReadAllText(args[0]));
Console.WriteLine(host.State());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
    if (line.Trim().Length > 0) {
        Console.WriteLine(host.Run(line));
    }
}
