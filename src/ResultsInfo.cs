using System.Collections.Generic;

/// <summary>
/// A battle's results: status 0 draw, 1 win, 2 defeat; type is the campaign's nation.
/// </summary>
public class ResultsInfo {
	public int status;
	public int type;
	public int xp;
	public int money;
	public List<ResultTank> resultTanks = new List<ResultTank>();
}
