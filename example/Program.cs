/// <summary>The host's part; the "Start" work fills it.</summary>
public static class Program
{
    public static void Main() { }
}
