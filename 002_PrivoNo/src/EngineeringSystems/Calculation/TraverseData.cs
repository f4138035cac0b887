namespace PrivoNo.EngineeringSystems.Calculation
{
	/// <summary>
	/// Accumulates a path's total length, turn count and refnetsCount, and weighs them into one
	/// distance in which each turn adds 0.4 and each refnetsCount unit adds 0.5. For example,
	/// length 10 with 2 turns and 1 refnetsCount unit gives 10 + 0.8 + 0.5 = 11.3. Being a struct,
	/// each copy accumulates on its own.
	/// </summary>
	public struct TraverseData
	{
		public double GetDistance
		{
			get
			{
				return summaryLenght + 0.4 * innerTurnsCount + 0.5 * refnetsCount;
			}
		}

		public void AddValues(double sumLen, int turnsCount, int refsCount)
		{
			summaryLenght += sumLen;
			innerTurnsCount += turnsCount;
			refnetsCount += refsCount;
		}

		public void SubstractValues(double sumLen, int turnsCount, int refsCount)
		{
			summaryLenght -= sumLen;
			innerTurnsCount -= turnsCount;
			refnetsCount -= refsCount;
		}

		public double summaryLenght;

		public int innerTurnsCount;

		public int refnetsCount;
	}
}
