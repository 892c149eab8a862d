// The engine's host: makes a Session, feeds it the lines of standard input, prints what it prints.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Session.Echo = Console.WriteLine;
        Session s = new Session(args);
        string line;
        while (!s.Ended && (line = Console.ReadLine()) != null) s.Run(line);
        return 0;
    }
}
