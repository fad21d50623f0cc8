// Stand-in for the analytics service: prints each event and its value.
public class LANRIDORFlurry
{
    static LANRIDORFlurry instance;

    public static LANRIDORFlurry Instance
    {
        get { return instance ?? (instance = new LANRIDORFlurry()); }
    }

    public void pSetEventKeyVal(string eventName, string value)
    {
        System.Console.WriteLine("Event: " + eventName + " = " + value);
    }
}
