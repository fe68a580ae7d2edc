// Plays the engine's part: reads commands one a line from FILE or standard input and runs them.
using System;
using System.IO;

var host = new Host();
var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
for (string line; (line = input.ReadLine()) != null;)
{
    if (line.Split('#')[0].Trim() == "") continue;
    Console.WriteLine("> " + line);
    try { host.Run(line); }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
