// Master row of what a stage unlocks (mst_stage_item).
public class Mst_StageItem
{
	public int stage { get; set; }
	// 1 = a recipe
	public int recipe { get; set; }
	public int recipe_id { get; set; }
}
