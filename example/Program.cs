// The start: a console program doing the engine's part. It loads the scene, then runs the frame loop on
// the player's typed commands (see Host.Do) until `quit`, Escape or the end of input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Host.Do(line)) break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                // 打错的命令：名字不存在或参数不对
                Console.WriteLine(Host.Usage);
            }
        }
    }
}
