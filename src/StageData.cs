/// <summary>
/// Kind of stage being played: the endless event, or a stage entered with an event ticket.
/// </summary>
public class StageData
{
	public static bool EndlessEventFlag = false;
	public static bool EventTicketFlag = false;
}
