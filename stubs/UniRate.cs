// Stand-in for UniRate, the rating prompt: it prints that rating was asked and shows nothing.
public class UniRate
{
    public static readonly UniRate Instance = new UniRate();
    public void RateIfNetworkAvailable() { System.Console.WriteLine("UniRate: rating asked"); }
}
