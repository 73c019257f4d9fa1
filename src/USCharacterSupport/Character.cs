/*
 * Plain data records for a character: identity, faction link, circle and many free-text fields,
 * plus a list of question-and-answer pairs.
 */
namespace USCharacterSupport
{
	public class Character
	{
		public Guid ID { get; set; }
		/// <summary>
		/// Links to a Faction by matching Faction.ID; no object reference is kept.
		/// </summary>
		public Guid FactionID { get; set; }
		public Circles Circle { get; set; }
		public bool IsNPC { get; set; }
		public string Name { get; set; } = "";
		public string Kind { get; set; } = "";
		public string Motivation { get; set; } = "";
		public string Tick { get; set; } = "";
		public string Aspecto { get; set; } = "";
		public string FinalGoal { get; set; } = "";
		public string CurrentGoal { get; set; } = "";
		public string Details { get; set; } = "";
		public string IntimacyMovement { get; set; } = "";
		public string CorruptionMovement { get; set; } = "";
		public string LIO1 { get; set; } = "";
		public string LIO2 { get; set; } = "";
		public string LIO3 { get; set; } = "";
		public string LIO4 { get; set; } = "";
		public string MasterSeeds { get; set; } = "";
		/// <summary>
		/// Each new Character starts with five empty InitialQuestion entries, so the list is
		/// neither null nor empty on a freshly built object.
		/// </summary>
		public List<InitialQuestion> InitialQuestions { get; set; } = Enumerable.Range(0, 5).Select(x => new InitialQuestion()).ToList();
	}

	public class InitialQuestion
	{
		public string Question { get; set; } = "";
		public string Answer { get; set; } = "";
	}
}
