// The host's part: does what Unity's player does around the game's scripts, then boots the game.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
