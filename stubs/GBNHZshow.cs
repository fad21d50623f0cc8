// Stand-in for the ad network: prints that an ad was shown.
public class GBNHZshow
{
    static GBNHZshow instance;

    public static GBNHZshow Instance
    {
        get { return instance ?? (instance = new GBNHZshow()); }
    }

    public void ShowNow()
    {
        System.Console.WriteLine("Ad shown");
    }
}
