/// <summary>
/// How much a game trains each of the six skills. Each rate is the skill's share of the six, so a
/// game's best score is split over the skills in GameSession.CalAndSaveBrainScore.
/// </summary>
[System.Serializable]
public class BrainElement
{
	public int memory;
	public int concentration;
	public int perception;
	public int solving;
	public int judgment;
	public int calculation;

	public BrainElement()
	{
	}

	public BrainElement(int memory, int concentration, int perception, int solving, int judgment, int calculation)
	{
		this.memory = memory;
		this.concentration = concentration;
		this.perception = perception;
		this.solving = solving;
		this.judgment = judgment;
		this.calculation = calculation;
	}

	float total
	{
		get { return memory + concentration + perception + solving + judgment + calculation; }
	}

	public float memoryRate { get { return memory / total; } }
	public float concentrationRate { get { return concentration / total; } }
	public float perceptionRate { get { return perception / total; } }
	public float solvingRate { get { return solving / total; } }
	public float judgmentRate { get { return judgment / total; } }
	public float calculationRate { get { return calculation / total; } }
}
