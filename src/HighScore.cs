/// <summary>
/// Holds score and timer arrays by reference; ToString yields only gameScores[0], failing on empty
/// arrays.
/// </summary>
public class HighScore 
{

	public HighScore (long[] scores, float[] timers){
		gameScores = scores;
		this.timers = timers;
	}
	

	public long[] gameScores {get;set;}
	public float[] timers {get;set;}
	
	public override string ToString ()
	{
		return string.Empty + gameScores[0];
	}

}
