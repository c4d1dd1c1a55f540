namespace Protocols
{
	public enum UnlockConditionType
	{
		/// <summary>
		/// Conditions with explicit negative values are spaced by hundreds, apart from the positive
		/// kinds.
		/// </summary>
		previousMapPassed = -400,
		counterpartLevelSGrade = -200,
		previousLevelPassed = -100,

		/// <summary>
		/// Members after Null are implicit: SuitCollectionReached 1, SGradeCount 2 and
		/// ItemCollectionCount 3.
		/// </summary>
		Null = 0,
		
		/// <summary>
		/// Collection type is Suit.
		/// </summary>
		SuitCollectionReached,
		
		/// <summary>
		/// Have certain count of level that S grade passed.
		/// </summary>
		SGradeCount,
		
		/// <summary>
		/// Have certain count of collections.
		/// </summary>
		ItemCollectionCount,
	}
}
