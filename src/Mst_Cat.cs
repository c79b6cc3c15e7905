// Master cat row (mst_cat).
public class Mst_Cat
{
	public int id { get; set; }
	// localization key
	public string name { get; set; }
}
