// Stand-in for DialogUI, the outside dialog system that FlightUI and FlightControllerV2 wait on: no dialog runs here,
// so it has always ended.
public class DialogUI
{
	public static bool ended = true;
}
