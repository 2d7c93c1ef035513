// Stand-in for the Unity player (see Scene.cs): reads one command a line and prints the screen after each.
using System;

public static class Program
{
    public static void Main()
    {
        Console.Write(Scene.Start());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.Write(Scene.Run(line));
    }
}
