// Stand-in for the MIBEVO_Show ad service: there is no ad network here, so ShowNow only says that
// an ad would show.
public class MIBEVO_Show
{
	public static MIBEVO_Show Instance = new MIBEVO_Show();

	public void ShowNow() { System.Console.WriteLine("[ad] an ad would show here"); }
}
