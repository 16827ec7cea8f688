using System;

// The start: plays Unity's part for the game scene (usage only until the start lands).
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("usage: dotnet run --project host -- [--level N] [--hero ID] [--endless] [--new-player]");
        return 0;
    }
}
