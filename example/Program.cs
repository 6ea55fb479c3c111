// The example host: it plays the part of the Unity player for the game's scripts. It starts in
// scene Loading and reads commands, one a line, from standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Host.Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }
}
