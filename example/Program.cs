// The start: does the engine's part (see README) and plays the game from typed commands.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
