/*
 * Reads the command-line flags into a development switch, a data folder, a bundle id and a script
 * file, then builds a Host from them. The Host runs every line of the script, read from the file
 * or, when no file is given, from standard input.
 */
using System;
using System.IO;

/// <summary>
/// Starts the host: dotnet run --project example -- [--development] [--data DIR] [--bundle ID] [FILE]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool development = false;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "truck-game");
        string bundle = null;
        string file = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--development":
                    development = true;
                    break;
                case "--data":
                    // --data and --bundle each take the following argument as their value, moving
                    // i past it so the loop does not read it again as a flag or a file.
                    data = args[++i];
                    break;
                case "--bundle":
                    bundle = args[++i];
                    break;
                // Any argument that is not a flag is taken as the script file. When there are
                // several, the last one wins.
                default:
                    file = args[i];
                    break;
            }
        }
        Host host = new Host(data, development, bundle);
        using (TextReader input = file == null ? Console.In : new StreamReader(file))
        {
            host.RunAll(input);
        }
    }
}
