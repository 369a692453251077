using System;
using System.IO;
using System.Text;

/// <summary>
/// dotnet run --project Play [-- --data FOLDER] : builds the scene, then reads one command a line
/// from standard input (see the README).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string data = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
        }
        GameScene.Build(data);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            string output = Commands.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }
}
