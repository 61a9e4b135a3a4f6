// Stand-in for RateMyApp, the outside rating prompt that PlaneSelectUI checks: the prompt never shows here.
public class RateMyApp
{
	public static bool visible = false;
}
