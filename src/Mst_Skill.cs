// Master skill row.
public class Mst_Skill
{
	public int id { get; set; }
	// minutes
	public int time { get; set; }
}
